/*
 * Scene objects carry per-season configuration: curves, unlock limits and rewards. In Awake each
 * instance registers itself by GameObject name in a static dictionary, then deactivates itself in
 * OnEnable. MakeList must run after registration to build the name-sorted lists that
 * GetSeasonStatic indexes by season number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SeasonStatic : MonoBehaviour
{
    [Serializable]
    public struct CostArray
    {
        public DCCost[] val;
    }

    [Serializable]
    public struct IntArray
    {
        public int[] val;
    }

    /// <summary>
    /// 목록
    /// </summary>
    public static List<SeasonStatic> list;

	public static List<SeasonStatic> rifleList;
	public static List<SeasonStatic> pistolList;

	/// <summary>
	/// 검색용 딕셔너리
	/// </summary>
	public static Dictionary<string, SeasonStatic> dict;

	[Header("<- Game mode ->")]
	public DCGameMode gameMode;
    public GameObject playablePrefab;
    public string[] showcaseSpriteName;

    [Header("<- 배경 씬 어레이 ->")]
	public string[] backgroundSceneName;

	[Header("<- 목표점수 그래프 ->")]
	public AnimationCurve[] targetScoreCurve;

	[Header("<- 결승 해금 별숫자 ->")]
    public List<IntArray> finalStarLimit;

	[Header("<- 결승전 보상 ->")]
    public List<CostArray> finalRankReward;

	[Header("<- 결승전 첫 메달 보상 ->")]
    public List<CostArray> firstMedalReward;

    [Header("<- 스테이지 클리어 보상 ->")]
	public DCCost[] clearReward;
    public DCCost unlockCost;

	void Awake()
	{

        // Nothing registers unless StartFlag.isStart is set.
        if (StartFlag.isStart == false) return;

        if (dict == null) dict = new Dictionary<string, SeasonStatic>();
		// When two objects share a name, the first to register is kept.
		if (dict.ContainsKey(gameObject.name) == false)
		{
			dict.Add(gameObject.name, this);
		}
	}

	void OnEnable()
	{
		gameObject.SetActive(false);
	}

	public static void MakeList()
	{
		if (dict != null)
		{
			// Builds nothing if no instance has registered yet.
			list = dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();

			// Ordering by name is what gives the season index used in GetSeasonStatic.
			rifleList = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.gameMode == DCGameMode.Rifle).Select(pair => pair.Value).ToList();
			pistolList = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.gameMode == DCGameMode.Pistol).Select(pair => pair.Value).ToList();
		}
	}

	public static SeasonStatic GetSeasonStatic(DCGameMode gameMode, int seasonNum)
	{
		// Indexes the lists built by MakeList, so that call must come first; modes other than
		// Rifle and Pistol return null.
		switch (gameMode)
		{
			case DCGameMode.Rifle:
				return rifleList[seasonNum];
			case DCGameMode.Pistol:
				return pistolList[seasonNum];
			default:
				return null;
		}
	}

    public int GetTargetScore(int stageNum)
    {
        int validStep = stageNum % 10;

        // Stage steps ending in 3, 7 or 9 have no target score.
        if(validStep == 3 || validStep == 7 || validStep == 9)
        {
            return 0;
        }

        // The hundreds digit picks the curve, which is evaluated at the full stage number, floored
        // and clamped to 0..60. Stage 125 uses targetScoreCurve[1] at 125.
        return Mathf.Clamp(Mathf.FloorToInt(targetScoreCurve[stageNum / 100].Evaluate(stageNum)), 0, 60);
    }
}
