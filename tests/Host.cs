using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the example, the game's start, on a script of its commands, with its own save and server
/// folders, and gives back the lines it printed.
/// </summary>
public class Host
{
	/// <summary>The startup screen's buttons come on and Start is pressed.</summary>
	public static readonly string[] PressStart = { "frames 70", "call LoadSceneUI ButtonAct_Start", "frames 2" };
	/// <summary>Guest play is taken and the Game scene loads.</summary>
	public static readonly string[] GuestIntoGame = PressStart.Concat(new[] { "call GuestDialog OnButton 0", "frames 30" }).ToArray();

	public readonly string dataDir = Temp("data");
	public readonly string serverDir = Temp("server");
	public string player;

	static string Temp(string name)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), name);
		Directory.CreateDirectory(dir);
		return dir;
	}

	public string[] Run(params string[] commands)
	{
		string example = Path.Combine(AppContext.BaseDirectory, "Example.dll");
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + example + "\"") {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		start.Environment["GAME_DATA_DIR"] = dataDir;
		start.Environment["GAME_SERVER_DIR"] = serverDir;
		start.Environment["PLAYGAMES_PLAYER"] = player ?? "";
		using (Process p = Process.Start(start)) {
			var errors = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(string.Join("\n", commands) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			if (errors.Result.Length > 0) throw new Exception(errors.Result);
			string[] lines = output.TrimEnd('\n').Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
			// A command that failed, or an exception the engine caught in a script, fails the test.
			if (lines.Any(l => l.StartsWith("error: ") || l.StartsWith("Exception: "))) throw new Exception(output);
			return lines;
		}
	}
}
