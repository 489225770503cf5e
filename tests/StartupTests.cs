/*
 * Runs the startup scene through a Host, starting from its PressStart or GuestIntoGame commands,
 * and checks the printed lines and the files left in its data and server folders. Files written
 * beforehand set up a save, a server backup or a ban list, and setting player signs the run in
 * under the id before its colon.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The startup screen, and the player's save.</summary>
public class StartupTests
{
	static string[] Script(string[] start, params string[] more)
	{
		return start.Concat(more).ToArray();
	}

	[Fact]
	public void GuestPlayLoadsTheGameAfterTheFirstNo()
	{
		Host host = new Host();
		// Of the true or false lines, only the first two count: the tab is hidden before
		// GuestDialog's button 1 and shown after it. Button 0 then loads Game as guest 1 with a
		// 20-character id.
		string[] output = host.Run(Script(Host.PressStart,
			"frames 60", "print Percent text", "print Buttons tabs[0].activeSelf", "call GuestDialog OnButton 1", "print Buttons tabs[0].activeSelf",
			"call LoadSceneUI ButtonAct_Start", "frames 2", "call GuestDialog OnButton 0", "frames 30",
			"print GameControl gameObject.name", "print DataClass userData.isGuest", "print DataClass userData.igaworksUserId.Length"));
		Assert.Equal(new[] { "false", "true" }, output.Where(l => l == "true" || l == "false").Take(2));
		Assert.Contains("\"10%\"", output);
		Assert.Equal(new[] { "\"GameControl\"", "1", "20" }, output.TakeLast(3));
		Assert.Contains("\"isGuest\":1", File.ReadAllText(Path.Combine(host.dataDir, "userData.json")));
	}

	[Fact]
	public void SignedInPlayerGetsTheServerBackup()
	{
		Host host = new Host { player = "p1:Alice" };
		// The backup file is named by the id, and its Coin of 777 replaces the new save's; a
		// signed-in save shows isGuest 2.
		File.WriteAllText(Path.Combine(host.serverDir, "p1.json"), "{\"Coin\":777}");
		string[] output = host.Run(Script(Host.PressStart, "frames 30",
			"print GameControl gameObject.name", "print DataClass userData.Coin", "print DataClass userData.isGuest", "print DataClass userData.igaworksUserId"));
		Assert.Equal(new[] { "\"GameControl\"", "777", "2", "\"p1\"" }, output.TakeLast(4));
	}

	[Fact]
	public void BannedPlayerStaysAndOkQuits()
	{
		Host host = new Host { player = "p2:Bob" };
		File.WriteAllText(Path.Combine(host.serverDir, "banned.txt"), "p1\np2\n");
		// Only the last two printed lines are matched, so the scene-name print after OK must add
		// no line.
		string[] output = host.Run(Script(Host.PressStart, "frames 30",
			"print BannedDialog gameObject.activeSelf", "print LoadSceneUI sceneName", "call BannedDialog OnButton 0", "print LoadSceneUI sceneName"));
		Assert.Equal(new[] { "true", "\"Game\"" }, output.TakeLast(2));
	}

	[Fact]
	public void EscapeClosesTheOpenDialogOrOpensTheExitDialog()
	{
		Host host = new Host();
		// The last four prints show the tabs hidden after the first Escape, ExitDialog open after
		// the second and third, and ExitDialog closed by its button 0.
		string[] output = host.Run(Script(Host.PressStart,
			"key Escape", "frames 1", "print GuestDialog gameObject.activeSelf", "print Buttons tabs[0].activeSelf",
			"key Escape", "frames 1", "print ExitDialog gameObject.activeSelf",
			"key Escape", "frames 1", "print ExitDialog gameObject.activeSelf",
			"key Escape", "frames 1", "call ExitDialog OnButton 0", "print ExitDialog gameObject.activeSelf"));
		Assert.Equal(new[] { "false", "true", "true", "false" }, output.TakeLast(4));
	}

	[Fact]
	public void SaveIsReadBackPaddedAndNewSaveIsFilled()
	{
		Host host = new Host();
		// Reading pads the rifle best scores with zeros to ten entries; DataInit keeps Coin at 5,
		// opens the first stage and fills five bullet purchase counts.
		File.WriteAllText(Path.Combine(host.dataDir, "userData.json"),
			"{\"isGuest\":1,\"Coin\":5,\"timeAttackData\":{\"rifleBestData\":[7,8],\"pistolBestData\":[]}}");
		string[] output = host.Run(Script(Host.PressStart, "frames 30",
			"print DataClass userData.timeAttackData.rifleBestData", "print DataClass userData.timeAttackData.pistolBestData.Count",
			"call DataClass DataInit", "frames 1",
			"print DataClass userData.rifleSeasonData[0].stageList[0].isPlayable", "print DataClass userData.bulletPurchaseCount.Count",
			"print DataClass userData.Coin"));
		Assert.Contains("[7,8,0,0,0,0,0,0,0,0]", output);
		Assert.Equal(new[] { "true", "5", "5" }, output.TakeLast(3));
	}

	[Fact]
	public void DataInitRebuildsStageNumbersOfTheFirstSeasons()
	{
		Host host = new Host();
		host.Run(Host.GuestIntoGame);
		string save = Path.Combine(host.dataDir, "userData.json");
		// Cutting every closing brace and adding one at the end appends a rifle season with stages
		// numbered 5 and 9. DataInit renumbers its second stage 1 and gives the first pistol
		// season one stage.
		File.WriteAllText(save, File.ReadAllText(save).Replace("}", "") + ",\"rifleSeasonData\":[{\"gameMode\":0,\"seasonNum\":0,\"isPlayable\":true,\"stageList\":[{\"stageNum\":5,\"isPlayable\":true},{\"stageNum\":9,\"isPlayable\":true}]}]}");
		string[] output = host.Run(Script(Host.PressStart, "frames 30", "call DataClass DataInit", "frames 1",
			"print DataClass userData.rifleSeasonData[0].stageList[1].stageNum", "print DataClass userData.pistolSeasonData[0].stageList.Count"));
		Assert.Equal(new[] { "1", "1" }, output.TakeLast(2));
	}

	[Fact]
	public void BurstOfSavesEndsInOneSaveAndSignedInSavesAreBackedUp()
	{
		Host host = new Host { player = "p1:Alice" };
		// Two saves in a row set notYetSaveTime, which is still set after 30 frames and cleared
		// after 40 more; the later Coin of 7 then reaches both files.
		string[] output = host.Run(Script(Host.PressStart, "frames 30",
			"set DataClass userData.Coin 6", "call DataClass SaveUserData", "set DataClass userData.Coin 7", "call DataClass SaveUserData",
			"print DataClass notYetSaveTime", "frames 30", "print DataClass notYetSaveTime", "frames 40", "print DataClass notYetSaveTime"));
		Assert.Equal(new[] { "true", "true", "false" }, output.TakeLast(3));
		Assert.Contains("\"Coin\":7,", File.ReadAllText(Path.Combine(host.dataDir, "userData.json")));
		Assert.Contains("\"Coin\":7,", File.ReadAllText(Path.Combine(host.serverDir, "p1.json")));
	}

	[Fact]
	public void DailyResetOnlyWhenTheServersDayChanged()
	{
		Host host = new Host();
		double today = DateTime.Today.ToOADate();
		// The old attendance day makes DataInit zero BucksRewardCount and store the current day;
		// CheckPDTDayPass right after finds no new day and leaves isHotTime1 true.
		string[] output = host.Run(Script(Host.GuestIntoGame,
			"set DataClass userData.BucksRewardCount 3", "set DataClass userData.lastAttendanceDatePDT 1000", "call DataClass DataInit",
			"set DataClass userData.isHotTime1 true", "call DataClass CheckPDTDayPass",
			"print DataClass userData.BucksRewardCount", "print DataClass userData.isHotTime1", "print DataClass userData.lastAttendanceDatePDT"));
		Assert.Equal(new[] { "0", "true" }, output.TakeLast(3).Take(2));
		// The stored day is an OLE Automation day number, allowed one day either side of the local
		// date.
		Assert.InRange(double.Parse(output.Last()), today - 1, today + 1);
	}
}
