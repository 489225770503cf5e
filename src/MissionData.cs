/*
 * Describes one mission by a type and up to two values, and turns it into localized text.
 */
using UnityEngine;

[System.Serializable]
public class MissionData
{
    public enum MissionType
    {
        Bullseye = 0,
        SpecScore = 1,
        TargetScore = 2,

        ContinueShot = 10,
        PerfectDouble = 11,
        PerfectHit = 12,
    }

    public MissionType missionType;
    public int missionValue;
    public int missionValue2;

    public MissionData(MissionType type, int missionValue, int missionValue2 = 0)
    {
        missionType = type;
        this.missionValue = missionValue;
        this.missionValue2 = missionValue2;
    }

	#region 미션텍스트
	public string GetMissionString()
	{
        // The key is "mission" plus the enum name, such as "missionSpecScore". SpecScore missions
        // fill the text with missionValue2, and every other type uses missionValue.
        if(missionType== MissionType.SpecScore) return string.Format(Localization.Get("mission"+missionType),missionValue2);
        else return string.Format(Localization.Get("mission"+missionType),missionValue);
    }
#endregion
}
