using UnityEngine;

[System.Serializable]
public class PlayerLevelExp : DCLevelExp
{
    public PlayerLevelExp(){}

	public override int GetMaxLevel()
	{
		return 39;
	}

    /// <summary>
    /// 레벨업 요구 경험치
    /// </summary>
    /// <param name="targetLevel"></param>
    /// <returns></returns>
	public override int GetRequireExpForLevel(int targetLevel = -1)
	{
		if (targetLevel < 0) targetLevel = Level;
		float startUp = 5f;
		float growth = 4.5f;
		// Cumulative geometric total up to the level, 5 * 100 / 4.5 * (1.045^L - 1); the
		// requirement is the gap to L + 1. Level 0 needs 5, and level 1 needs about 5.2, which
		// rounds to 5.
		float thst = startUp * 100f / growth * (Mathf.Pow(1f + growth / 100f, targetLevel) - 1f);
		float thend = startUp * 100f / growth * (Mathf.Pow(1f + growth / 100f, targetLevel + 1) - 1f);
		
		return Mathf.RoundToInt(thend - thst);
	}

    /// <summary>
    /// 해당 레벨의 총탄수 수급량
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetSupplyLimitsForLevel(int level = -1)
    {
        if (level < 0) level = Level;
        float startUp = 100f;
        float growth = 10f;
        // The same form with a base of 100 and 10% growth: level 0 gives 100, level 1 gives 110
        // and level 2 gives 121.
        float thst = startUp * 100f / growth * (Mathf.Pow(1f + growth / 100f, level) - 1f);
        float thend = startUp * 100f / growth * (Mathf.Pow(1f + growth / 100f, level + 1) - 1f);

        return Mathf.RoundToInt(thend - thst);
    }

    /// <summary>
    /// 무료 보급분을 제외한 , 해당 레벨의 유료 보급 최대 도달량
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
	public int GetShipLimitsForLevel(int level = -1)
	{
		if (level < 0) level = Level;
		int shipLvPtrn = 0;
		if(level <= 3) shipLvPtrn = 0;
		else if(level <= 8) shipLvPtrn = 1;
		else if(level <= 18) shipLvPtrn = 2;
		else if(level <= 28) shipLvPtrn = 3;
		else shipLvPtrn = 4;

		// Result ranges from 3 at level 3 or below to 7 from level 29 on.
		return 3 + shipLvPtrn;
	}
}
