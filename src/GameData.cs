/*
 * Holds the state of one play session: scoreboards, shot counts, wind, boosts and the current
 * stage, season and difficulty settings. Setters on several properties store a value and then fire
 * a matching DCAction so listeners can update. SetupScoreList must run before any score call,
 * since those calls index scoreboardList directly and treat index 0 as the player and higher
 * indexes as rivals. The target id, scale and position chosen for each turn are derived from the
 * game type, the current stage or difficulty entry, and the shot counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameData
{
	public int gameFlag = 0;
	public CharacterData playerData = null;
	public CharacterData vsPlayerData = null;
	public bool isLoadingPage = false;
	
	public bool isVSPlay = false;
	public bool isVSReady = false;
    public GameType gameType = GameType.singleGame;
	public GameState gameState = GameState.Ready;
	public bool secondPlay = false;

	public DCGameMode selectedGameMode;

	public int selectedSeason = 0;
	
	public int randomSeed = 0;

	public List<ScoreboardData> scoreboardList = null;

	public int currentShotCount = 0;
	public int vsShotCount = 0;

	public bool isFullScreenAdsDisplayed = false;

	public bool isRandomBattleMode = false;

	public float lastPlayerScore = 0;

	public bool isShootOffMode = false;

	/// <summary>
	/// 슛오프모드 : 스테이지 2에서 점수가 0 일때
	/// </summary>
	public bool IsShootOffMode
	{
		get
		{
			return isShootOffMode;
		}
		set
		{
			isShootOffMode = value;
			OnShootOffModeChange.doAction(isShootOffMode);
		}
	}

	/// <summary>
	/// Fired from the IsShootOffMode setter with the new value, even when the value has not
	/// changed.
	/// </summary>
	public DCAction<bool> OnShootOffModeChange = new DCAction<bool>();

	/// <summary>
	/// 총알 갯수 : 보너스 게임 사용
	/// </summary>
	public int bonusGameHeart = 0;
	/// <summary>
	/// Only this event is marked NonSerialized; the other DCAction fields in the class carry no
	/// such mark.
	/// </summary>
	[NonSerialized]
	public DCAction<int> OnBonusGameHeartChange = new DCAction<int>();
	public int BonusGameHeart 
	{
		get
		{
			return bonusGameHeart;
		}
		set
		{
			// Negative input is stored as 0 before listeners are told, so -3 gives a heart count
			// of 0.
			bonusGameHeart = Mathf.Max(value, 0);
			OnBonusGameHeartChange.doAction(bonusGameHeart);
		}
	}

	/// <summary>
	/// 기록갱신여부
	/// </summary>
	public bool lastGameBreakRecord = false;

	/// <summary>
	/// 이번 시즌에서 미션 보상으로 획득한 골드
	/// </summary>
	public bool newGoldAcquire = false;

	/// <summary>
	/// 이번 시즌에서 미션 보상으로 획득한 메달
	/// </summary>
	public bool newMedalAcquire = false;

	public DCAction OnScoreDataChange = new DCAction();
	public DCAction<int> OnScoreDataFinalChange = new DCAction<int>();

	public float aimStartTime = 0;
	public float aimEndTime = 0;

	/// <summary>
	/// Builds fresh, empty scoreboards sized by mode: one for normal or bonus single stages and
	/// time attack, six named boards for a final stage, and two for any other game type. A
	/// single-game stage type outside these three cases leaves the existing list untouched.
	/// </summary>
	public void SetupScoreList()
	{
		if(gameType == GameType.singleGame)
		{
			switch(DataClass.Instance.GetStageType())
			{
				case (int)StageConst.StageType.normal:
					scoreboardList = MakeScoreboardList(1, selectedGameMode, 0);
					break;
				case (int)StageConst.StageType.bonus:
					scoreboardList = MakeScoreboardList(1, selectedGameMode, 0);
					break;
				case (int)StageConst.StageType.final:
					scoreboardList = MakeScoreboardList(6, selectedGameMode, 0, "PLAYER", "KEDI", "JAMES", "SIMSON", "STEVE", "CHALES");
					break;
			}
		}
		else if(gameType == GameType.timeAttack)
		{
			scoreboardList = MakeScoreboardList(1, selectedGameMode, 0);
		}
		else
		{
			scoreboardList = MakeScoreboardList(2, selectedGameMode, 0);
		}
	}

	List<ScoreboardData> MakeScoreboardList(int count, DCGameMode gameMode, int scoreType, params string[] playerName)
	{
		List<ScoreboardData> list = new List<ScoreboardData>();
		for(int i = 0; i < count; i++)
		{
			list.Add(new ScoreboardData(gameMode, scoreType, (playerName != null && playerName.Length > i) ? playerName[i] : string.Empty));
		}
		return list;
	}

	/// <summary>
	/// Folds each board that has shots into its stored total and empties its shot list, so totals
	/// carry over while per-round shot lists restart. Boards with no shots are left as they are.
	/// </summary>
	public void ResetShotCount()
	{
		if(scoreboardList == null) return;
		for(int i = 0; i < scoreboardList.Count; i++)
		{
			if(scoreboardList[i].shotCount > 0)
			{
				scoreboardList[i].StackCurrentScore();
			}
		}
	}

	/// <summary>
	/// Adds the shot to board 0 only; unlike SetRivalScore it fires no event.
	/// </summary>
	public void SetPlayerScore(float score)
	{
		lastPlayerScore = score;
		scoreboardList[0].SetScore(score);
	}

	public void SetRivalScore(float score, int rivalNum)
	{
		scoreboardList[rivalNum].SetScore(score);

		if(gameType == GameType.vsGame && rivalNum == 1)
		{
			switch(selectedGameMode)
			{
				case DCGameMode.Rifle :
					break;
				case DCGameMode.Pistol :
					break;
			}
		}

		// Listeners receive the board index that changed, 1 and up for rivals.
		OnScoreDataFinalChange.doAction(rivalNum);
	}

	public float GetTotalScore()
	{
		if(scoreboardList == null || scoreboardList.Count == 0) return 0f;
		return scoreboardList[0].GetTotalScore();
	}

	/// <summary>
	/// 보너스 게임:게임 오버 후 재시도
	/// </summary>
	public void ContinueGameBonusScore()
	{
		secondPlay = true;
		// Takes two shots back off the counter without a lower bound, so a count of 1 becomes -1.
		currentShotCount -= 2;
		OnScoreDataChange.doAction();
	}

	/// <summary>
	/// 이번 게임에서 얻은 데이터들 조회 후 카운트 : 퍼펙샷, 보너스게임
	/// </summary>
	/// <returns></returns>
	public int GetPerpectShotCount()
	{
		return scoreboardList[0].GetPerfectShotCount();
	}

	public int GetContinuedSpecScoreCount(int specScore)
	{
		return scoreboardList[0].GetContinuedSpecScoreCount(specScore);
	}

	/// <summary>
	/// 스페셜 스코어 획득 횟수 : 목표 달성(미션)
	/// </summary>
	/// <param name="specScore"></param>
	/// <returns></returns>
	public int GetSpedScoreCount(int specScore)
	{
		return scoreboardList[0].GetSpecScoreCount(specScore);
	}

	/// <summary>
	/// 퍼펙샷 두발 횟수 : 목표달성(미션)
	/// </summary>
	/// <returns></returns>
	public int GetPerfectDoubleCount()
	{
		return scoreboardList[0].GetPerfectDoubleCount();
	}

	/// <summary>
	/// 이번 게임에서 얻은 최종 순위(게임 모드에 상관없이 메달순위로 획득 가능)
	/// </summary>
	/// <returns></returns>
	public int GetPlayerFinalRank()
	{
		int rank = 0;
		int validPlayerCount = 0;
		// A board counts as valid when its shotCount is zero or more.
		for(int i = 0; i < scoreboardList.Count; i++)
		{
			if(scoreboardList[i].shotCount >= 0)
			{
				++validPlayerCount;
			}
		}

		// With fewer than two valid boards, the player's own shotCount decides the rank: negative
		// gives 2, otherwise 1.
		if(validPlayerCount < 2)
		{
			if(scoreboardList[0].shotCount < 0)
			{
				rank = 2;
			}
			else
			{
				rank = 1;
			}
		}
		else
		{
			rank = validPlayerCount + 1;
		}

		return rank;
	}

	/// <summary>
	/// 이번 게임에서 얻은 경험치
	/// </summary>
	/// <returns></returns>
	public int GetEarnedExp()
	{
		return 1;
	}

	/// <summary>
	/// 움직이는 타겟 등장여부
	/// </summary>
	/// <returns></returns>
	public bool IsMoveTargetForThisTurn()
	{
		return false;
	}

	/// <summary>
	/// 타겟 크기 : 싱글게임의 경우 스테이지가 올라갈수록 축소
	/// </summary>
	/// <returns></returns>
	public float GetTargetScaleForThisTurn()
	{
		if(gameType == GameType.singleGame)
		{
			// Uses the last digit of the stage number, so stage 13 gives 3 and a scale of 1 -
			// (3/9)*0.25, about 0.917.
			int stageNum = currentStageData.stageNum % 10;
			return 1 - (stageNum / 9f) * 0.25f;		//100%~75%
		}
		else if(gameType == GameType.vsGame)
		{
			// The scale falls with the difficulty entry's position in ConstData; index 2 gives 1 -
			// 0.5*0.5 = 0.75.
			int index = ConstData<VsGameConst>.GetIndex(currentVsGameConst);
			return 1 - (index / 4f) * 0.5f;		//100%~50%
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// 타겟 아이디 : 도전모드, vs모드
	/// </summary>
	public string GetTargetIdForThisTurn()
	{
		if(gameType == GameType.singleGame)
		{
			// The rotation through typeNumList advances with both stage number and shots taken, so
			// target types change shot by shot within one stage.
			int targetType = TargetConst.typeNumList[(currentStageData.stageNum + currentShotCount) % TargetConst.typeNumList.Count];
			List<TargetConst> targetList = null;
			// Stages below 5 always use fixed targets, whatever type the rotation picks.
			if(currentStageData.stageNum < 5)
			{
				targetList = TargetConst.nonMoveTarget;
			}
			else
			{
				switch(targetType)
				{
					case 0:
						targetList = TargetConst.nonMoveTarget;
						break;
					case 1:
						targetList = TargetConst.moveXTarget;
						break;
					case 2:
						targetList = TargetConst.moveYTarget;
						break;
					case 3:
						targetList = TargetConst.moveXYTarget;
						break;
				}
			}
			
			// The target within the chosen list depends only on the stage number, not on the shot.
			return targetList[currentStageData.stageNum % targetList.Count].id;
		}
		else if(gameType == GameType.timeAttack)
		{
			int index = ConstData<TimeAttackConst>.GetIndex(currentTimeAttackConst);
			int targetType = TargetConst.typeNumList[(index + currentShotCount) % TargetConst.typeNumList.Count];
			List<TargetConst> targetList = null;
            switch (targetType)
            {
                case 0:
                    targetList = TargetConst.nonMoveTarget;
                    break;
                case 1:
                    targetList = TargetConst.moveXTarget;
                    break;
                case 2:
                    targetList = TargetConst.moveYTarget;
                    break;
                case 3:
                    targetList = TargetConst.moveXYTarget;
                    break;
            }

			// Same rotation as single game, but keyed on the difficulty entry's index and with no
			// early-stage rule.
			return targetList[index % targetList.Count].id;
		}
		else if(gameType == GameType.vsGame)
		{
			int index = ConstData<VsGameConst>.GetIndex(currentVsGameConst);

            List<TargetConst> targetList = null;

			// A generator seeded with the shared randomSeed and advanced vsShotCount times gives
			// the same draw for the same seed and count. With vsShotCount 0 no draw happens and
			// the rate stays 0, which selects a fixed target.
			System.Random r = new System.Random(randomSeed);
            int vsTargetRate = 0;

			for (int vs = 0; vs < vsShotCount; vs++)
			{
				vsTargetRate = r.Next(0, 100);       //이전 턴 갯수만큼 이전 턴 시드값 생성
			}

            // Draws 0-69 give a fixed target, 70-79 horizontal, 80-89 vertical and 90-99 both
            // axes, a 70/10/10/10 split.
            if (vsTargetRate < 70)
			{
				targetList = TargetConst.nonMoveTarget;
			}
			else if (vsTargetRate < 80)
			{
				targetList = TargetConst.moveXTarget;
			}
			else if (vsTargetRate < 90)
			{
				targetList = TargetConst.moveYTarget;
			}
			else if (vsTargetRate < 100)
			{
				targetList = TargetConst.moveXYTarget;
			}


			return targetList[index % targetList.Count].id;
		}
		else
		{
			return "tg-01";
		}
	}

	/// <summary>
	/// 타겟 이동 위치 : 단계별로 자연스럽게 이동함
	/// </summary>
	/// <returns></returns>
	public Vector3 GetTargetPosForThisTurn()
	{
		// Resolves this turn's target id again and looks it up in ConstData, so the id must exist
		// in that dictionary.
		TargetConst target = ConstData<TargetConst>.dict[GetTargetIdForThisTurn()];

		if(target.isMovableX)
		{
			// X-movable targets sit centred at x = 0 at a random depth of 10 to 15.
			return new Vector3(0, 0, 10 + UnityEngine.Random.Range(0f, 5f));
		}
		// Every other target reads currentStageData here, whatever the game type, so it must be
		// set. Stage 2 gives a depth of 10 + 2/3, about 10.67.
		if(currentStageData.stageNum < 3)
		{
			return new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, 10f + (currentStageData.stageNum % 10) / 3f);
		}
		else
		{
			// From stage 3 on, up to 5 extra units of random depth are added on top of the
			// stage-based depth.
			return new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, 10f + UnityEngine.Random.Range(0f, 5f) + (currentStageData.stageNum % 10) / 3f);
		}
	}

	public float wind = 0;

	public DCAction<float> OnWindChange = new DCAction<float>();

	public float Wind
	{
		get
		{
			return wind;
		}
		set
		{
			// Assigning Wind always fires OnWindChange, so SetRadomWind assigns the property, not
			// the field.
			wind = value;
			OnWindChange.doAction(value);
		}
	}

	/// <summary>
	/// 인원수가 많을수록 바람이 불어옴.
	/// </summary>
	public void SetRadomWind(int lev, float bonusWind = 0f)
    {
        float levelWind = 0f;

        // Levels 1 to 10 draw from adjoining bands that rise from 0 to 28.4. Any other level gives
        // 0, so only bonusWind remains.
        switch (lev)
        {
            case 1:
                levelWind = UnityEngine.Random.Range(0f, 1.5f);
                break;
            case 2:
                levelWind = UnityEngine.Random.Range(1.5f, 3.3f);
                break;
            case 3:
                levelWind = UnityEngine.Random.Range(3.3f, 5.4f);
                break;
            case 4:
                levelWind = UnityEngine.Random.Range(5.4f, 7.9f);
                break;
            case 5:
                levelWind = UnityEngine.Random.Range(7.9f, 10.7f);
                break;
            case 6:
                levelWind = UnityEngine.Random.Range(10.7f, 13.8f);
                break;
            case 7:
                levelWind = UnityEngine.Random.Range(13.8f, 17.1f);
                break;
            case 8:
                levelWind = UnityEngine.Random.Range(17.1f, 20.7f);
                break;
            case 9:
                levelWind = UnityEngine.Random.Range(20.7f, 24.4f);
                break;
            case 10:
                levelWind = UnityEngine.Random.Range(24.4f, 28.4f);
                break;
            default:
                levelWind = 0;
                break;
        }
        // The sign flips on half of the integer draws 0-99. Level 3 with bonus 1 gives a magnitude
        // of 4.3 to 6.4, pointing either way.
        Wind = (levelWind + bonusWind) * (UnityEngine.Random.Range(0, 100) < 50 ? -1 : 1);
	}

	public float timeScaleBulletAnim = 1;

	[Serializable]
	public struct OldStat
	{
		public int level;
		public int score;
		public int totalScore;
		public bool mission1;
		public bool mission2;
		public bool mission3;
		public int finalRank;

		/// <summary>
		/// Numbers 0, 1 and 2 map to the three mission flags; any other number is ignored.
		/// </summary>
		public void SetMission(int num, bool flag)
		{
			switch(num)
			{
			case 0:
				this.mission1 = flag;
				break;
			case 1:
				this.mission2 = flag;
				break;
			case 2:
				this.mission3 = flag;
				break;
			}
		}

		public bool GetMission(int num)
		{
			switch(num)
			{
			case 0:
				return this.mission1;
			case 1:
				return this.mission2;
			case 2:
				return this.mission3;	
			}

			// An unknown mission number reads as false.
			return false;
		}
	}

	public bool gamePlayIsConfirmed = false;

    public int loadeLeaderboard1 = 0; // rifleStage5
    public int loadeLeaderboard2 = 0; // pistolStage5
    public int loadeLeaderboard3 = 0; // timeAttack

    public enum GameType
    {
        singleGame,
        timeAttack,
        vsGame
    }

	public enum GameState
	{
		Ready,
		Play,
		Result,
	}

	public enum TargetType
	{
		Normal,
		VeticalMove,
		HorizonMove,
	}

	public OldStat oldStat;

	public SeasonStatic currentSeasonStatic = null;

	public SeasonData currentSeasonData = null;

	/// <summary>
	/// 싱글게임 : 스테이지번호
	/// </summary>
	public StageData currentStageData = null;

	/// <summary>
	/// 도전모드 난이도 : 목표타겟 개수
	/// </summary>
	public TimeAttackConst currentTimeAttackConst = null;

	/// <summary>
	/// vs게임모드 난이도 : 총알 크기 및 크로스헤어 속도
	/// </summary>
	public VsGameConst currentVsGameConst = null;

	public GameObject currentCharObj = null;
	public GameObject current1stCharObj = null;
	public CharOutfit currentCharOutfit = null;
	public CharOutfit currentChat1stOutfit = null;
	public GameObject[] currentTargetObj = null;
	public Transform currentAimpoint1 = null;
	public Transform currentAimpoint2 = null;
	public Camera mainCam = null;
	public CameraZoomAnim zoomCam = null;
	public Camera scopeCam = null;
	public ScopeAimTime scopeTime = null;
	public TriggerMachine triggerMachine = null;

	public int noHitCount = 0;

	public List<Vector2> targetPosition = null;

    public int matchRewardIndex = 0;
    public DCAction<int> OnMatchRewardIndexChange = new DCAction<int>();
    public int MatchRewardIndex
    {
        get
        {
            return matchRewardIndex;
        }
        set
        {
			// Clamped to 0..3 before notifying, so 5 is stored as 3 and -1 as 0.
			matchRewardIndex = Mathf.Clamp(value, 0, 3);
			OnMatchRewardIndexChange.doAction(matchRewardIndex);
        }
    }


	#region 버프관련
	public Dictionary<string, int> boostLevel = null;
	public DCAction<string, int> OnBoostLevelChange = new DCAction<string, int>();

	/// <summary>
	/// A missing dictionary and an unknown id both read as level 0.
	/// </summary>
	public int GetBoostLevel(string boostId)
	{
		if(boostLevel == null || boostLevel.ContainsKey(boostId) == false)
		{
			return 0;
		}
		return boostLevel[boostId];
	}
	/// <summary>
	/// Creates the dictionary on first use and inserts or overwrites the id. The level is copied to
	/// the user flag "&lt;id&gt;Boost" when user data exists, then listeners are told.
	/// </summary>
	public void SetBoostLevel(string boostId, int level)
	{
		if(boostLevel == null)
		{
			boostLevel = new Dictionary<string, int>();
		}

		if(boostLevel.ContainsKey(boostId))
		{
			boostLevel[boostId] = level;
		}
		else
		{
			boostLevel.Add(boostId, level);
		}

		if(DataClass.Instance.userData != null)
		{
			DataClass.Instance.userData.SetFlag(boostId + "Boost", level);
		}
		OnBoostLevelChange.doAction(boostId, level);
	}
	public void ResetBoostLevel()
	{
		// If no boost was ever set, nothing is cleared, announced or written.
		if(boostLevel == null)
		{
			return;
		}
		boostLevel.Clear();
		// Only the "zoom" and "slow" ids are announced and reset in user flags; any other id is
		// cleared silently.
		OnBoostLevelChange.doAction("zoom", 0);
		OnBoostLevelChange.doAction("slow", 0);
		if (DataClass.Instance.userData != null)
		{
			DataClass.Instance.userData.SetFlag("zoomBoost", 0);
			DataClass.Instance.userData.SetFlag("slowBoost", 0);
		}
	}
	#endregion
}
