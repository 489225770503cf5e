/*
 * Keeps one player's raw shot scores in scoreList and converts them to points when they are read.
 * storedScore carries the total of earlier rounds, set by StackCurrentScore, and GetTotalScore
 * adds it to the current list's converted sum. The counting helpers scan the same list for perfect
 * shots, target-score hits and runs, all judged through GetProperScore or the raw 10.5 threshold.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScoreboardData
{
	public DCGameMode gameMode;

	public string playerName;

	public int scoreType;
	public List<float> scoreList;
	public int shotCount;
	public float lastShotTime;
	public float storedScore;
	
	public ScoreboardData(DCGameMode gameMode, int scoreType, string playerName)
	{
		this.gameMode = gameMode;
		this.scoreType = scoreType;
		
		this.playerName = playerName;
		scoreList = new List<float>();

		shotCount = 0;
		lastShotTime = 0;

		storedScore = 0;
	}

	public void SetScore(float score)
	{
        scoreList.Add(score);
		lastShotTime = Time.time;
		shotCount++;
	}

	private float ConvertProperScoreAirgun(float score, int type) 
	{
		if(type == 0)
		{
			// In scoring type 0, a raw 10.5 or more earns a bonus point only in final stages, vs
			// games and time attack. So 10.7 becomes 11 there and 10 elsewhere; other raw scores
			// are floored.
			if(score >= 10.5f && (DataClass.Instance.GetStageType() == (int)StageConst.StageType.final || DataClass.Instance.gameData.gameType == GameData.GameType.vsGame || DataClass.Instance.gameData.gameType == GameData.GameType.timeAttack))
			{
				return Mathf.Floor(score) + 1;
			}
			else 
			{
				return Mathf.Floor(score);
			}
		}
		else
		{
			return score;
		}
	}

	private float ConvertProperScoreShotgun(float score, int type)
	{
		if(type < 2)
		{
			return Mathf.Clamp(score, 0, 1);
		}
		else
		{
			return score;
		}
	}

	/// <summary>
	/// Because GetTotalScore already includes the old storedScore, stacking adds up over rounds
	/// rather than replacing the stored total.
	/// </summary>
	public void StackCurrentScore()
	{
		shotCount = 0;
		storedScore = GetTotalScore();
		scoreList.Clear();
	}

	public float GetTotalScore()
	{
		return GetTotalScore(scoreType);
	}

	public float GetProperScore(int count)
	{
		return GetProperScore(count, scoreType);
	}

	public float GetProperScore(int count, int type)
	{
		// An index past the end, and any mode other than Rifle or Pistol, scores 0.
		if(count >= scoreList.Count) return 0;

		switch(gameMode)
		{
			case DCGameMode.Rifle :
			case DCGameMode.Pistol :
				return ConvertProperScoreAirgun(scoreList[count], type);
			default :
				return 0;
		}
	}

	/// <summary>
	/// Needs at least six entries. It merges the first three converted scores into slot 0 and
	/// shifts entries 3 to 5 down, so [9, 10, 8, a, b, c] becomes [27, a, b, c].
	/// </summary>
	public void SetContinueScore()
	{
		float newScore = 0;
		for(int i = 0; i < 3; i++)
		{
			newScore += GetProperScore(i);
		}

		scoreList[0] = newScore;

		scoreList[1] = scoreList[3];
		scoreList[2] = scoreList[4];
		scoreList[3] = scoreList[5];
		scoreList.RemoveAt(4);
		scoreList.RemoveAt(4);
	}

	public float GetTotalScore(int type)
	{
		float totalScore = 0;
		int scoreCount = scoreList.Count;

		for(int i = 0; i < scoreCount; i++)
		{
			totalScore += GetProperScore(i, type);
		}

		// Rounds the current round's sum to one decimal through text formatting, so 19.97 becomes
		// 20, before the stored total is added.
		totalScore = float.Parse(string.Format("{0:0.#}", totalScore));

		return totalScore + storedScore;
	}

    /// <summary>
    /// 퍼펙샷 횟수
    /// </summary>
    /// <returns></returns>
	public int GetPerfectShotCount()
	{
		int count = 0;
		for(int i = 0; i < scoreList.Count; i++)
		{
			switch(gameMode)
			{
			case DCGameMode.Rifle :
				count += scoreList[i] >= 10.5f ? 1 : 0;
				break;
			case DCGameMode.Pistol :
				count += scoreList[i] >= 10.5f ? 1 : 0;
				break;
			}
		}
		return count;
    }

    /// <summary>
    /// 연속 목표 달성(목표미션 3번으로 )
    /// </summary>
    /// <returns></returns>
    public int GetContinuedSpecScoreCount(int specScore)
    {
        if(scoreList == null)
            scoreList = new List<float>();
        
        int count = 0;
        int targetCount = 0;
        // Tracks the longest run of consecutive shots whose converted score equals specScore; [10,
        // 10, 9, 10, 10, 10] with 10 gives 3.
        for(int i = 0; i < scoreList.Count; i++)
        {
            if(specScore == GetProperScore(i))
            {
                count++;
                if(count > targetCount)
                    targetCount = count;
            }
            else
            {
                count = 0;
            }
        }
        return targetCount;
    }

    /// <summary>
    /// 해당 스페셜 스코어(목표)에 도달하는 횟수 얻기
    /// </summary>
    /// <returns></returns>
    public int GetSpecScoreCount(int specScore)
	{
        if(scoreList == null)
            scoreList = new List<float>();

		int count = 0;
		for(int i = 0; i < scoreList.Count; i++)
		{
			if(specScore == GetProperScore(i))
            {
                // Each match also marks that shot on a UIScoreboard found in the scene, if one
                // exists, so calling this method has a visible side effect.
                UIScoreboard uiSb = UnityEngine.Object.FindObjectOfType<UIScoreboard>();
                if(uiSb != null)
                {
                    uiSb.SetMarkMissionSpec(i);
                }
				count++;

            }
		}
		return count;
	}

    /// <summary>
    /// 퍼펙샷 두발 횟수
    /// </summary>
    /// <returns></returns>
    public int GetPerfectDoubleCount()
    {
        if(scoreList == null)
            scoreList = new List<float>();

        int count = 0;
        // Checks fixed pairs (0,1), (2,3) and so on, using raw scores; an odd last shot is never
        // counted.
        for(int i = 0; i < scoreList.Count / 2; i++)
        {
            if(IsPerfectShot(i * 2) && IsPerfectShot(i * 2 + 1))
                count++;
        }

        return count;
    }

	public bool IsPerfectShot(int count)
    {
		if(count >= scoreList.Count) return false;
		
		switch(gameMode)
		{
		case DCGameMode.Rifle :
			return scoreList[count] >= 10.5f;
		case DCGameMode.Pistol :
			return scoreList[count] >= 10.5f;
		default :
			return false;
		}
	}
}
