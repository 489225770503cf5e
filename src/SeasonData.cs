/*
 * Stores one season's stages for a game mode and sums medals and scores over its playable stages.
 * The counting loops stop at the first stage or season that is not playable, treating the lists as
 * playable up to a point.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SeasonData
{
	/// <summary>
	/// 게임 모드
	/// </summary>
	public DCGameMode gameMode;

	/// <summary>
	/// 시즌 번호
	/// </summary>
	public int seasonNum;
	
	/// <summary>
	/// 스테이지 정보
	/// </summary>
	public List<StageData> stageList;

	/// <summary>
	/// 열릴지 여부
	/// </summary>
	public bool isPlayable;

	public SeasonData(DCGameMode gameMode, int seasonNum, bool isPlayable = false)
	{
		this.gameMode = gameMode;
		this.seasonNum = seasonNum;
		this.isPlayable = isPlayable;
		stageList = new List<StageData>();

		// Every new season starts with stage 0, marked playable.
		stageList.Add(new StageData(gameMode, 0, true));
	}

    /// <summary>
    /// 해당 시즌에서 획득한 메달 수
    /// </summary>
    /// <param name="medalNum"></param>
    /// <returns></returns>
	public int GetMedalCount(int medalNum)
	{
		if(stageList == null) return 0;

		int count = 0;
		for(int i = 0; i < stageList.Count; i++)
		{
			if(stageList[i].isPlayable == false) break;
			
			if(stageList[i].finalRank > 0)
			{
				// A negative medalNum counts every stage with a medal; otherwise only stages whose
				// finalRank equals it.
				if(medalNum < 0 || medalNum == stageList[i].finalRank) 
				{
					count += 1;
				}
			}
		}
		return count;
	}

	public float GetTotalScore()
	{
		if(stageList == null) return 0;

		float total = 0;
		for(int i = 0; i < stageList.Count; i++)
		{
			if(stageList[i].isPlayable == false) break;
			
			total += stageList[i].maxScore;
		}
		return total;
	}

    public static float GetTotalScore(List<SeasonData> seasonData)
    {
        if(seasonData == null) return 0;

        float total = 0;
        for(int i = 0; i < seasonData.Count; i++)
        {
            // Stops at the first season that is not playable; later seasons are not summed.
            if(seasonData[i].isPlayable == false) break;
            
            total += seasonData[i].GetTotalScore();
        }
        return total;
    }

	public static SeasonData GetLastPlayableData(List<SeasonData> seasonList)
	{
		if(seasonList == null) return null;

		SeasonData lastPlayable = null;
		// Unlike the totals, this scan does not stop early; it returns the last playable season in
		// the list, or null if there is none.
		for(int i = 0; i < seasonList.Count; i++)
		{
			if(seasonList[i].isPlayable)
			{
				lastPlayable = seasonList[i];
			}
		}
		return lastPlayable;
	}
}
