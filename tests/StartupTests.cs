using System.IO;
using System.Linq;
using Xunit;

/// <summary>Job 1: the startup screen, and job 2: the player's save.</summary>
public class StartupTests
{
	[Fact]
	public void GuestPlayLoadsTheGameAfterTheFirstNo()
	{
		Host host = new Host();
		string[] output = host.Run(
			"frames 70", "call LoadSceneUI ButtonAct_Start", "frames 2",
			"call GuestDialog OnButton 1", "print Buttons tabs[0].activeSelf",
			"call LoadSceneUI ButtonAct_Start", "frames 2", "call GuestDialog OnButton 0", "frames 30",
			"print GameControl gameObject.name", "print DataClass userData.isGuest");
		Assert.Equal(new[] { "\"GameControl\"", "1" }, output.TakeLast(2));
		Assert.Contains("true", output);
		Assert.Contains("\"isGuest\":1", File.ReadAllText(Path.Combine(host.dataDir, "userData.json")));
	}
}
