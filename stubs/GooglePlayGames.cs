// Stand-in for Google Play Games services (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): sign-in without a
// network. Sign-in succeeds for the player PLAYGAMES_PLAYER names ("id:name") and fails when it is unset or empty.
// Leaderboards, achievements and saved games live in PlayGamesStore (in memory); callbacks run synchronously.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	/// <summary>What the service keeps: players, best score per player per leaderboard, achievements and saved games per player.</summary>
	public static class PlayGamesStore
	{
		public static readonly Dictionary<string, string> players = new Dictionary<string, string>();
		public static readonly Dictionary<string, List<PlayGamesScore>> scores = new Dictionary<string, List<PlayGamesScore>>();
		public static readonly Dictionary<string, Dictionary<string, PlayGamesAchievement>> achievements = new Dictionary<string, Dictionary<string, PlayGamesAchievement>>();
		public static readonly Dictionary<string, Dictionary<string, SavedGameSlot>> savedGames = new Dictionary<string, Dictionary<string, SavedGameSlot>>();

		/// <summary>Forgets everything, signs out and drops the platform instance (and Social.Active if it was it).</summary>
		public static void Reset()
		{
			players.Clear(); scores.Clear(); achievements.Clear(); savedGames.Clear();
			if (Social.Active is PlayGamesPlatform) Social.Active = null;
			PlayGamesPlatform.sInstance = null;
		}

		/// <summary>Keeps the score when it beats the player's best on that leaderboard (higher is better).</summary>
		public static void ReportScore(string board, string playerId, long value)
		{
			if (!scores.TryGetValue(board, out List<PlayGamesScore> list)) scores[board] = list = new List<PlayGamesScore>();
			PlayGamesScore best = list.Find(s => s.userID == playerId);
			// Higher always wins here, unlike Play Games, where a leaderboard can be set to rank
			// smaller scores first.
			if (best != null && best.value >= value) return;
			list.Remove(best);
			list.Add(new PlayGamesScore(DateTime.Now, board, 0, playerId, (ulong)value));
		}

		/// <summary>The leaderboard's scores best first (earlier report first on ties), as new entries with rank 1, 2, ...</summary>
		public static List<PlayGamesScore> Ranked(string board)
		{
			if (!scores.TryGetValue(board, out List<PlayGamesScore> list)) return new List<PlayGamesScore>();
			return list.OrderByDescending(s => s.value).ThenBy(s => s.date)
				.Select((s, i) => new PlayGamesScore(s.date, board, (ulong)(i + 1), s.userID, (ulong)s.value)).ToList();
		}

		internal static PlayGamesAchievement Achievement(string playerId, string id)
		{
			if (!achievements.TryGetValue(playerId, out var mine)) achievements[playerId] = mine = new Dictionary<string, PlayGamesAchievement>();
			if (!mine.TryGetValue(id, out PlayGamesAchievement a)) mine[id] = a = new PlayGamesAchievement { id = id };
			return a;
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		internal static PlayGamesPlatform sInstance;
		public static bool DebugLogEnabled;

		readonly PlayGamesLocalUser user;

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser();
			SavedGame = new SavedGameClient(user);
		}

		public static PlayGamesPlatform Instance { get { return sInstance ?? (sInstance = new PlayGamesPlatform()); } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			// The configuration is ignored and the saved-game client exists from construction
			// either way, unlike Play Games, where saved games work only when the configuration
			// enables them.
			if (sInstance == null) sInstance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static void Log(string msg) { if (DebugLogEnabled) Debug.Log(" *** [Play Games Plugin] " + msg); }

		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get; }
		public bool IsAuthenticated() { return user.authenticated; }
		public void SignOut() { user.SignOut(); }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (IsAuthenticated()) PlayGamesStore.ReportScore(board, user.id, score);
			callback?.Invoke(IsAuthenticated());
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (IsAuthenticated()) {
				PlayGamesAchievement a = PlayGamesStore.Achievement(user.id, achievementID);
				a.percentCompleted = Math.Min(100, Math.Max(a.percentCompleted, progress));
			}
			callback?.Invoke(IsAuthenticated());
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (IsAuthenticated()) {
				PlayGamesAchievement a = PlayGamesStore.Achievement(user.id, achievementID);
				// Steps grow without a cap and never unlock the achievement, since completed reads
				// only percentCompleted; in Play Games an incremental achievement stops at its
				// total steps and unlocks on reaching them.
				a.currentSteps += steps;
			}
			callback?.Invoke(IsAuthenticated());
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (!IsAuthenticated() || !PlayGamesStore.achievements.TryGetValue(user.id, out var mine)) { callback(new IAchievement[0]); return; }
			callback(mine.Values.Select(a => (IAchievement)a.Copy()).ToArray());
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			callback(!IsAuthenticated() ? new IUserProfile[0] : userIDs.Where(PlayGamesStore.players.ContainsKey)
				.Select(id => (IUserProfile)new PlayGamesUserProfile(PlayGamesStore.players[id], id, "")).ToArray());
		}

		/// <summary>Up to rowCount ranked scores: the top ones, or a page around the player for PlayerCentered.</summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			var data = new LeaderboardScoreData(leaderboardId);
			if (!IsAuthenticated()) { data.Status = ResponseStatus.NotAuthorized; callback(data); return; }
			List<PlayGamesScore> ranked = PlayGamesStore.Ranked(leaderboardId);
			PlayGamesScore mine = ranked.Find(s => s.userID == user.id);
			data.Status = ResponseStatus.Success;
			data.PlayerScore = mine != null ? mine.Copy() : new PlayGamesScore(DateTime.Now, leaderboardId, 0, user.id, 0);
			int first = start == LeaderboardStart.PlayerCentered && mine != null ? Math.Max(0, Math.Min(mine.rank - 1 - rowCount / 2, ranked.Count - rowCount)) : 0;
			foreach (PlayGamesScore s in ranked.Skip(first).Take(rowCount)) data.AddScore(s);
			callback(data);
		}

		/// <summary>
		/// These three only log, and only when DebugLogEnabled is set; Play Games shows its native
		/// leaderboard or achievement screen instead.
		/// </summary>
		public void ShowLeaderboardUI() { Log("ShowLeaderboardUI"); }
		public void ShowLeaderboardUI(string leaderboardId) { Log("ShowLeaderboardUI " + leaderboardId); }
		public void ShowAchievementsUI() { Log("ShowAchievementsUI"); }
	}

	public class PlayGamesUserProfile : IUserProfile
	{
		public string userName { get; protected set; }
		public string id { get; protected set; }
		public string AvatarURL { get; protected set; }

		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName; id = playerId; AvatarURL = avatarUrl;
		}
	}

	public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
	{
		internal PlayGamesLocalUser() : base("", "", "") { }

		public bool authenticated { get; private set; }

		/// <summary>Signs in as the PLAYGAMES_PLAYER ("id:name") player; fails when it is unset or empty.</summary>
		public void Authenticate(Action<bool> callback)
		{
			if (!authenticated) {
				string player = Environment.GetEnvironmentVariable("PLAYGAMES_PLAYER");
				int colon = string.IsNullOrEmpty(player) ? -1 : player.IndexOf(':');
				string playerId = colon < 0 ? player : player.Substring(0, colon);
				if (!string.IsNullOrEmpty(playerId)) {
					id = playerId;
					userName = colon < 0 ? playerId : player.Substring(colon + 1);
					authenticated = true;
					PlayGamesStore.players[id] = userName;
				}
				PlayGamesPlatform.Log(authenticated ? "Signed in as " + id : "Sign-in failed: no player");
			}
			callback?.Invoke(authenticated);
		}

		internal void SignOut()
		{
			authenticated = false;
			id = userName = "";
		}
	}

	public class PlayGamesScore : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; }
		public int rank { get; }
		public DateTime date { get; }

		public PlayGamesScore(DateTime date, string leaderboardId, ulong rank, string playerId, ulong value)
		{
			this.date = date; leaderboardID = leaderboardId; this.rank = (int)rank; userID = playerId; this.value = (long)value;
		}

		internal PlayGamesScore Copy() { return new PlayGamesScore(date, leaderboardID, (ulong)rank, userID, (ulong)value); }
	}

	public class PlayGamesAchievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
		public int currentSteps { get; set; }

		internal PlayGamesAchievement Copy() { return (PlayGamesAchievement)MemberwiseClone(); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus { Success = 1, NotAuthorized = -3 }
	public enum LeaderboardStart { PlayerCentered = 2 }
	public enum LeaderboardCollection { Public = 1 }
	public enum LeaderboardTimeSpan { AllTime = 3 }
	public enum DataSource { ReadCacheOrNetwork }

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public class LeaderboardScoreData
	{
		readonly List<IScore> scores = new List<IScore>();

		public LeaderboardScoreData(string leaderboardId) { Id = leaderboardId; }

		public string Id { get; set; }
		public ResponseStatus Status { get; set; }
		public IScore PlayerScore { get; set; }
		public IScore[] Scores { get { return scores.ToArray(); } }

		public int AddScore(PlayGamesScore score)
		{
			if (score != null && string.IsNullOrEmpty(score.leaderboardID)) score.leaderboardID = Id;
			scores.Add(score);
			return scores.Count;
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }
	public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, AuthenticationError = -3, BadInputError = -4 }
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	/// <summary>A kept saved game.</summary>
	public class SavedGameSlot
	{
		public byte[] data = new byte[0];
		public string description = "";
		public TimeSpan totalTimePlayed;
		public DateTime lastModified = DateTime.Now;
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; set; }
		public string Filename { get; set; }
		public TimeSpan TotalTimePlayed { get; set; }

		public SavedGameMetadata(string filename, SavedGameSlot slot, bool open)
		{
			Filename = filename; IsOpen = open;
			if (slot != null) { TotalTimePlayed = slot.totalTimePlayed; }
		}
	}

	public class SavedGameMetadataUpdate
	{
		public string UpdatedDescription { get; private set; }
		public TimeSpan? UpdatedPlayedTime { get; private set; }

		public class Builder
		{
			readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();
			public Builder WithUpdatedDescription(string description) { update.UpdatedDescription = description; return this; }
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { update.UpdatedPlayedTime = newPlayedTime; return this; }
			public SavedGameMetadataUpdate Build() { return update; }
		}
	}

	public interface ISavedGameClient
	{
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback);
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	/// <summary>The signed-in player's saved games in PlayGamesStore.savedGames.</summary>
	class SavedGameClient : ISavedGameClient
	{
		readonly PlayGamesLocalUser user;
		public SavedGameClient(PlayGamesLocalUser user) { this.user = user; }

		Dictionary<string, SavedGameSlot> Slots()
		{
			if (!PlayGamesStore.savedGames.TryGetValue(user.id, out var slots)) PlayGamesStore.savedGames[user.id] = slots = new Dictionary<string, SavedGameSlot>();
			return slots;
		}

		SavedGameSlot OpenSlot(ISavedGameMetadata metadata)
		{
			return metadata != null && metadata.IsOpen && Slots().TryGetValue(metadata.Filename ?? "", out SavedGameSlot slot) ? slot : null;
		}

		/// <summary>When creating is allowed (saving) a new slot is picked (empty Filename); otherwise the last modified one, or the UI is closed when there is none.</summary>
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			// No screen is shown and the title, display limit and delete option are ignored,
			// unlike Play Games, where the player picks or creates the save in a native screen.
			if (!user.authenticated) { callback(SelectUIStatus.AuthenticationError, null); return; }
			if (showCreateSaveUI) { callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata("", null, false)); return; }
			var last = Slots().OrderByDescending(kv => kv.Value.lastModified).FirstOrDefault();
			if (last.Value == null) callback(SelectUIStatus.UserClosedUI, null);
			else callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata(last.Key, last.Value, false));
		}

		/// <summary>Opens the named saved game, creating it (empty) when there is none.</summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (string.IsNullOrEmpty(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			if (!Slots().TryGetValue(filename, out SavedGameSlot slot)) Slots()[filename] = slot = new SavedGameSlot();
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename, slot, true));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!user.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
			SavedGameSlot slot = OpenSlot(metadata);
			if (slot == null) completedCallback(SavedGameRequestStatus.BadInputError, null);
			else completedCallback(SavedGameRequestStatus.Success, (byte[])slot.data.Clone());
		}

		/// <summary>Writes the bytes and metadata changes, and closes the metadata.</summary>
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			SavedGameSlot slot = OpenSlot(metadata);
			if (slot == null || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			slot.data = (byte[])updatedBinaryData.Clone();
			if (updateForMetadata != null && updateForMetadata.UpdatedDescription != null) slot.description = updateForMetadata.UpdatedDescription;
			if (updateForMetadata != null && updateForMetadata.UpdatedPlayedTime.HasValue) slot.totalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
			slot.lastModified = DateTime.Now;
			if (metadata is SavedGameMetadata open) open.IsOpen = false;
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata(metadata.Filename, slot, false));
		}
	}
}
