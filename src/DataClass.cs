/*
 * Keeps one persistent copy of the player's saved data (`userData`) and the current session's play
 * state (`gameData`), and runs a round's life cycle through them. `OnEnable` loads `userData` from
 * a cache file. `DataInit` builds the static tables, then asks the server for the time, and its
 * callback runs the daily reset and sends "CONTINUE" to the current state machine. Each round
 * follows the same order: a Select method, then a `*Start` method, then per-shot result and
 * condition methods, then a `*End` method that applies scores, unlocks, rewards and achievements.
 * Saves are throttled to at most one write per second: a request inside that window sets a pending
 * flag, which `Update` or `OnApplicationQuit` flushes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataClass : MonoBehaviour {

	/// <summary>
	/// Set by the first object that runs `Awake`. Any later copy destroys itself, so every caller
	/// shares this one object.
	/// </summary>
	public static DataClass Instance;

	public UserData userData;
	public GameData gameData;

	/// <summary>
	/// Set true in `OnApplicationQuit` so that `Update` stops flushing deferred saves while the app
	/// shuts down.
	/// </summary>
	public bool appIsEnd = false;
	/// <summary>
	/// Time of the last write or the last deferred request, in seconds of
	/// `Time.realtimeSinceStartup`. It is static, so all copies share it.
	/// </summary>
	public static float lastSaveTime = 0;
	/// <summary>
	/// True while a save request is waiting for its one-second window to pass.
	/// </summary>
	public static bool notYetSaveTime = false;

	//Action
	public DCAction OnShotgunChange;
	public DCAction OnPlayerStateChangeInGame;
	public DCAction OnBulletEquipped;
	public DCAction OnMissionDataChange;
	/// <summary>
	/// Local clock minus the server clock. It stays a zero `TimeSpan` until a time request
	/// succeeds, so the day check uses plain local time until then.
	/// </summary>
	public System.TimeSpan timeDiffToPDT;

	//-----------------------------------------------------
	// 초기화

	void Awake(){
		if(Instance != null){
			appIsEnd = false;
			Destroy(gameObject);
			return;
		}
		Instance = this;
		// Keeps this object, and with it `gameData`, alive across scene loads. `SetGameFlag`
		// relies on this.
		DontDestroyOnLoad(gameObject);
	}

	//씬 바꾸었을 때, 데이터 값 유지시키기 위해
	public void SetGameFlag(int num){
		gameData.gameFlag = num; 
	}

	void OnApplicationQuit(){
		appIsEnd = true;
		// Writes a save that is still waiting, because `Update` no longer flushes once `appIsEnd`
		// is set.
		if(notYetSaveTime) SaveUserDataBasic();
	}

	void OnEnable(){
		// After loading, both time-attack best-score lists are padded with zeros up to 10 entries.
		// For example, a list with 7 stored scores gets zeros at indices 7 to 9. Longer lists are
		// left as they are.
		userData = DCFileManager.readFileBodyT<UserData>("userData");
		if(userData.timeAttackData != null){
			if(userData.timeAttackData.rifleBestData.Count < 10){
				int len = userData.timeAttackData.rifleBestData.Count;
				for(int i=len;i<10;i++){
					userData.timeAttackData.rifleBestData.Add(0);
				}
			}
			if(userData.timeAttackData.pistolBestData.Count < 10){
				int len = userData.timeAttackData.pistolBestData.Count;
				for(int i=len;i<10;i++){
					userData.timeAttackData.pistolBestData.Add(0);
				}
			}
		}
	}

	/// <summary>
	/// Clears the pending flag, writes the "userData" cache, stamps the time, and then asks for a
	/// server backup only while game services are authenticated.
	/// </summary>
	private void SaveUserDataBasic(){
		notYetSaveTime = false;
		DCFileManager.writeCacheFile("userData", true);
		lastSaveTime = Time.realtimeSinceStartup;

		if (GameServiceManager.Instance.IsAuthenticated()) {
			RalvarenRestManager.Instance.RequestUserDataBackup(userData.GetUID(), null);
		}
	}
	/// <summary>
	/// Example: a save ran at 10.0 s. A call at 10.6 s is deferred and moves `lastSaveTime` to
	/// 10.6, so the write happens after 11.6 s. Each further call inside the window pushes the
	/// write back again. A call at 12.0 s writes at once.
	/// </summary>
	public void SaveUserData(){
		if(Time.realtimeSinceStartup > lastSaveTime+1){
			SaveUserDataBasic();
		}
		else{
			lastSaveTime = Time.realtimeSinceStartup;
			notYetSaveTime = true;
		}
	}
	void Update(){
		// This flushes a deferred save. It is skipped once the app is quitting; a save still
		// pending at quit is written by OnApplicationQuit.
		if(!appIsEnd && notYetSaveTime && Time.realtimeSinceStartup > lastSaveTime+1){
			// The condition above is the same test `SaveUserData` makes, so this call always
			// reaches `SaveUserDataBasic`.
			SaveUserData();
		}
	}

	/// <summary>
	/// Needs `userData` already loaded by `OnEnable`. It also expects each mode to have at least
	/// one season, because it reads index 0 for both.
	/// </summary>
	public void DataInit(){
		userData.DataInit();
		// Creates two empty slots for the current target objects.
		gameData.currentTargetObj = new GameObject[2]; 

		// The reply arrives asynchronously. Its callback runs the daily reset and then sends
		// "CONTINUE", so that event comes after this method returns.
		UpdateDiffToPDTTime();

		// `SelectStage` reads the season table built here and `ResotoreBoostCost` reads the boost
		// table, so both need this to run first.
		ItemStatic.MakeList();
		SeasonStatic.MakeList();
		BoostStatic.MakeList();

		// Rewrites `stageNum` to match the list position, for season 0 of each mode only.
		SeasonData seasonData = userData.GetSeasonData(DCGameMode.Rifle)[0];
		for(int i=0;i<seasonData.stageList.Count;i++){
			seasonData.stageList[i].stageNum=i;
		}
		seasonData = userData.GetSeasonData(DCGameMode.Pistol)[0];
		for(int i=0;i<seasonData.stageList.Count;i++){
			seasonData.stageList[i].stageNum=i;
		}

		if(!string.IsNullOrEmpty(userData.roomName)){
		}
	}

	public void UpdateDiffToPDTTime()
	{
		RalvarenRestManager.Instance.RequestGetCurrentTime(UpdateDiffToPDTTimeExecute);
	}

	/// <summary>
	/// On failure the previous offset is kept. The day check and the "CONTINUE" event run either
	/// way.
	/// </summary>
	private void UpdateDiffToPDTTimeExecute(bool isSuccess, System.DateTime nowSave)
	{
		if (isSuccess)
		{
			// Example: local 10:00 and server 02:00 give an offset of 8 hours. Subtracting that
			// offset from `Now` later gives the server's clock.
			timeDiffToPDT = System.DateTime.Now - nowSave;
		}

		CheckPDTDayPass ();

		//로딩끝나고 호출하고
		GameControl.Instance.currentFsm.SendEvent("CONTINUE");
	}

	/// <summary>
	/// Daily check on the local clock, separate from the server-time check. It returns true once
	/// per new day, after updating the stored attendance date.
	/// </summary>
	public bool CheckDayPass(){
		Debug.Log ("---------------  CheckDayPass  -----------------------");
		if (userData.CheckLastAttendanceDate ()) {
			Debug.Log ("---------------  new day -----------------------");
			userData.UpdateLastAttendanceDate ();
			return true;
		}

		return false;
	}

	public void CheckPDTDayPass()
	{
		CheckAndUpdatePDTDatePass ();
	}

	void CheckAndUpdatePDTDatePass(){
		Debug.Log ("---------------  CheckDayPass  -----------------------");
		// The last attendance day is stored as an OLE Automation date number.
		System.DateTime lastDateTime = System.DateTime.FromOADate (userData.lastAttendanceDatePDT);
		System.DateTime pdtDateTime = System.DateTime.Now - Instance.timeDiffToPDT;

		System.DateTime nowTime = new System.DateTime (pdtDateTime.Year, pdtDateTime.Month, pdtDateTime.Day);
		TimeSpan dayDiff = (nowTime - lastDateTime);

		//값이 1 이상이거나 음수일떄 (현재 값이랑 다를때) 
		if (dayDiff.Days >= 1 || dayDiff.Days < 0) {
			Debug.Log ("---------------  new day -----------------------");
			ResetOnPDTNewDate ();
			userData.lastAttendanceDatePDT = nowTime.ToOADate ();
			Debug.Log (" userData.lastAttendanceDatePDT2 : " + userData.lastAttendanceDatePDT);
		}
	}

	public void CheckReview(){
		if (SettingData.Instance.IsReview != 0) {
			if (SettingData.Instance.IsReview == 1) {
			}
			//X나 안함 : 아무것도 안함 
		}			
	}

	void OpenReviewPop(){
	}

	/// <summary>
	/// Clears the three hot-time flags and both bucks reward counters. `LastFreeBucksTime` is
	/// stamped with local `Now`, not the server-adjusted time.
	/// </summary>
	void ResetOnPDTNewDate(){
		userData.isHotTime1 = false; 
		userData.isHotTime2 = false; 
		userData.isHotTime3 = false; 

		userData.BucksRewardCount = 0;	//날짜가 바뀌면 채워주는 벅스 뽑기 초기화 
		userData.bucksRewardPage = 0;	
		userData.LastFreeBucksTime = DateTime.Now.ToOADate ();

		Debug.Log ("ResetOnPDTNewDate");
	}

	//-----------------------------------------------------
	// 모드 선정 

	public void SelectGameMode(int num){
		// The int is cast straight to `DCGameMode`. Picking a mode also switches the game type to
		// single game and records it as the recent mode.
		gameData.selectedGameMode = (DCGameMode)num;
		userData.recentGameMode = gameData.selectedGameMode;
		gameData.gameType = GameData.GameType.singleGame;
	}

	/// <summary>
	/// The season and stage picked in the selected mode. Every round reads them, time attack and
	/// versus too.
	/// </summary>
	public void SelectStage(int seasonNum, int stageNum){
		SeasonStatic seasonStatic = SeasonStatic.GetSeasonStatic(gameData.selectedGameMode, seasonNum);
		SeasonData seasonData = userData.GetSeasonData(gameData.selectedGameMode)[seasonNum];
		gameData.currentStageData = seasonData.stageList[stageNum];
		gameData.currentSeasonStatic = seasonStatic;
		gameData.currentSeasonData = seasonData;
		gameData.selectedSeason = seasonNum;
		// The recent season and stage numbers are stored per mode. The result methods later read
		// them back through `GetRecentStageNum`.
		userData.SetRecentSeasonNum(gameData.selectedGameMode, seasonNum);
		userData.SetRecentStageNum(gameData.selectedGameMode, stageNum);
	}

	public void SelectTimeAttack(int num){
		gameData.gameType = GameData.GameType.timeAttack;
		// `num` indexes the constant list directly, with no bounds check.
		gameData.currentTimeAttackConst = ConstData<TimeAttackConst>.list[num];
	}

	public void SelectVsGame(int num){
		gameData.gameType = GameData.GameType.vsGame;
		gameData.currentVsGameConst = ConstData<VsGameConst>.list[num];
	}

	/// <summary>
	/// A random battle pays the fixed reward from `AppData`. Other versus games pay the chosen
	/// constant's `winnerReward`. Every other game type returns a free cost of 0.
	/// </summary>
	public DCCost GetCurrentMatchReward(){
		if(gameData.gameType == GameData.GameType.vsGame){
			if(gameData.isRandomBattleMode){
				return AppData.Instance.randomBattleMatchReward;
			}
			return gameData.currentVsGameConst.winnerReward;
		}
		return new DCCost(DCCostType.free, 0);
	}

	public int GetStageType(){
		return GetStageTypeByStageNum(userData.GetRecentStageNum());
	}

	public int GetStageTypeByStageNum(int stageNum){
		// Only the last digit matters. Example: stages 23 and 47 are bonus, 19 is final, and 15 is
		// normal.
		stageNum = stageNum % 10;
		if(stageNum == 3 || stageNum == 7){
			return (int)StageConst.StageType.bonus;
		}
		else if(stageNum == 9){
			return (int)StageConst.StageType.final;
		}

		return (int)StageConst.StageType.normal;
	}

	DCGameMode GetRandomMode(){
		// The integer `Range` gives 0 to 99, so each mode has a 50 in 100 chance.
		int rand = UnityEngine.Random.Range (0, 100);
		if (rand < 50) {
			return DCGameMode.Rifle;
		} else {
			return DCGameMode.Pistol;
		}
	}

	public void MakeRandomBattleData(){
		gameData.gameType = GameData.GameType.vsGame;
		gameData.selectedGameMode = GetRandomMode();

		List<SeasonData> seasons = userData.GetSeasonData (gameData.selectedGameMode);
		int maxSeason = seasons.Count - 1;
		// maxSeason becomes the index before the first locked season. If every season is playable
		// it stays the last one.
		for (int i = 0; i < seasons.Count; ++i) {
			if (seasons [i].isPlayable == false) {
				// Example: seasons 0 and 1 are playable and season 2 is locked, so the loop stops
				// at `i` = 2 and `maxSeason` becomes 1. If season 0 itself is locked, `Max` keeps
				// the result at 0.
				maxSeason = Mathf.Max (0, (i - 1));
				break;
			}
		}
		// The integer Random.Range excludes its upper bound, so the pick is up to maxSeason. When
		// maxSeason is 0 the result is season 0.
		gameData.selectedSeason = UnityEngine.Random.Range (0, maxSeason + 1);
		userData.recentGameMode = gameData.selectedGameMode;

		gameData.vsPlayerData = new CharacterData(true, true);
	}

	/// <summary>
	/// Takes a snapshot of the player's records before a round so they can be compared with the
	/// result afterwards. Every field is zeroed first, so a versus game, or a single game without a
	/// current stage, leaves zeros.
	/// </summary>
	public void SetGameDataOldStat(){
		gameData.oldStat.level = userData.level.Level;

		gameData.oldStat.score = 0;
		gameData.oldStat.totalScore = 0;
		gameData.oldStat.finalRank = 0;
		for(int i=0;i<3;i++){
			gameData.oldStat.SetMission(i, false);
		}

		switch(gameData.gameType){
			case GameData.GameType.singleGame:
				SeasonData seasonData = gameData.currentSeasonData;
				StageData stageData = gameData.currentStageData;

				if(seasonData == null || stageData == null) return;

				gameData.oldStat.score = (int)stageData.maxScore;
				gameData.oldStat.totalScore = (int) seasonData.GetTotalScore();
				gameData.oldStat.finalRank = stageData.finalRank;
				// Copies as many flags as the stage holds, which may differ from the three cleared
				// above.
				for(int i=0;i<stageData.missionClearFlag.Count;i++){
					gameData.oldStat.SetMission(i, stageData.missionClearFlag[i]);
				}
				break;
			case GameData.GameType.timeAttack:
				gameData.oldStat.totalScore = userData.timeAttackData.GetBestScore(gameData.selectedGameMode, gameData.currentTimeAttackConst.id);
				break;
		}
	}

	//-----------------------------------------------------
	// 게임 시작 

	public void GameQualifyStart(){  
		// Needs `currentStageData` set by `SelectStage`. `tryNum` counts attempts at this stage,
		// and `GameBonusEnd` passes it to `GetRewardForBonusStage`.
		gameData.lastPlayerScore = 0;
		gameData.randomSeed = UnityEngine.Random.Range(0, 10000);
		gameData.SetupScoreList();
		gameData.currentShotCount = 0;
		gameData.vsShotCount = 0;
		gameData.wind = 0;
		gameData.gamePlayIsConfirmed = false;
		gameData.lastGameBreakRecord = false;
		gameData.gameState = GameData.GameState.Ready;

		// Only the qualify start clears `secondPlay`.
		gameData.secondPlay = false;

		//try setup
		gameData.currentStageData.tryNum++;  

	}

	public void GameBonusStart(){  
		gameData.lastPlayerScore = 0;
		gameData.randomSeed = UnityEngine.Random.Range(0, 10000);
		gameData.SetupScoreList();
		gameData.currentShotCount = 0;
		gameData.vsShotCount = 0;
		gameData.wind = 0;
		gameData.gamePlayIsConfirmed = false;
		gameData.lastGameBreakRecord = false;
		gameData.gameState = GameData.GameState.Ready;

		//try setup
		gameData.currentStageData.tryNum++;  
	}

	public void GameFinalStart(){  
		gameData.lastPlayerScore = 0;
		gameData.randomSeed = UnityEngine.Random.Range(0, 10000);
		gameData.SetupScoreList();
		gameData.currentShotCount = 0;
		gameData.vsShotCount = 0;
		gameData.wind = 0;
		gameData.gamePlayIsConfirmed = false;
		gameData.lastGameBreakRecord = false;
		// Also clears the medal flags that `GameFinalEnd` sets and reads.
		gameData.newGoldAcquire = false;
		gameData.newMedalAcquire = false;
		gameData.gameState = GameData.GameState.Ready;

		//try setup
		gameData.currentStageData.tryNum++;  
	}

	/// <summary>
	/// Also increments `tryNum` on `currentStageData`, so that field must still hold a stage when
	/// time attack starts.
	/// </summary>
	public void GameTimeAttackStart(){  
		gameData.lastPlayerScore = 0;
		gameData.randomSeed = UnityEngine.Random.Range(0, 10000);
		gameData.gamePlayIsConfirmed = false;
		gameData.SetupScoreList();
		gameData.currentShotCount = 0;
		gameData.vsShotCount = 0;
		gameData.wind = 0;
		gameData.lastGameBreakRecord = false;
		gameData.gameState = GameData.GameState.Ready;

		//try setup
		gameData.currentStageData.tryNum++;  
	}

	public void GameVSStart(){
		// Unlike the other starts, this one leaves `tryNum` alone. It also clears shoot-off mode,
		// which `VSRankCondition` turns on after a tie.
		Instance.gameData.isVSPlay = false;

		gameData.randomSeed = UnityEngine.Random.Range(0, 10000);
		gameData.lastPlayerScore = 0;
		gameData.gamePlayIsConfirmed = false; 
		gameData.SetupScoreList(); 
		gameData.currentShotCount = 0;
		gameData.vsShotCount = 0;
		gameData.wind = 0;
		gameData.lastGameBreakRecord = false;
		gameData.IsShootOffMode = false;
		gameData.newGoldAcquire = false;
		gameData.newMedalAcquire = false;
		gameData.gameState = GameData.GameState.Ready;
	}

	//-----------------------------------------------------
	// 결과 반영 

	public void ResetNoHitCount(){
		gameData.noHitCount = 0;
	}

	public void ClayIsTimeOut(){
		// At most two timeouts are counted. Example: `noHitCount` 0 becomes 1 and the player's
		// board records a 0. Once the count is 2, further timeouts change nothing.
		if(gameData.noHitCount < 2){
			gameData.noHitCount++;
			gameData.scoreboardList[0].SetScore(0);
			if(Instance.gameData.gameType == GameData.GameType.vsGame && !Instance.gameData.vsPlayerData.isBot){
			}
		}
	}

	public void ShotResult(){
		// The shot count rises before listeners and the mission check run, so both see the shot
		// that was just taken.
		gameData.currentShotCount++; 
		gameData.OnScoreDataChange.doAction();
		CheckMissionClear();
		GameControl.Instance.currentFsm.GetComponent<FsmEntity>().AnimationChar1st("idle", 0.5f);
	}

	public void FinalShotResult(){
		// Final shots raise `vsShotCount` rather than `currentShotCount`, and the listeners get
		// the argument 0.
		gameData.vsShotCount++;  
		gameData.OnScoreDataFinalChange.doAction(0);
		GameControl.Instance.currentFsm.GetComponent<FsmEntity>().AnimationChar1st("idle", 0.5f);
	}

	public void VSShotResult(){
		gameData.OnScoreDataFinalChange.doAction(0);
	}

	public void BonusShotResult(){
		gameData.currentShotCount++; 
		gameData.OnScoreDataChange.doAction();
	}

	public void TimeAttackShotResult(){
		gameData.currentShotCount++; 
		gameData.OnScoreDataChange.doAction();
	}

	/// <summary>
	/// Checks each mission not yet cleared. `missionClearFlag` must be at least as long as
	/// `missionList`, because both are read with the same index.
	/// </summary>
	void CheckMissionClear(){
		StageData stageData = gameData.currentStageData;

		for(int i=0;i<stageData.missionList.Count;i++){
			if(!stageData.missionClearFlag[i]){
				bool isClear = false;
				MissionData missionData = stageData.missionList[i];
				switch(stageData.missionList[i].missionType){
					case MissionData.MissionType.Bullseye:
					case MissionData.MissionType.PerfectHit:
						// Bullseye and PerfectHit missions share one test: the count of perfect
						// shots against `missionValue`.
						if( gameData.GetPerpectShotCount() >= missionData.missionValue){
							isClear = true;
						}
						break;
					case MissionData.MissionType.SpecScore:
						// `missionValue` is passed into the count, and the result is compared with
						// `missionValue2`.
						if(gameData.GetSpedScoreCount(missionData.missionValue) >= missionData.missionValue2){
							isClear = true;

							UIScoreboard uiScoreboard = GameObject.FindObjectOfType<UIScoreboard>();
							if(uiScoreboard != null){
								// `currentShotCount` was already incremented in `ShotResult`, so
								// subtracting one gives the index of the current shot.
								uiScoreboard.SetMarkMissionSpec(gameData.currentShotCount -1);
							}
						}
						break;
					case MissionData.MissionType.TargetScore:
						// Needs six shots in either mode. The total must then equal `missionValue`
						// exactly.
						if((gameData.selectedGameMode == DCGameMode.Rifle && gameData.currentShotCount >= 6)
							|| (gameData.selectedGameMode == DCGameMode.Pistol && gameData.currentShotCount >= 6)
						){
							if(gameData.GetTotalScore() == missionData.missionValue){
								isClear = true;	
							}
						}
						break;
					case MissionData.MissionType.ContinueShot:
						if(gameData.GetContinuedSpecScoreCount(1) >= missionData.missionValue){
							isClear = true;
						}
						break;
				
					//Rifle 있던 것
					case MissionData.MissionType.PerfectDouble:
						if(gameData.GetPerfectDoubleCount() >= missionData.missionValue){
							isClear = true;
						}
						break;
				}

				// The toast shows the mission number starting at 1. Each clear may also unlock the
				// phase's final stage.
				if(isClear){
					if(ToasterMessage.Instance != null)
						ToasterMessage.Instance.SetImageMessage(SpriteProvider.GetSprite("star-big"), string.Format("{0} <color=yellow>({1})</color>", Localization.Get("missionClear"), i+1), "clap");

					stageData.missionClearFlag[i] = true;
					OnMissionDataChange.doAction();
					TryUnlockFinalStageInPhase();
				}
			}

		}
	}

	public void GameQualifyEnd(){
		gameData.gameState = GameData.GameState.Result;

		// Stage targets come from the season's static data, using the recent stage number.
		int targetScore = gameData.currentSeasonStatic.GetTargetScore(userData.GetRecentStageNum());
		float score = gameData.GetTotalScore();
		int seasonStageNum = userData.GetRecentStageNum() % 10;

		// Only a new best for the stage reports leaderboard totals.
		if(score > gameData.currentStageData.maxScore){
			gameData.currentStageData.maxScore = score; 
			gameData.lastGameBreakRecord = true;

			ReportLeaderboardScore();
		}

		if(score >= targetScore){
			// Reward tiers are grouped by hundreds. Example: stage 123 reads `clearReward[1]`.
			userData.Coin += gameData.currentSeasonStatic.clearReward[userData.GetRecentStageNum() / 100].amount; 
			// Unlocks the next stage only from digits 0 to 7. Digit 8 leads to the final at digit
			// 9, which only `TryUnlockFinalStageInPhase` opens. Example: recent stage 12 with 13
			// stages in the list appends stage 13, while a 20-stage list just marks index 13
			// playable.
			if(seasonStageNum < 8){
				if(gameData.currentSeasonData.stageList.Count <= userData.GetRecentStageNum()+1){
					gameData.currentSeasonData.stageList.Add(new StageData(userData.recentGameMode, userData.GetRecentStageNum()+1, true));
				}
				else{
					gameData.currentSeasonData.stageList[userData.GetRecentStageNum()+1].isPlayable = true;
				}
			}
			
			userData.level.Exp += gameData.GetEarnedExp();
		}

		ResetBoost();

		switch(gameData.selectedGameMode)
		{
			case DCGameMode.Rifle:
				// This achievement is requested after every qualify round, whether or not it was
				// cleared.
				GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_RIFLE>", null);
				break;
				
			case DCGameMode.Pistol:
				GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_PISTOL>", null);
				break;
		}

		TryUnlockFinalStageInPhase();
		SaveUserData();
	}
		
	/// <summary>
	/// Sums all seasons of each mode. It reports the selected mode's board and the combined total,
	/// then zeroes the matching `loadeLeaderboard` fields.
	/// </summary>
	void ReportLeaderboardScore()
	{
		List<SeasonData> pistolSeasons = userData.GetSeasonData (DCGameMode.Pistol);
		float pistolScore = SeasonData.GetTotalScore (pistolSeasons);
		List<SeasonData> rifleSeasons = userData.GetSeasonData (DCGameMode.Rifle);
		float rifleScore = SeasonData.GetTotalScore (rifleSeasons);
		switch(gameData.selectedGameMode)
		{
		case DCGameMode.Pistol:
			GameServiceManager.Instance.ReportScore((long)pistolScore, "<LEADERBOARD_ID_PISTOL>", null);
			gameData.loadeLeaderboard2 = 0;
			break;
			
		case DCGameMode.Rifle:
			GameServiceManager.Instance.ReportScore((long)rifleScore, "<LEADERBOARD_ID_RIFLE>", null);
			gameData.loadeLeaderboard1 = 0;
			break;
		}
		GameServiceManager.Instance.ReportScore((long)(rifleScore + pistolScore), "<LEADERBOARD_ID_TOTAL>", null);
		gameData.loadeLeaderboard3 = 0;
	}

	public void GameBonusEnd(){  
		gameData.gameState = GameData.GameState.Result;
		int seasonStageNum = userData.GetRecentStageNum() % 10;
		// Reads the player's board directly. The next stage is unlocked whatever the score.
		float score = gameData.scoreboardList[0].GetTotalScore();

		if(score > gameData.currentStageData.maxScore){
			gameData.currentStageData.maxScore = score; 
			gameData.lastGameBreakRecord = true;
		}

		if(seasonStageNum < 8){
			if(gameData.currentSeasonData.stageList.Count <= userData.GetRecentStageNum()+1){
				gameData.currentSeasonData.stageList.Add(new StageData(userData.recentGameMode, userData.GetRecentStageNum()+1, true));
			}
			else{
				gameData.currentSeasonData.stageList[userData.GetRecentStageNum()+1].isPlayable = true;
			}
		}

		// The attempt-based factor times the score, truncated. Example: factor 2.5 and score 7
		// give 17 coins.
		userData.Coin += (int)(AppData.Instance.GetRewardForBonusStage(gameData.currentStageData.tryNum) * score);

		TryUnlockFinalStageInPhase();
		SaveUserData();
	}

	public void GameFinalEnd(){  
		gameData.gameState = GameData.GameState.Result;
		int seasonStageNum = userData.GetRecentStageNum() % 10;

		if(gameData.GetTotalScore() > gameData.currentStageData.maxScore){
			gameData.currentStageData.maxScore = gameData.GetTotalScore(); 
			gameData.lastGameBreakRecord = true;

			ReportLeaderboardScore();
		}

		int finalRank = gameData.GetPlayerFinalRank();
		// Maps the returned place to a medal value from -1 to 3. Example: 1 gives 3, 3 gives 1, 4
		// gives 0, and 6 gives -1 after clamping.
		finalRank = Mathf.Clamp(4-finalRank, -1, 3);

		// Only an improvement is stored. A first medal on a stage that had 0 sets
		// `newMedalAcquire`, and reaching 3 sets `newGoldAcquire`.
		if(gameData.currentStageData.finalRank < finalRank){
			if(gameData.currentStageData.finalRank == 0)
				gameData.newMedalAcquire = true;
			gameData.currentStageData.finalRank = finalRank;
			if(finalRank == 3){
				gameData.newGoldAcquire = true;
			}
		}

		if(finalRank > 0){
			userData.level.Exp += gameData.GetEarnedExp();
			// Below stage 499 the next stage is unlocked. At 499 or above, the next season is
			// unlocked instead, if the static list for the mode has one. It is appended when the
			// user's list is still short.
			if(userData.GetRecentStageNum() < 499){
				if(gameData.currentSeasonData.stageList.Count <= userData.GetRecentStageNum()+1){
					gameData.currentSeasonData.stageList.Add(new StageData(userData.recentGameMode, userData.GetRecentStageNum()+1, true));
				}
				else{
					gameData.currentSeasonData.stageList[userData.GetRecentStageNum()+1].isPlayable = true;
				}
			}
			else if(userData.GetRecentSeasonNum() < (gameData.selectedGameMode == DCGameMode.Pistol ? SeasonStatic.pistolList : SeasonStatic.rifleList).Count-1){
				if(userData.GetRecentSeasonNum() >= userData.GetSeasonData().Count-1){
					userData.GetSeasonData().Add(new SeasonData(gameData.selectedGameMode, userData.GetRecentSeasonNum()+1, true));
				}
				else{
					userData.GetSeasonData()[userData.GetRecentSeasonNum()+1].isPlayable = true;
				}
			}

			if(gameData.newMedalAcquire){
				// The medal value picks the reward column. Example: `finalRank` 3 reads `val[2]`,
				// from the row for stage number divided by 100.
				userData.AddCost(gameData.currentSeasonStatic.firstMedalReward[userData.GetRecentStageNum() / 100].val[finalRank-1]);
			}
			else{
				userData.AddCost(gameData.currentSeasonStatic.finalRankReward[userData.GetRecentStageNum() / 100].val[finalRank-1]);
			}

			userData.SetMedalScore(userData.recentGameMode, 
				userData.GetMedalScore(userData.recentGameMode) + AppData.Instance.medalScore[finalRank-1]);


			switch(gameData.selectedGameMode)
			{
				case DCGameMode.Rifle:
					break;
					
				case DCGameMode.Pistol:
					break;
			}
				
			switch(gameData.selectedGameMode)
			{
				case DCGameMode.Rifle:
					// Gold counts are achievement-checked in season 0 only, at thresholds of 1, 10
					// and 50.
					int rifleGoldCount = gameData.currentSeasonData.GetMedalCount(3);
					if (gameData.currentSeasonData.seasonNum == 0)
					{
						if (rifleGoldCount >= 1)
						{
							GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_RIFLE_1>", null);
						}
						if (rifleGoldCount >= 10)
						{
							GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_RIFLE_2>", null);
						}
						if (rifleGoldCount >= 50)
						{
							GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_RIFLE_3>", null);
						}
					}
					break;
					
				case DCGameMode.Pistol:
					int pistolGoldCount = gameData.currentSeasonData.GetMedalCount(3);
					if (gameData.currentSeasonData.seasonNum == 0)
					{
						if (pistolGoldCount >= 1)
						{
							GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_PISTOL_1>", null);
						}
						if (pistolGoldCount >= 10)
						{
							GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_PISTOL_2>", null);
						}
						if (pistolGoldCount >= 50)
						{
							GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_PISTOL_3>", null);
						}
					}
					break;
			}
		}

		ResetBoost();


		SaveUserData();
	}

	public void GameVSEnd(){
		gameData.isVSReady = false;
		gameData.gameState = GameData.GameState.Result;

		// Only a strictly higher score pays out, so a tie earns nothing. Coin rewards outside
		// random battles are also added to the per-mode total.
		if(gameData.scoreboardList[0].GetTotalScore() > gameData.scoreboardList[1].GetTotalScore()){
			DCCost reward = GetCurrentMatchReward();
			userData.AddCost(reward);
			if(!gameData.isRandomBattleMode){
				switch(gameData.selectedGameMode)
				{
					case DCGameMode.Rifle:
						if(reward.type == DCCostType.coin)
							userData.rifleVSTotalReward += reward.amount;
						break;
					case DCGameMode.Pistol:
						if(reward.type == DCCostType.coin)
							userData.pistolVSTotalReward += reward.amount;
						break;
				}
			}
		}

		ResetBoost();

		GameServiceManager.Instance.UnlockAchievement("<ACHIEVEMENT_ID_ONLINE_MATCH>", null);

		SaveUserData();
	}

	public void GameTimeAttackEnd(){  
		gameData.gameState = GameData.GameState.Result;
		int totalScore = (int)gameData.GetTotalScore();
		Debug.Log("totalScore" + totalScore + " > " + userData.timeAttackData.GetBestScore(gameData.selectedGameMode, gameData.currentTimeAttackConst.id));
		if(totalScore > userData.timeAttackData.GetBestScore(gameData.selectedGameMode, gameData.currentTimeAttackConst.id)){
			userData.timeAttackData.SetBestScore(gameData.selectedGameMode, gameData.currentTimeAttackConst.id, totalScore);
		}

		userData.level.Exp += gameData.GetEarnedExp();
		// Example: a total of 45 gives 22 coins. Experience is added whether or not a new best was
		// set.
		userData.Coin += (int)(0.5f * totalScore);

		ResetBoost();

		SaveUserData();
	}

	//다시하기 누르면 
	public void GameIntermission(){  
		// Resets the counts, notifies boards 0 to 5, then sets the shot count one higher.
		gameData.ResetShotCount();
		for(int i=0;i<6;i++){
			gameData.OnScoreDataFinalChange.doAction(i);
		}
		gameData.currentShotCount++;
	}

	public void GameVSIntermission(){  
		// Same as `GameIntermission`, but notifies boards 0 and 1 only.
		gameData.ResetShotCount();
		for(int i=0;i<2;i++){
			gameData.OnScoreDataFinalChange.doAction(i);
		}
		gameData.currentShotCount++;
	}

	// 다음 스테이지 진행 
	public void SetNextStage(){
		Debug.Log(userData.recentGameMode + " : " + userData.GetRecentStageNum());
		// The stage list must already hold the new index, which the End methods append when
		// needed.
		userData.SetRecentStageNum(userData.recentGameMode, userData.GetRecentStageNum()+1);
		gameData.currentStageData = gameData.currentSeasonData.stageList[userData.GetRecentStageNum()];
	}

	public void ResetBoost(){
		gameData.ResetBoostLevel();
	}

	/// <summary>
	/// Works on groups of ten stages. Example: for recent stage 23, stars are counted in group 2,
	/// `finalStageNum` is 29 and `phaseIndex` is 2. The final opens once stage 28 has met its
	/// target and the stars reach `finalStarLimit[0].val[2]`.
	/// </summary>
	public void TryUnlockFinalStageInPhase(){
		List<StageData> stageDataList = gameData.currentSeasonData.stageList;
		int medalCount = StageData.GetTotalStarInMatch(stageDataList, userData.GetRecentStageNum() / 10);
		int finalStageNum = userData.GetRecentStageNum() / 10 * 10 + 10 - 1;
		int phaseIndex = (userData.GetRecentStageNum() % 100) / 10;
		bool isClear = (stageDataList.Count >= finalStageNum && stageDataList[finalStageNum-1].maxScore >= gameData.currentSeasonStatic.GetTargetScore(finalStageNum-1));

		if(medalCount >= gameData.currentSeasonStatic.finalStarLimit[userData.GetRecentStageNum() / 100].val[phaseIndex] && isClear){
			if(stageDataList.Count <= finalStageNum){
				stageDataList.Add(new StageData(userData.recentGameMode, finalStageNum, true));
			}
			else{
				stageDataList[finalStageNum].isPlayable = true;
			}
		}
	}

	/// <summary>
	/// Returns 1 for a win and 0 otherwise. Final-type stages always return 0 here.
	/// </summary>
	public int WinLoseCondition(){
		switch(GetStageType()){
			case (int)StageConst.StageType.normal:
				float score = gameData.GetTotalScore();
				if(score >= gameData.currentSeasonStatic.GetTargetScore(userData.GetRecentStageNum())){
					return 1;
				}
				break;
			case (int)StageConst.StageType.bonus:
				if(gameData.GetTotalScore() > 0){
					return 1;
				}
				break;
		}
		return 0;
	}

	/// <summary>
	/// Returns 1 once six shots are taken in either mode. Any other mode returns 0.
	/// </summary>
	public int QualifyShotCondition(){  
		switch(userData.recentGameMode)
		{
		case DCGameMode.Rifle:
			if(gameData.currentShotCount < 6){return 0;}
			else{return 1;}
			
		case DCGameMode.Pistol:
			if(gameData.currentShotCount < 6){return 0;}
			else{return 1;}
		}
		return 0; 
	}

	public int BonusShotCondition(){  
		if(gameData.bonusGameHeart == 0){
			return 1;
		}
		return 0; 
	}

	public int FinalShotCondition(){  
		int count = 2;
		// Any even shot count, including 0, returns 1.
		if(gameData.scoreboardList[0].shotCount % count == 0){
			return 1; 
		}
		return 0;
	}

	public int VSShotCondition(){  
		int count = 6;
		if(gameData.IsShootOffMode)
		{
			count = 2;
		}
		// Example: 12 shots return 1 in a normal round. In shoot-off mode every second shot
		// returns 1.
		if(gameData.scoreboardList[0].shotCount % count == 0){
			return 1; 
		}
		return 0;
	}

	/// <summary>
	/// Counts the active boards, meaning those with `shotCount` 0 or more. It then removes the
	/// lowest scorer by setting its count to -1; on equal scores, the later `lastShotTime` goes.
	/// Example: 4 active with the player lowest gives 2, 3 active with the player lowest gives 1,
	/// and 2 active with an opponent lowest gives 1.
	/// </summary>
	public int FinalRankCondition(){  
		int playerCount = 0;
		for(int i=0;i<gameData.scoreboardList.Count;i++){
			if(gameData.scoreboardList[i].shotCount >= 0){
				playerCount++; 
			}
		}

		int lowestPlayerIndex = 0;
		float lowestPlayerScore = gameData.scoreboardList[0].GetTotalScore();
		for(int i=1;i<gameData.scoreboardList.Count;i++){
			if(gameData.scoreboardList[i].shotCount < 0){
				continue;
			}

			float score = gameData.scoreboardList[i].GetTotalScore();

			if(score < lowestPlayerScore || (score == lowestPlayerScore && gameData.scoreboardList[i].lastShotTime > gameData.scoreboardList[lowestPlayerIndex].lastShotTime)){
				lowestPlayerIndex = i;
				lowestPlayerScore = score;
			}
		}

		gameData.scoreboardList[lowestPlayerIndex].shotCount = -1;
		if(lowestPlayerIndex == 0){
			if(playerCount <= 3){
				return 1;
			}
			return 2;
		}
		else{
			if(playerCount <= 2){
				return 1;
			}
		}
		
		return 0;
	}

	public int VSRankCondition(){
		float playerScore = gameData.scoreboardList[0].GetTotalScore();
		float enemyScore = gameData.scoreboardList[1].GetTotalScore();

		// On a first tie, both boards stack their scores and shoot-off mode turns on. Any tie
		// returns 0, a lead returns 1 and a deficit returns 2.
		if(playerScore == enemyScore){
			//연장전. 지금까지 총 점수를 더해주고, intermission에서 다시 점수초기화 한다. 
			if(!gameData.IsShootOffMode){
				gameData.scoreboardList[0].StackCurrentScore();
				gameData.scoreboardList[1].StackCurrentScore();

				gameData.IsShootOffMode = true;
			}
			
			return 0;
		}
		else if(playerScore > enemyScore){
			return 1;
		}
		else{
			return 2;
		}
	}

	public bool IsAllPlayerShotEnd(){
		// Versus rounds use 6 shots, or 2 in shoot-off. Other Rifle or Pistol rounds use 2, and
		// anything else uses 4. Boards removed with -1 are skipped.
		int maxCount = 4;
		if(gameData.gameType == GameData.GameType.vsGame){
			if(gameData.IsShootOffMode){
				maxCount = 2;
			}
			else{
				maxCount = 6;
			}
		}
		else if(gameData.selectedGameMode == DCGameMode.Rifle || gameData.selectedGameMode == DCGameMode.Pistol)
		{
			maxCount = 2;
		}

		for(int i=0;i<gameData.scoreboardList.Count;i++){
			if(gameData.scoreboardList[i].shotCount >= 0 && gameData.scoreboardList[i].shotCount < maxCount){
				
				return false;
			}
		}

		return true;
	}

	public int GetGameModeNum(){
		switch(gameData.selectedGameMode)
		{
		case DCGameMode.Rifle:
			return 0;
			
		case DCGameMode.Pistol:
			return 1;
		}
		//Error;
		return 0;
	}

	public bool IsRandomBattle(){
		if(gameData.isRandomBattleMode){
			return true;
		}
		return false;
	}

	public void RandomBattleEnd(){
		gameData.isRandomBattleMode = false;
	}

	// 실패시 다시 돌려주는 코드 
	public void CheckGameConfirmAndRestoreCost(){
		// An unconfirmed, non-random versus game gets its fee back, and boosts are left as they
		// are. A confirmed game loses its boosts, except on a single-game bonus stage. A save
		// request is made in every case.
		if(!gameData.gamePlayIsConfirmed){
			if(gameData.gameType == GameData.GameType.vsGame && !gameData.isRandomBattleMode){
				userData.AddCost(gameData.currentVsGameConst.gameFee);
			}
		}
		//보너스 게임은 날려야 한다. 
		else if(gameData.gameType != GameData.GameType.singleGame || GetStageType() != (int)StageConst.StageType.bonus){
			ResetBoost();
		}

		SaveUserData();
	}

	//게임 확인 후에 나가는 걸 대비해 부스트 가격 되돌려 줌
	public bool ResotoreBoostCost(){
		bool isRestored = false;
		// Refunds each boost level held. Example: "zoom" at level 2 returns `boostCost[0]` and
		// `boostCost[1]`. Returns true if anything was refunded.
		for(int i=1;i<=2;++i){
			if(gameData.GetBoostLevel("zoom") >= i){
				isRestored = true;
				userData.AddCost( BoostStatic.dict["zoom"].boostCost[i-1] );
			}
		}

		for(int i=1;i<=2;++i){
			if(gameData.GetBoostLevel("slow") >= i){
				isRestored = true;
				userData.AddCost( BoostStatic.dict["slow"].boostCost[i-1] );
			}
		}

		return isRestored;

	}

	public int GetClayHitReward(){  
		return 1; 
	}

	public int GetGameStyle(){
		if(gameData.selectedGameMode == DCGameMode.Pistol)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	public void CamZoomIn(){
		gameData.zoomCam.ZoomIn();
	}

	public void CamZoomOut(){
		gameData.zoomCam.ZoomOut();
	}


	public void RadomWind(){
		switch(gameData.gameType){
			case GameData.GameType.singleGame:
				// Example: stage number 237 gives stage 2 and phase 37, so wind is drawn between 0
				// and 1.11. Time attack passes half the constant's index and versus passes the
				// index itself, both with 0.
				int stage = (gameData.currentStageData.stageNum / 100);
				int phase = gameData.currentStageData.stageNum - stage * 100;
				gameData.SetRadomWind(stage, UnityEngine.Random.Range(0, phase * 0.03f));
				break;
			case GameData.GameType.timeAttack:
				gameData.SetRadomWind(ConstData<TimeAttackConst>.GetIndex(gameData.currentTimeAttackConst) / 2, 0);
				break;
			case GameData.GameType.vsGame:
				gameData.SetRadomWind(ConstData<VsGameConst>.GetIndex(gameData.currentVsGameConst), 0);
				break;
		}
	} 
}
