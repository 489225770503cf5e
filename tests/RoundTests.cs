using System;
using System.Globalization;
using System.Linq;
using Xunit;
using static RoundStart;

/// <summary>The tables, the qualify, bonus and final stages, time attack and versus;
/// then the rules they rest on: missions, unlocks, eliminations and medals, scoring, refunds.</summary>
public class RoundTests
{
	[Fact]
	public void TablesLoadSortedFirstIdWinsAndStaticsRegister()
	{
		string[] v = Run(Start(), "print rifle01 itemId", Call("SelectTimeAttack 0"),
			Enumerable.Range(0, 4).SelectMany(k => Call("gameData.GetTargetIdForThisTurn").Prepend("set DataClass gameData.currentShotCount " + k)),
			Call("SelectTimeAttack 1"), Print("gameData.currentTimeAttackConst.id", "gameData.currentSeasonStatic"),
			new[] { "GetTargetScore 5", "GetTargetScore 150", "GetTargetScore 13", "GetSeasonStatic Pistol 1" }.Select(m => "call DataClass gameData.currentSeasonStatic." + m));
		// One target of each movement per turn; tg-00 (the last loader's) heads the fixed ones, and
		// tg-01's moving copy from a later loader lost to the first.
		Assert.Equal(new[] { Q("rifle01"), Q("tg-00"), Q("tg-02"), Q("tg-03"), Q("tg-04"), Q("ta-02"), Q("season-rifle-0"), "31", "40", "0", Q("season-pistol-1") }, v);
	}

	[Fact]
	public void QualifyStageOfSixDraggedShotsEndsAndMovesOn()
	{
		string[] v = Run(Start(), Call("GameQualifyStart"), "call GunControl SetGameStyle Rifle", "call GameControl SpawnChar1st",
			Enumerable.Range(0, 6).SelectMany(_ => Shot().Concat(Call("ShotResult", "QualifyShotCondition"))),
			Print("gameData.scoreboardList[0].scoreList"), Call("WinLoseCondition", "GameQualifyEnd"),
			Print("gameData.currentStageData.maxScore", "userData.Coin", "userData.level.Exp"),
			Call("SetNextStage"), Print("gameData.currentStageData.stageNum", "gameData.currentStageData.isPlayable"));
		Assert.Equal(string.Join(",", Enumerable.Repeat(Q("fire") + ",0", 5)) + "," + Q("fire") + ",1", string.Join(",", v.Take(12)));
		float[] scores = Floats(v[12]);
		Assert.All(scores, s => Assert.InRange(s, 1, 10.9f));
		string total = scores.Sum(s => Math.Floor(s)).ToString("0.0", CultureInfo.InvariantCulture);
		Assert.Equal(new[] { "1", total, "10", "1", "1", "true" }, v.Skip(13));
	}

	[Fact]
	public void BonusStagePopUpTargetHitAndMissed()
	{
		string[] pop = { "call TargetBonusControl InitTarget", "call TargetBonusControl SetMode", "call TargetBonusControl fsm.SetState pop",
			"call TargetBonusControl TargetPop", "frames 30", "call TargetBonusControl TargetMove", "call GameControl currentFsm.SetState bonusWaitForDrag",
			"frames 1", "mouse down 420 720", "frames 2" };
		string state = "print TargetBonusControl fsm.ActiveStateName";
		string[] v = Run(Start(), PlayTo(3), Call("GameBonusStart"), "call GunControl SetGameStyle Rifle", "call GameControl SpawnChar1st",
			"call Hairs Open", "call TargetBonusControl gameObject.SetActive true", "set DataClass gameData.BonusGameHeart 3",
			pop, "mouse up 420 720", "frames 1", Call("gameData.triggerMachine.BonusFire"), "print GameControl currentFsm.LastEvent", state,
			"call TargetBonusControl TargetBreak", "print Broken gameObject.activeSelf", "call TargetBonusControl TargetBreakDown", "frames 30", state,
			Call("BonusShotResult"), pop, "mouse move 0 1360", "frames 60", "mouse up 0 1360", "frames 1", Call("gameData.triggerMachine.BonusFire"),
			"set DataClass gameData.BonusGameHeart 2", Call("BonusShotResult", "BonusShotCondition"), "frames 300", state,
			"call TargetBonusControl TargetDown", "frames 30", state, "set DataClass gameData.BonusGameHeart 0", Call("BonusShotCondition", "WinLoseCondition"),
			Print("gameData.scoreboardList[0].scoreList"), Call("GameBonusEnd"), Print("userData.Coin", "gameData.currentSeasonData.stageList[4].isPlayable"));
		// The missed target times out. Three cleared qualify stages paid 30; the hit pays 15 on a first try.
		Assert.Equal(new[] { Q("FINAL"), Q("break"), "true", Q("hide"), "0", Q("down"), Q("hide"), "1", "1", "[1.0,0.0]", "45", "true" }, v);
	}

	/// <summary>A round of the final: two shots each for the ones still in (the rivals shooting one
	/// frame apart, after the player), the round's end and its elimination.</summary>
	static string[] FinalRound(float player, params float[] rivals)
	{
		string[] shot = Shots("FinalShotResult", player).Concat(rivals.SelectMany((s, i) => new[] { "frames 1", $"call DataClass gameData.SetRivalScore {s} {i + 1}" })).ToArray();
		return shot.Concat(shot).Concat(Call("FinalShotCondition", "FinalRankCondition", "GameIntermission")).ToArray();
	}

	[Fact]
	public void FinalStageEliminatesRivalsToGold()
	{
		string[] v = Run(Start(), PlayTo(9), Print("gameData.currentStageData.stageNum"), Call("GameFinalStart"), Print("gameData.scoreboardList.Count"),
			FinalRound(10.6f, 9, 8, 7, 6, 5), FinalRound(10.6f, 9, 8, 7, 6), FinalRound(10.6f, 9, 8, 7), FinalRound(10.6f, 9, 8), FinalRound(10.6f, 9),
			Call("gameData.GetPlayerFinalRank", "GameFinalEnd"), Print("gameData.currentStageData.finalRank", "gameData.newGoldAcquire", "userData.Coin",
			"userData.rifleMedalScore", "gameData.currentSeasonData.stageList[10].isPlayable"));
		// Seven qualify stages paid 70, the first gold 150.
		Assert.Equal(new[] { "9", "6", "1", "0", "1", "0", "1", "0", "1", "0", "1", "1", "1", "3", "true", "220", "30", "true" }, v);
	}

	[Fact]
	public void TimeAttackKeepsTheBestPerModeAndIdAndPaysHalf()
	{
		string best = "userData.timeAttackData.GetBestScore ";
		string[] v = Run(Start(), Call("SelectTimeAttack 1", "GameTimeAttackStart"), "call GunControl SetGameStyle Rifle", "call GameControl SpawnChar1st",
			Shot(), Call("TimeAttackShotResult"), Shot(), Call("TimeAttackShotResult", "gameData.GetTotalScore", "GameTimeAttackEnd", best + "Rifle ta-02"),
			Print("userData.Coin"), Call("GameTimeAttackStart"), Shots("TimeAttackShotResult", 7.6f), Call("GameTimeAttackEnd", best + "Rifle ta-02"),
			Print("userData.Coin"), Call("SelectGameMode 1", "SelectStage 0 0", "SelectTimeAttack 1", "GameTimeAttackStart"), Shots("TimeAttackShotResult", 10.6f, 5),
			Call("GameTimeAttackEnd", best + "Pistol ta-02", best + "Rifle ta-02", best + "Pistol ta-01"), Print("userData.Coin"));
		int total = (int)Floats(v[2])[0];
		Assert.InRange(total, 10, 22);
		// A worse try keeps the best; the pistol's 16 (10.6 counts 11) is its own.
		Assert.Equal(new[] { total, total / 2, total, total / 2 + 3, 16, total, 0, total / 2 + 11 }.Select(n => n.ToString()), v.Skip(3));
	}

	[Fact]
	public void VersusShootOffDecidesTheMatchAndRandomBattlePays()
	{
		string[] six = Enumerable.Range(0, 6).SelectMany(_ => Shots("VSShotResult", 9.5f).Concat(Call("gameData.SetRivalScore 9 1", "VSShotCondition"))).ToArray();
		string[] rival = Call("gameData.SetRivalScore 10 1", "gameData.SetRivalScore 10 1", "VSShotCondition", "VSRankCondition");
		string[] v = Run(Start(), "set DataClass userData.Coin 50", Call("SelectVsGame 1", "GameVSStart"), six, Call("VSRankCondition"),
			Print("gameData.IsShootOffMode"), Call("GameVSIntermission"), Shots("VSShotResult", 10, 10), rival, Print("gameData.scoreboardList[1].storedScore"),
			Call("GameVSIntermission"), Shots("VSShotResult", 10.6f, 10), rival, Call("GameVSEnd"), Print("userData.Coin", "userData.rifleVSTotalReward"),
			Call("MakeRandomBattleData"), "set DataClass gameData.isRandomBattleMode true", Call("SelectVsGame 0", "SelectStage 0 0", "GameVSStart"),
			Shots("VSShotResult", 10), Call("gameData.SetRivalScore 3 1", "VSRankCondition", "GameVSEnd"),
			Print("userData.Coin", "userData.rifleVSTotalReward", "userData.pistolVSTotalReward", "gameData.vsPlayerData.isBot"));
		// Ties at 54 and again at 74 (stored once, not twice); 10.6 counts 11 in a match. The random
		// battle pays 30 and counts in no total.
		Assert.Equal(new[] { "0", "0", "0", "0", "0", "1", "0", "true", "1", "0", "54.0", "1", "1", "150", "100", "1", "180", "100", "0", "true" }, v);
	}

	[Fact]
	public void MissionsClearAsMetAndShowOnTheTarget()
	{
		string mission = "set DataClass gameData.currentStageData.missionList";
		string[] lines = Lines(Start(), Call("GameQualifyStart"), mission + "[0].missionValue 2", mission + "[1].missionValue 7", mission + "[1].missionValue2 2",
			mission + "[2].missionValue 40", "call GameControl SpawnTarget", "print MoveY/CircleHighlight/Outter transform.localScale",
			Shots("ShotResult", 10.6f, 10.7f), "print MoveY/CircleHighlight gameObject.activeSelf", Shots("ShotResult", 7.2f, 7.9f),
			new[] { "MoveY/CircleHighlight", "Mark2", "Mark3", "Mark0" }.Select(o => $"print {o} gameObject.activeSelf"), Shots("ShotResult", 3.5f),
			Print("gameData.currentStageData.missionClearFlag"), Shots("ShotResult", 3.5f), Call("gameData.currentStageData.GetStarNum"));
		// Two perfect shots, two 7s (marked, the 7-ring highlight hidden), then a total of 40 on the sixth.
		Assert.Equal(new[] { "[0.4,0.4,0.4]", "true", "false", "true", "true", "false", "[true,true,false]", "3" }, Values(lines));
		Assert.Equal(new[] { "(1)", "(2)", "(3)" }, lines.Where(l => l.StartsWith("toast : Mission clear!")).Select(l => l.Substring(l.Length - 11, 3)));
	}

	[Fact]
	public void StageEndsUnlockByScoreAndTheFinalByStars()
	{
		string mission = "set DataClass gameData.currentStageData.missionList";
		string[] threeStars = { mission + "[0].missionValue 1", mission + "[1].missionValue 7", mission + "[1].missionValue2 1", mission + "[2].missionValue 49" };
		string[] v = Run(Start(), Call("GameQualifyStart"), Shots("ShotResult", 4, 4, 4, 4, 4, 4), Call("WinLoseCondition", "GameQualifyEnd"),
			Print("gameData.currentSeasonData.stageList.Count", "userData.Coin", "gameData.currentStageData.maxScore"), PlayTo(8, 10.2f),
			Call("GameQualifyStart"), threeStars, Shots("ShotResult", 10.9f, 7.5f, 8.5f, 8.5f, 8.5f, 8.5f), Call("GameQualifyEnd"),
			Print("gameData.currentSeasonData.stageList.Count"), Call("SelectStage 0 6", "GameQualifyStart"), threeStars,
			Shots("ShotResult", 10.9f, 7.5f, 8.5f, 8.5f, 8.5f), Print("gameData.currentSeasonData.stageList.Count"), Shots("ShotResult", 8.5f),
			Print("gameData.currentSeasonData.stageList[9].isPlayable"));
		// Below the target score (24 < 30): no pay, no next stage. Stage 8 opens no stage; stage 6's
		// third star, mid-round, makes six and opens the final.
		Assert.Equal(new[] { "0", "1", "0", "24.0", "9", "9", "true" }, v);
	}

	[Fact]
	public void FinalEliminationsTiesAndMedals()
	{
		string[] again = Call("SelectStage 0 9", "GameFinalStart"), end = Call("gameData.GetPlayerFinalRank", "GameFinalEnd");
		string[] v = Run(Start(), PlayTo(9), Call("GameFinalStart"), FinalRound(4, 9, 8, 7, 6, 5), end,
			Print("gameData.currentStageData.finalRank", "gameData.currentSeasonData.stageList.Count", "userData.Coin"),
			again, FinalRound(7, 9, 8, 7, 7, 7), Print("gameData.scoreboardList[5].shotCount"), FinalRound(9, 9, 8, 9, 8), FinalRound(9, 10, 9, 8),
			FinalRound(9, 10, 10), end, Print("gameData.newMedalAcquire", "userData.Coin"),
			again, FinalRound(9, 9, 8, 7, 6, 5), FinalRound(9, 8, 7, 6, 5), FinalRound(9, 8, 7, 6), FinalRound(9, 8, 10), FinalRound(9, 13), end,
			Print("gameData.currentStageData.finalRank", "gameData.newMedalAcquire", "userData.Coin", "userData.rifleMedalScore"));
		// Out first of six: 6th, no medal, nothing paid, no next stage. Ties at 14: the rival who shot
		// last (row 5) goes. Out among three: bronze, first medal 50. Out among two: silver, rank pay 20.
		Assert.Equal(new[] { "1", "2", "6", "0", "10", "70", "1", "0", "-1", "1", "0", "1", "0", "1", "1", "3", "true", "120",
			"1", "0", "1", "0", "1", "0", "1", "0", "1", "1", "2", "2", "false", "140", "30" }, v);
	}

	[Fact]
	public void FinalOfAModesLastStageOpensItsNextSeasonOnly()
	{
		// Won with every rival out; the scene has two rifle seasons and two pistol ones.
		string[] won = new[] { "set DataClass userData.rifleRecentStageNum 499" }.Concat(Call("GameFinalStart"))
			.Concat(Enumerable.Range(1, 5).Select(i => $"set DataClass gameData.scoreboardList[{i}].shotCount -1")).Concat(Call("GameFinalEnd")).ToArray();
		string[] v = Run(Start(), won, Print("userData.rifleSeasonData.Count"), Call("SelectStage 1 0"), won, Print("userData.rifleSeasonData.Count"),
			Enumerable.Range(0, 20).SelectMany(_ => Call("MakeRandomBattleData").Concat(Print("gameData.selectedGameMode", "gameData.selectedSeason"))));
		Assert.Equal(new[] { "2", "2" }, v.Take(2));
		// A random battle picks from every playable season of its mode: both rifle ones, pistol's first.
		Assert.Equal(new[] { "0 0", "0 1", "1 0" }, Enumerable.Range(0, 20).Select(i => v[2 + 2 * i] + " " + v[3 + 2 * i]).Distinct().OrderBy(p => p));
	}

	[Fact]
	public void PerfectDoubleCountsOnlyPairsOfPerfectShots()
	{
		string mission = "set DataClass gameData.currentStageData.missionList[0].";
		string[] v = Run(Start(), Call("GameQualifyStart"), mission + "missionType PerfectDouble", mission + "missionValue 1", Shots("ShotResult", 7.2f, 7.9f),
			Print("gameData.currentStageData.missionClearFlag[0]"), Shots("ShotResult", 10.6f, 10.7f), Print("gameData.currentStageData.missionClearFlag[0]"));
		Assert.Equal(new[] { "false", "true" }, v);
	}

	[Fact]
	public void ScoresByRingsAndRoundTypes()
	{
		string[] at = { "0,0,10", "0,1.5,10", "0,0.15,10", "0.1,0.1,10", "0,3.3,10", "1,1,10", "2,3,10" };
		string[] v = Run(Start(), Call("GameQualifyStart"), "call GameControl SpawnTarget", "call TargetCluster0(Clone) SetTargetPosition 0,0,10", "frames 1",
			at.Select(p => "call MoveY/ScaleAnchor GetScore " + p), "print Impact0 transform.position", "print Impact5 gameObject.activeSelf",
			Shots("ShotResult", 10.6f, 10.4f, 9.99f), Call("gameData.GetTotalScore", "gameData.GetPerpectShotCount", "SelectVsGame 0", "GameVSStart"),
			Shots("VSShotResult", 10.6f, 10.4f, 9.99f, 0.35f), Call("gameData.GetTotalScore"));
		// 11 less a tenth per percent of the ring distance (3) out, at most 10.9, none past the ring;
		// the seventh hit reuses the first mark. 10.5 and up is perfect and counts one more in a
		// match (a qualify stage floors it).
		Assert.Equal(new[] { "10.9", "6.0", "10.5", "10.6", "0.0", "6.2999997", "0.0", "[2.0,3.0,9.998]", "true", "29.0", "1", "30.0" }, v);
	}

	[Fact]
	public void UnconfirmedMatchRefundsAndConfirmedRoundsDropBoosts()
	{
		string confirm = "set DataClass gameData.gamePlayIsConfirmed true";
		string[] v = Run(Start(), "set DataClass userData.Coin 50", Call("SelectVsGame 1", "GameVSStart", "CheckGameConfirmAndRestoreCost"), Print("userData.Coin"),
			Call("GameVSStart"), Shots("VSShotResult", 5), Call("gameData.SetRivalScore 5 1"), confirm,
			Call("GameVSEnd", "gameData.SetBoostLevel zoom 1", "CheckGameConfirmAndRestoreCost"), Print("userData.Coin"),
			Call("gameData.GetBoostLevel zoom", "MakeRandomBattleData"), "set DataClass gameData.isRandomBattleMode true",
			Call("SelectVsGame 0", "GameVSStart", "CheckGameConfirmAndRestoreCost"), Shots("VSShotResult", 5), Call("gameData.SetRivalScore 6 1", "GameVSEnd"),
			Print("userData.Coin"), Call("RandomBattleEnd", "SelectGameMode 0", "SelectStage 0 0"), PlayTo(3), Call("GameBonusStart"), confirm,
			Call("gameData.SetBoostLevel zoom 2", "CheckGameConfirmAndRestoreCost", "gameData.GetBoostLevel zoom", "SelectStage 0 2", "GameQualifyStart"), confirm,
			Call("CheckGameConfirmAndRestoreCost", "gameData.GetBoostLevel zoom"));
		// The fee (50) back once; a tied match pays nothing; a random battle refunds nothing and a lost
		// one pays nothing. A confirmed round drops its boosts, but a bonus stage keeps them.
		Assert.Equal(new[] { "100", "100", "0", "100", "2", "0" }, v);
	}
}
