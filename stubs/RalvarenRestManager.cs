// Stand-in for the game's server client (RalvarenRestManager): a folder plays the server. The folder is
// GAME_SERVER_DIR (default "server" under the current directory): backups as <uid>.json (the user data as
// DCFileManager's JSON), banned ids in banned.txt (one a line). Callbacks run synchronously after the request.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

public class RalvarenRestManager
{
	public static RalvarenRestManager Instance { get; } = new RalvarenRestManager();

	public static string ServerDir
	{
		get {
			string dir = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
			return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "server") : dir;
		}
	}

	public static string BackupPath(string uid)
	{
		foreach (char c in Path.GetInvalidFileNameChars()) uid = uid.Replace(c, '_');
		return Path.Combine(ServerDir, uid + ".json");
	}

	/// <summary>Keeps the live DataClass user data as the backup of uid; false without an id or data.</summary>
	public void RequestUserDataBackup(string uid, Action<bool> callback)
	{
		bool ok = false;
		if (!string.IsNullOrEmpty(uid) && DataClass.Instance != null && DataClass.Instance.userData != null) {
			Directory.CreateDirectory(ServerDir);
			File.WriteAllText(BackupPath(uid), JsonConvert.SerializeObject(DataClass.Instance.userData));
			ok = true;
		}
		callback?.Invoke(ok);
	}

	/// <summary>Gives back the JSON kept for uid: ("", true) when the server holds none, ("", false) without an id.</summary>
	public void RequestUserDataRestore(string uid, Action<string, bool> callback)
	{
		if (string.IsNullOrEmpty(uid)) { callback?.Invoke("", false); return; }
		string path = BackupPath(uid);
		callback?.Invoke(File.Exists(path) ? File.ReadAllText(path) : "", true);
	}

	public void RequestGetBannedUser(string id, Action<bool> callback)
	{
		string path = Path.Combine(ServerDir, "banned.txt");
		bool banned = !string.IsNullOrEmpty(id) && File.Exists(path) && File.ReadAllLines(path).Any(line => line.Trim() == id);
		callback?.Invoke(banned);
	}

	/// <summary>This machine's clock in the server's zone, US Pacific time (PST/PDT).</summary>
	public void RequestGetCurrentTime(Action<bool, DateTime> callback)
	{
		callback?.Invoke(true, TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById("America/Los_Angeles")));
	}
}
