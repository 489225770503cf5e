using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Play Games services from the example, signed in and not.</summary>
public class PlayGamesTests
{
	[Fact]
	public void SignedInPlayerUnlocksReportsRanksAndSavesToTheCloud()
	{
		string[] output = GameStart.Play(new Host { player = "p1:Alice" },
			"call FsmActions Unlock ach-1", "call FsmActions Unlock ach-1", "call FsmActions Increment ach-2 3",
			"call FsmActions Report 150 lb-1", "call FsmActions LoadRank lb-1",
			"call GameServiceManager UpdatePlayerScoreCachedLeaderboard lb-1 200 1",
			"call GameServiceManager GetScoreDataFromCachedLeaderboard lb-1 1 1",
			"call GameServiceManager SettingPlayerInfo", "print DataClass gameData.playerData.name",
			"call GameServiceManager GetProfileIcon http://x/p1.png profile",
			"set DataClass userData.Coin 77", "call GameServiceManager CloudSave", "set DataClass userData.Coin 5",
			"call GameServiceManager CloudLoad", "print DataClass userData.Coin", "print GameControl currentFsm.LastEvent",
			"call GameServiceManager SignOut", "call FsmActions Unlock ach-3");
		// The second unlock is answered from the cache without asking the platform again.
		Assert.Single(output, "ReportProgress_success:True");
		Assert.Equal(2, output.Count(l => l == "unlock ach-1 True"));
		Assert.Contains("increment ach-2 True", output);
		Assert.Contains("report lb-1 True", output);
		Assert.Contains("rank 1 of 1", output);
		Assert.Contains("toast : Progress saved to the cloud.", output);
		string[] ranked = output.SkipWhile(l => l != "rank 1 of 1").Skip(1).Take(2).ToArray();
		Assert.Equal("1", ranked[0]);
		Assert.Contains("\"value\":200,\"userID\":\"p1\"", ranked[1]);
		Assert.Equal(new[] { "\"Alice\"", "\"profile\"" }, output.SkipWhile(l => !l.StartsWith(" gd.playerData")).Skip(1).Take(2));
		Assert.Equal(new[] { "77", "\"GLOBAL_INIT\"", "unlock ach-3 False" }, output.TakeLast(3));
	}

	[Fact]
	public void WithoutSignInCallsFailAndNothingIsCached()
	{
		string[] output = GameStart.Play(new Host(),
			"call FsmActions Unlock ach-1", "call FsmActions Increment ach-2 1", "call FsmActions Report 150 lb-1",
			"call FsmActions LoadRank lb-1", "call GameServiceManager UpdatePlayerScoreCachedLeaderboard lb-1 200 1",
			"call GameServiceManager GetScoreDataFromCachedLeaderboard lb-1 1 1", "call GameServiceManager CloudLoad",
			"call GameServiceManager SettingPlayerInfo", "print DataClass gameData.playerData.name");
		Assert.Equal(new[] { "unlock ach-1 False", "increment ach-2 False", "report lb-1 False", "rank 0 of 0", "-1", "null" },
			output.SkipWhile(l => !l.StartsWith("unlock")).Take(6));
		Assert.Equal(new[] { "toast : Could not connect to Google Play Games.", "\"\"" }, output.TakeLast(2));
	}
}

/// <summary>The cached leaderboard's rules in the game's process: rivals' scores put in the Play
/// Games stand-in, the board loaded around the player, then ranked from the cache.</summary>
[Collection("Engine")]
public class LeaderboardCacheTests
{
	[Fact]
	public void CachedRankIsDenseFromTheLoadedPageAndFindsTheEntryAtARank()
	{
		EngineHost.Reset();
		PlayGamesStore.Reset();
		StartFlag.isStart = true;
		GameServiceManager.Instance = null;
		GameServiceManager gsm = new GameObject("GameServiceManager").AddComponent<GameServiceManager>();
		Environment.SetEnvironmentVariable("PLAYGAMES_PLAYER", "p1:Alice");
		gsm.SignIn();
		Environment.SetEnvironmentVariable("PLAYGAMES_PLAYER", null);
		string[] ids = { "p2", "p3", "p4", "p5", "p1", "p6", "p7", "p8" };
		int[] values = { 300, 250, 200, 200, 150, 100, 50, 40 };
		for (int i = 0; i < ids.Length; i++) PlayGamesStore.ReportScore("high", ids[i], values[i]);
		for (int i = 0; i < 3; i++) PlayGamesStore.ReportScore("low", ids[i], new[] { 30, 40, 40 }[i]);

		Assert.Equal(-1, gsm.UpdatePlayerScoreCachedLeaderboard("high", 120, 1));
		Assert.Null(gsm.GetScoreDataFromCachedLeaderboard("high", 1, 1));
		int loaded = 0;
		gsm.LoadRankFromLeaderboard("high", (rank, data) => loaded = rank);
		gsm.LoadRankFromLeaderboard("low", (rank, data) => { });
		// The page holds ranks 3 to 7; counted densely from 3, the two 200s share 3 and a kept 150 is 4.
		Assert.Equal(5, loaded);
		Assert.Equal(4, gsm.UpdatePlayerScoreCachedLeaderboard("high", 120, 1));
		Assert.Equal(new[] { "p4", "p1", "p6" }, new[] { 3, 4, 5 }.Select(r => gsm.GetScoreDataFromCachedLeaderboard("high", r, 1).userID));
		Assert.Null(gsm.GetScoreDataFromCachedLeaderboard("high", 2, 1));
		Assert.Equal(3, gsm.UpdatePlayerScoreCachedLeaderboard("high", 220, 1));
		Assert.Equal("p4", gsm.GetScoreDataFromCachedLeaderboard("high", 4, 1).userID);
		// Lower is better: the player's first score joins the page, and a worse one is not kept.
		Assert.Equal(2, gsm.UpdatePlayerScoreCachedLeaderboard("low", 35, 0));
		Assert.Equal(2, gsm.UpdatePlayerScoreCachedLeaderboard("low", 50, 0));
		Assert.Equal(new[] { "p2", "p1", "p3" }, new[] { 1, 2, 3 }.Select(r => gsm.GetScoreDataFromCachedLeaderboard("low", r, 0).userID));
		// The player's own profile is found by id once the profiles are loaded.
		gsm.LoadUserProfile(new[] { "p1" }, profiles => { });
		Assert.Equal("p1", gsm.GetMyLPlayerInfo().id);
	}
}
