/*
 * Holds scene-wide settings set in the Inspector: effect prefabs, ad reward timings, character
 * body and first-person arm objects per mode, target and bullet resources, match rewards, medal
 * scores and localization entries. Other code reads them through the static Instance. Awake keeps
 * the first AppData as Instance and destroys the GameObject of any later one. The lookup methods
 * are plain selections over these fields.
 */
using UnityEngine;

public class AppData : MonoBehaviour
{
    public static AppData Instance;

    [Header("<- 탄알 추적 에니메이션(기본) ->")]
    public GameObject[] bulletTrace;

    [Header("<- 탄알추적 에니메이션 ->")]
    public GameObject[] bulletTraceSpecial;

    [Header("<- 착탄 이펙트 ->")]
    public GameObject bulletHitPrefab;

    [Header("<- 탄알 트레일 이펙트 ->")]
    public GameObject bulletTraceEffectPrafab;

    [Header("<- 보상광고[시간,보상] ->")]
    public RewardBucks[] adRewards;

    [Header("<- 라이플 캐릭터 ->")]
    public GameObject charRifleBody;
    public GameObject char1stRifleArmPart;

    [Header("<- 피스톨 캐릭터 ->")]
    public GameObject charPistolBody;
    public GameObject char1stPistolArmPart;

    [Header("<- 타겟 클러스터 ->")]
    public DCResourceObject[] targetCluster;

    public GameObject camControlPrefab;

    [Header("<- 기본 탄알 ->")]
    public DCResourceObject bulletNormalPrefabRsc;
    [Header("<- VS게임 보상 ->")]
    public DCCost[] matchRewardCost;

    [Header("<- 사용안함 ->")]
    public DCCost randomBattleMatchReward;

    [Header("<- 메달스코어 ->")]
    public int[] medalScore;

    [Header("<- 로컬라이징 옵션 ->")]
    public LocalData[] localData;

    /// <summary>
    /// Linear search that returns the first entry whose localCode equals the given code; returns
    /// null when the array is unassigned or nothing matches.
    /// </summary>
    public LocalData GetLocalData(string localCode)
    {
        if (localData == null) {
            return null;
        }
        for (int i = 0; i < localData.Length; i++) { 
            if (localData[i].localCode == localCode) {
                return localData[i];
            }
        }
        return null;
    }

    [System.Serializable]
    public struct RewardBucks
    {
        public float waitTime;
        public DCCost reward;
    }

    void Awake()
    {
        if (Instance != null) {
            Destroy(gameObject);
        }
        else {
            Instance = this;
        }
    }

    /// <summary>
    /// Gives 15 for a try count of 1 or less, including 0 and negatives, and 10 otherwise; for
    /// example tryCount 2 gives 10.
    /// </summary>
    public int GetRewardForBonusStage(int tryCount)
    {
        if (tryCount <= 1) {
            return 15;
        }
        return 10;
    }

    /// <summary>
    /// Only Rifle and Pistol have a body object and every other mode gets null, so callers must
    /// handle null; GetChar1stObj below follows the same rule for the arm parts.
    /// </summary>
    public GameObject GetCharObj(DCGameMode gameMode)
    {
        switch (gameMode) {
            case DCGameMode.Rifle:
                return charRifleBody;
            case DCGameMode.Pistol:
                return charPistolBody;
            default:
                break;
        }
        return null;
    }
    public GameObject GetChar1stObj(DCGameMode gameMode)
    {
        switch (gameMode) {
            case DCGameMode.Rifle:
                return char1stRifleArmPart;
            case DCGameMode.Pistol:
                return char1stPistolArmPart;
            default:
                break;
        }
        return null;
    }
}
