/*
 * Holds one stage's progress for one game mode: three randomly generated missions, their clear
 * flags, the attempt count, the best score, the rank, and whether the stage can be played. The
 * constructor rolls the mission targets from the stage's position within its block of ten. The
 * static helpers work on a whole list of stages. They count stars (cleared missions) over a
 * ten-stage block, or find the last playable entry by list position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class StageData
{
    /*
     * ゲームモード
     */
    public DCGameMode gameMode;
    /*
     * ステージ番号
     */
    public int stageNum;
    /*
     * このステージで出現するミッションリスト
     */
    public List<MissionData> missionList;
    /*
     * ミッションクリアフラグ
     */
    public List<bool> missionClearFlag;
    /*
     * 試行回数
     */
    public int tryNum;
    /*
     * 最大スコア
     */
    public float maxScore;
    /*
     * ランク
     */
    public int finalRank;
    /*
     * プレイ可能か
     */
    public bool isPlayable;

    public StageData(DCGameMode gameMode, int stageNum, bool isPlayable = false)
    {
        this.gameMode = gameMode;
        this.stageNum = stageNum;
        this.isPlayable = isPlayable;

        // Position 0..9 inside a block of ten stages, for example stage 23 gives 3, which makes
        // the Bullseye and SpecScore counts scale up within each block.
        int stageInChapter = stageNum % 10; // 章中の何番目か

        // ミッションリスト
        missionList = new List<MissionData>();
        // A mode other than Rifle or Pistol leaves missionList empty, yet missionClearFlag still
        // gets three entries below; both branches roll identical ranges.
        switch(gameMode)
        {
            case DCGameMode.Rifle:
                // Random.Range with ints excludes the max: Lerp(2,4,stageInChapter/9) rounds to 2..4,
                // so the count is 1 at stageInChapter 0 or 1, up to 1..3 at stageInChapter 9.
                missionList.Add(new MissionData(MissionData.MissionType.Bullseye, UnityEngine.Random.Range(1, Mathf.RoundToInt(Mathf.Lerp(2, 4, stageInChapter / 9f))), 0));
                // The first value is 5..8 because Range excludes 9; the second uses the same 1..3
                // count rule as the Bullseye mission above.
                missionList.Add(new MissionData(MissionData.MissionType.SpecScore, UnityEngine.Random.Range(5, 9), UnityEngine.Random.Range(1, Mathf.RoundToInt(Mathf.Lerp(2, 4, stageInChapter / 9f)))));
                // Target value is 40..54 since the upper bound 55 is excluded.
                missionList.Add(new MissionData(MissionData.MissionType.TargetScore, UnityEngine.Random.Range(40, 55), 0));
                break;
            case DCGameMode.Pistol:
                missionList.Add(new MissionData(MissionData.MissionType.Bullseye, UnityEngine.Random.Range(1, Mathf.RoundToInt(Mathf.Lerp(2, 4, stageInChapter / 9f))), 0));
                missionList.Add(new MissionData(MissionData.MissionType.SpecScore, UnityEngine.Random.Range(5, 9), UnityEngine.Random.Range(1, Mathf.RoundToInt(Mathf.Lerp(2, 4, stageInChapter / 9f)))));
                missionList.Add(new MissionData(MissionData.MissionType.TargetScore, UnityEngine.Random.Range(40, 55), 0));
                break;
        }

        // ミッションクリアフラグ
        missionClearFlag = new List<bool>();
        // One flag per mission added above, all false at start; GetStarNum counts the true ones,
        // so a stage is worth at most three stars.
        for (int i = 0; i < 3; i++)
        {
            missionClearFlag.Add(false);
        }

        this.maxScore = 0;
        this.finalRank = 0;
    }

    /// <summary>
    /// スター数を返す
    /// </summary>
    /// <returns></returns>
    public int GetStarNum()
    {
        if (missionClearFlag == null) return 0;

        int result = 0;
        for (int i = 0; i < missionClearFlag.Count; i++)
        {
            if (missionClearFlag[i]) result++;
        }
        return result;
    }

    /// <summary>
    /// 入力された章内の合計スター数を返す
    /// </summary>
    /// <param name="matchNum"></param>
    /// <returns></returns>
    public static int GetTotalStarInMatch(List<StageData> stageList, int matchNum)
    {
        if (stageList == null) return 0;

        // Uses list positions, not the stageNum fields: matchNum 2 reads indices 20..29, and the
        // loop stops at the list end, so a short final block sums only the stages that exist.
        int matchHead = matchNum * 10;

        int result = 0;
        for (int i = 0; i < 10; i++)
        {
            if (i + matchHead >= stageList.Count) break;
            result += stageList[i + matchHead].GetStarNum();
        }
        return result;
    }

    /// <summary>
    /// プレイ可能な一番最後のステージ番号のステージデータを返す
    /// </summary>
    /// <param name="stageList"></param>
    /// <returns></returns>
    public static StageData GetLastPlayableData(List<StageData> stageList)
    {
        if (stageList == null) return null;

        StageData result = null;
        // The whole list is scanned and later matches overwrite earlier ones, so the result is the
        // playable entry with the highest index, or null if none is playable.
        for (int i = 0; i < stageList.Count; i++)
        {
            if (stageList[i].isPlayable)
            {
                result = stageList[i];
            }
        }
        return result;
    }

    /// <summary>
    /// プレイ可能な一番最後のステージ番号を返す
    /// </summary>
    /// <param name="stageList"></param>
    /// <returns></returns>
    public static int GetLastPlayableNum(List<StageData> stageList)
    {
        if (stageList == null) return -1;

        // Scans backward and returns the list index rather than stageNum; -1 means a null list or
        // no playable stage.
        for (int i = stageList.Count - 1; i >=0; i--)
        {
            if (stageList[i].isPlayable) return i;
        }
        return -1;
    }
}
