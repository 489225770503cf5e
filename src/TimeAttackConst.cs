/*
 * Constants for one time-attack game: background, unlock rank and time limit. GetIndex maps an id
 * to its position in the shared list.
 */
using UnityEngine;
using System;

[Serializable]
public class TimeAttackConst : ConstData<TimeAttackConst>
{
    public string gameName;
    public DCResourceObject bgSpriteRsc;
    public string bgName;

    /// <summary>
    /// ステージ選択がアンロックされる段位
    /// </summary>
    public int stageLockNum;

    /// <summary>
    /// 制限時間
    /// </summary>
    public float fullTime = 60;

    /// <summary>
    /// Linear search returning the first matching position, or -1 if the id is absent;
    /// TimeAttackData uses this position as its score index.
    /// </summary>
    public static int GetIndex(string id)
    {
        for(int i = 0; i < ConstData<TimeAttackConst>.list.Count; i++)
        {
            if (ConstData<TimeAttackConst>.list[i].id == id) return i;
        }
        return -1;
    }
}
