/*
 * Stores best time-attack scores per mode, each as a list of ten ints indexed by a game's position
 * in TimeAttackConst's list. Get and Set resolve the id through TimeAttackConst.GetIndex. They
 * quietly ignore unknown ids or positions outside the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TimeAttackData
{
    /// <summary>
    /// タイムアタック種類分のサイズのリストになる
    /// </summary>
    public List<int> rifleBestData;
    /// <summary>
    /// タイムアタック種類分のサイズのリストになる
    /// </summary>
    public List<int> pistolBestData;

    public TimeAttackData()
    {
        rifleBestData = new List<int>();
        pistolBestData = new List<int>();

        // リストの領域確保
        for (int i = 0; i < 10; i++) {
            rifleBestData.Add(0);
            pistolBestData.Add(0);
        }
    }

    /// <summary>
    /// 指定モードとIDが指す最高スコアを返す
    /// </summary>
    /// <returns></returns>
    public int GetBestScore(DCGameMode gameMode, string timeAttackId)
    {
        int index = TimeAttackConst.GetIndex(timeAttackId);
        switch (gameMode)
        {
            case DCGameMode.Rifle:

                if (index < 0 || index >= rifleBestData.Count) return 0;
                return rifleBestData[index];

            case DCGameMode.Pistol:

                if (index < 0 || index >= pistolBestData.Count) return 0;
                return pistolBestData[index];
        }
        // Any mode other than Rifle or Pistol reads as 0.
        return 0;
    }

    /// <summary>
    /// 指定ゲームIDに最高スコアを設定する
    /// </summary>
    /// <returns></returns>
    public void SetBestScore(DCGameMode gameMode, string timeAttackId, int score)
    {
        int index = TimeAttackConst.GetIndex(timeAttackId);
        // Logged before the range checks, so -1 here means the id was not found and nothing is
        // written.
        Debug.Log("SetBestScore : " + index);
        switch (gameMode)
        {
            case DCGameMode.Rifle:

                if (index < 0 || index >= rifleBestData.Count) return;
                rifleBestData[index] = score;
                break;

            case DCGameMode.Pistol:

                if (index < 0 || index >= pistolBestData.Count) return;
                pistolBestData[index] = score;
                break;
        }
    }
}
