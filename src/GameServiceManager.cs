/*
 * Keeps one Google Play Games session object across scenes for sign-in, achievements,
 * leaderboards, profile pictures and cloud saves. Awake lets only the first instance survive, and
 * only when StartFlag.isStart is set. InitBuild builds the caches and makes Play Games the active
 * Social platform, which the casts of Social.Active rely on. After sign-in, playerInfo.id is the
 * key that leaderboard entries and profiles are matched against. LoadRankFromLeaderboard caches
 * board data, which the two cached-leaderboard methods reuse to work out ranks without a new
 * request. Cloud saving and loading run CloudSave/CloudLoad → SignIn → selection UI →
 * OnSavedGameSelected → OnSavedGameOpened → write or read callback. The shared isSaving flag picks
 * the direction.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Text;
using System.Linq;

public class GameServiceManager : MonoBehaviour
{
	public static GameServiceManager Instance;
	
	/// <summary>
	/// Filled on sign-in. Its id identifies the local player in leaderboard pages and profileCache.
	/// </summary>
	public CharacterData playerInfo;
	Dictionary<string, IUserProfile> profileCache;
	Dictionary<string, Sprite> profileIconCache;
	/// <summary>
	/// Per URL, true while a download coroutine is running, so that LoadProfileIcon does not start
	/// a second one.
	/// </summary>
	Dictionary<string, bool> profileIconIsLoading;
	
	Dictionary<string, LeaderboardScoreData> leaderboardCache; 	// LeaderboardID, LeaderboardScoreData

	/// <summary>
	/// Player's rank from the last LoadRankFromLeaderboard reply. It is 0 when the player was not
	/// in that page.
	/// </summary>
	int currentRank = 0;
	/// <summary>
	/// Set when a save or load UI is opened and read by the shared saved-game callbacks to choose
	/// between write and read.
	/// </summary>
	bool isSaving = false;
	double totalPlayTime = 0;
	
	Dictionary<string, bool> achievementCache;	// AchievementID, isCompleted
	
	private void Awake()
    {
        // Duplicates, and objects created before the start flag is set, destroy themselves before
        // touching the platform.
        if(Instance != null || !StartFlag.isStart)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

		InitBuild();
    }

	/// <summary>
	/// Calling this again replaces every cache and playerInfo, so cached boards, icons and
	/// achievements are lost.
	/// </summary>
	public void InitBuild()
	{
		profileCache = new Dictionary<string, IUserProfile>();
		profileIconCache = new Dictionary<string, Sprite>();
		profileIconIsLoading = new Dictionary<string, bool>();
		leaderboardCache = new Dictionary<string, LeaderboardScoreData>();

		playerInfo = new CharacterData();
		// If SettingData does not exist yet, the flag code keeps its default.
		if(SettingData.Instance !=null)
			playerInfo.flagCode = SettingData.Instance.nationFlagCode;

		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();

		PlayGamesPlatform.InitializeInstance(configuration);

		// Log.
		PlayGamesPlatform.DebugLogEnabled = true;

		PlayGamesPlatform.Activate();

		achievementCache = new Dictionary<string, bool>();
	}

	/// <summary>
	/// Replaces gameData.playerData. When not signed in, name, id and avatar stay default, and
	/// LoadProfileIcon returns at once for the empty URL.
	/// </summary>
	public void SettingPlayerInfo()
	{
		GameData gd = DataClass.Instance.gameData;
		gd.playerData = new CharacterData();
		
		if(IsAuthenticated())
		{
			gd.playerData.name = ((PlayGamesLocalUser)Social.localUser).userName;
			gd.playerData.id = ((PlayGamesLocalUser)Social.localUser).id;
			gd.playerData.avatarURL = ((PlayGamesLocalUser)Social.localUser).AvatarURL;

			Debug.Log(" gd.playerData.name:" + gd.playerData.name);
		}

		gd.playerData.equippedItemList = DataClass.Instance.userData.equippedItemList;
		gd.playerData.flagCode = SettingData.Instance.nationFlagCode;

		LoadProfileIcon(gd.playerData.avatarURL);
	}

	/// <summary>
	/// The callback receives (signed in, banned). If already signed in, it gets (true, false) at
	/// once and playerInfo is not refreshed.
	/// </summary>
	public void SignIn(Action<bool, bool> callback = null)
	{
		if (!PlayGamesPlatform.Instance.IsAuthenticated())
		{
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					playerInfo.name = ((PlayGamesLocalUser)Social.localUser).userName;
					playerInfo.id = ((PlayGamesLocalUser)Social.localUser).id;
					playerInfo.avatarURL = ((PlayGamesLocalUser)Social.localUser).AvatarURL;
					LoadProfileIcon(playerInfo.avatarURL);
					LoadAchievement();

					PurchaseHandler.Instance.InitializePurchasing();

					string userid = ((PlayGamesLocalUser)Social.localUser).id;
					if (!string.IsNullOrEmpty(userid))
					{
						// The callback is delayed until the ban check replies. If the user id is
						// empty, the check is skipped and banned is reported as false.
						RalvarenRestManager.Instance.RequestGetBannedUser(((PlayGamesLocalUser)Social.localUser).id, (isBann) =>
						{
							if (callback != null)
							{
								callback(success, isBann);
							}
						});
					}
					else
					{
						if (callback != null)
						{
							callback(success, false);
						}
					}
				}
				else
				{
					if (callback != null)
					{
						callback(false, false);
					}
				}
			});
		}
		else
		{
			if (callback != null)
			{
				callback(true, false);
			}
		}
	}
	
	public void SignOut()
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			// Resets playerInfo so that the old id no longer matches leaderboard entries or
			// profiles.
			playerInfo = new CharacterData();
			PlayGamesPlatform.Instance.SignOut();
		}
	}

	public bool IsAuthenticated()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public void ShowLeaderboardUI(string boardID = null)
	{		
		if (IsAuthenticated())
		{
			LeaderboardUI(boardID);
		}
		else
		{
			// The ban flag is ignored here. The board opens whenever sign-in succeeds.
			SignIn((success, isbann) => {
				if(success)
				{
					LeaderboardUI(boardID);
				}
			});
		}
	}

	void LeaderboardUI(string boardID = null)
	{
		// With no id, the platform's list of all boards is shown. Otherwise that one board is
		// opened.
		if (string.IsNullOrEmpty(boardID))
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(boardID);
		}
	}

	public void ShowAchievementsUI()
	{
		if (IsAuthenticated())
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			SignIn((success, isbann) => {
				if (success)
				{
					Social.ShowAchievementsUI();
				}
			});
		}
	}


	public void UnlockAchievement(string achievementID, Action<bool> callback = null)
	{
		if (!IsAuthenticated())
		{
			if (callback != null)
			{
				callback(false);
			}
			return;
		}

		// An achievement cached as completed reports success without a network call.
		if(achievementCache.ContainsKey(achievementID) && achievementCache[achievementID])
		{
			if (callback != null)
			{
				callback(true);
			}
			return;
		}

		// A progress of 100 completes the achievement. A failed report is cached as false, so a
		// later call tries again.
		Social.ReportProgress(achievementID, 100, (bool success) => {
			Debug.Log("ReportProgress_success:" + success);

			if (achievementCache.ContainsKey(achievementID))
			{
				achievementCache[achievementID] = success;
			}
			else
			{
				achievementCache.Add(achievementID, success);
			}

			if (callback != null)
			{
				callback(success);
			}
		});
	}

	public void IncrementAchievement(string achievementID, int step, Action<bool> callback = null)
	{
		// There is no sign-in check here, and achievementCache is not updated. A completed
		// incremental achievement shows there only after LoadAchievement.
		PlayGamesPlatform.Instance.IncrementAchievement(achievementID, step, (bool success) => {
			if(callback != null)
			{
				callback(success);
			}
		});
	}



	public void ReportScore(long score, string leaderboardID, Action<bool> callback = null)
	{
		if (!IsAuthenticated())
		{
			if (callback != null)
			{
				callback(false);
			}			
			return;
		}

		Social.ReportScore(score, leaderboardID, (bool success) => {
			if (callback != null)
			{
				callback(success);
			}
		});
	}

	void OnLoadRankingcomplete(LeaderboardScoreData data)
	{
		// Each board id holds only its most recent page. A newer load replaces the older one.
		leaderboardCache[data.Id] = data;
	}

	public LeaderboardScoreData GetLeaderboardCache(string leaderboardId)
	{
		if (leaderboardCache == null || !leaderboardCache.ContainsKey(leaderboardId))
		{
			return null;
		}

		return leaderboardCache[leaderboardId];
	}

	/// <summary>
	/// Merges a new score into the cached board and returns the player's estimated rank, or −1 when
	/// no usable cache exists. scoreOrderType 0 means lower is better, and 1 means higher is
	/// better.
	/// </summary>
	public int UpdatePlayerScoreCachedLeaderboard(string leaderboardId, long score, int scoreOrderType)
	{
		if (leaderboardCache == null)
		{
			leaderboardCache = new Dictionary<string, LeaderboardScoreData>();
		}

		if (!leaderboardCache.ContainsKey(leaderboardId))
		{
			return -1;
		}

		if (leaderboardCache[leaderboardId] == null)
		{
			leaderboardCache.Remove(leaderboardId);
			return -1;
		}

		if (leaderboardCache[leaderboardId].PlayerScore == null)
		{
			return -1;
		}

		// A stored value of 0 counts as no score yet, so any score replaces it.
		if (leaderboardCache[leaderboardId].PlayerScore.value == 0)
		{
			leaderboardCache[leaderboardId].PlayerScore.value = score;
		}
		else
		{
			// Otherwise the stored score changes only when the new one is better for the chosen
			// order.
			if((scoreOrderType == 0 && leaderboardCache[leaderboardId].PlayerScore.value > score)
				|| (scoreOrderType == 1 && leaderboardCache[leaderboardId].PlayerScore.value < score))
			{
				leaderboardCache[leaderboardId].PlayerScore.value = score;
			}
		}

		IScore[] scores;
		if (leaderboardCache[leaderboardId].Scores != null)
		{
			scores = leaderboardCache[leaderboardId].Scores;
		}
		else
		{
			scores = new IScore[0];
		}

		int rank = -1;
		bool bIsFound = false;
		for (int i = 0; i < scores.Length; ++i)
		{
			if (scores[i] == null)
			{
				continue;
			}

			if (scores[i].userID == playerInfo.id)
			{
				scores[i].value = leaderboardCache[leaderboardId].PlayerScore.value;
				bIsFound = true;
			}

			// Starts from the first entry's rank and drops to any smaller positive rank. This
			// gives the rank of the page's best entry, which is the base for counting down the
			// sorted list.
			if (rank == -1 || (rank > scores[i].rank && scores[i].rank > 0))
			{
				rank = scores[i].rank;
			}
		}

		if (!bIsFound)
		{
			// When the player is missing from the page, their PlayerScore is added to the cached
			// data and the array is re-read, so the count below can reach it.
			leaderboardCache[leaderboardId].AddScore(leaderboardCache[leaderboardId].PlayerScore as PlayGamesScore);

			scores = leaderboardCache[leaderboardId].Scores;

			if (leaderboardCache[leaderboardId].PlayerScore.rank < rank && leaderboardCache[leaderboardId].PlayerScore.rank > 0)
			{
				rank = leaderboardCache[leaderboardId].PlayerScore.rank;
			}
		}

		// Sort.
		if (scoreOrderType == 0)
		{
			// Sorted best first, so position in the array follows rank order.
			scores = scores.OrderBy(element => element.value).ToArray();
		}
		else
		{
			scores = scores.OrderByDescending(element => element.value).ToArray();
		}

		// A non-positive base, as when the page had no ranked entries, is treated as rank 1.
		if (rank <= 0)
		{
			rank = 1;
		}

		long prevValue = scores[0].value;
		for (int i = 0; i < scores.Length; ++i)
		{
			// Dense ranking: equal values share a rank, and each new value adds one. Example: base
			// 10, descending values 500, 500, 450 with the player on 450 gives 10, 10, then 11, so
			// 11 is returned.
			if (scores[i].value != prevValue)
			{
				rank++;
			}

			if (scores[i].userID == playerInfo.id)
			{
				return rank;
			}

			prevValue = scores[i].value;
		}

		// Reached only when no sorted entry has the player's id.
		return 1;
	}

	/// <summary>
	/// Does the reverse of the rank estimate: it returns the first entry whose dense rank, counted
	/// the same way from the page's best rank, equals rank. Example: base 10 and values 500, 500,
	/// 450 give the first 500 for rank 10, the 450 for rank 11 and null for rank 12 or for any rank
	/// below 10.
	/// </summary>
	public IScore GetScoreDataFromCachedLeaderboard(string leaderboardId, int rank, int scoreOrderType)
	{
		if (leaderboardCache == null)
		{
			leaderboardCache = new Dictionary<string, LeaderboardScoreData>();
		}

		if (!leaderboardCache.ContainsKey(leaderboardId))
		{
			return null;
		}

		if (leaderboardCache[leaderboardId] == null)
		{
			leaderboardCache.Remove(leaderboardId);
			return null;
		}

		if (leaderboardCache[leaderboardId].Scores == null)
		{
			return null;
		}

		IScore[] scores;
		if (leaderboardCache[leaderboardId].Scores != null)
		{
			scores = leaderboardCache[leaderboardId].Scores;
		}
		else
		{
			scores = new IScore[0];
		}

		if (scores.Length == 0)
		{
			return null;
		}

		// Same base rule as in UpdatePlayerScoreCachedLeaderboard: the first entry's rank, lowered
		// to any smaller positive rank.
		int denseRank = -1;
		for (int i = 0; i < scores.Length; ++i)
		{
			if (denseRank == -1 || (denseRank > scores[i].rank && scores[i].rank > 0))
			{
				denseRank = scores[i].rank;
			}
		}

		if (scoreOrderType == 0)
		{
			scores = scores.OrderBy(element => element.value).ToArray();
		}
		else
		{
			scores = scores.OrderByDescending(element => element.value).ToArray();
		}

		if (denseRank <= 0)
		{
			denseRank = 1;
		}

		long prevValue = scores[0].value;
		for (int i = 0; i < scores.Length; ++i)
		{
			if (scores[i].value != prevValue)
			{
				denseRank++;
			}

			if (denseRank == rank)
			{
				return scores[i];
			}

			prevValue = scores[i].value;
		}

		return null;
	}


	public void LoadRankFromLeaderboard(string leaderboardID, Action<int, LeaderboardScoreData> callback)
	{
		// Asks for 5 all-time public entries around the player. The reply is cached before the
		// callback, so the cached-leaderboard methods work only for boards loaded this way.
		PlayGamesPlatform.Instance.LoadScores(leaderboardID, LeaderboardStart.PlayerCentered, 5, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) => {
			currentRank = 0;
			foreach(IScore score in data.Scores)
			{				
				if (score.userID.Equals(playerInfo.id))
				{
					currentRank = score.rank;
				}
			}

			OnLoadRankingcomplete(data);
			callback(currentRank, data);
		});
	}

	/// <summary>
	/// Profiles already cached by id are kept as they are, not updated. The callback gets the whole
	/// cache, not just the requested users.
	/// </summary>
	public void LoadUserProfile(string[] users, Action<Dictionary<string, IUserProfile>> callback)
	{
		Social.LoadUsers(users, (userProfils) => {
			if (profileCache == null)
			{
				profileCache = new Dictionary<string, IUserProfile>();
			}


			for (int i = 0; i < userProfils.Length; ++i)
			{
				if (profileCache.ContainsKey(userProfils[i].id))
				{
					continue;
				}

				profileCache.Add(userProfils[i].id, userProfils[i]);
			}

			callback(profileCache);
		});
	}

	/// <summary>
	/// Linear search by id that returns the first match, or null when none is found.
	/// </summary>
	IUserProfile FindUser(IUserProfile[] users, string id)
	{
		IUserProfile userProfil = null;

		for (int i = 0; i < users.Length; ++i)
		{
			if(users[i].id.Equals(id))
			{
				userProfil = users[i];
				break;
			}
		}

		return userProfil;
	}

	public IUserProfile GetPlayerInfoFromId(string userId)
	{
		if(profileCache == null)
		{
			return null;
		}

		if (profileCache.ContainsKey(userId))
		{
			return profileCache[userId];
		}

		return null;
	}

	/// <summary>
	/// Finds the local player only if their id was part of an earlier LoadUserProfile request.
	/// </summary>
	public IUserProfile GetMyLPlayerInfo()
	{
		string playerKey = playerInfo.id;
		if(profileCache.ContainsKey(playerKey))
		{
			return profileCache[playerKey];
		}

		return null;
	}

	public int GetPlayerRank()
	{
		return currentRank;
	}

	/// <summary>
	/// True once a download produced a sprite or SaveProfileIcon stored one for this URL.
	/// </summary>
	public bool IsProfileIcon(string url)
	{		
		if (string.IsNullOrEmpty(url))
		{
			return false;
		}

		if (profileIconCache == null || !profileIconCache.ContainsKey(url))
		{
			return false;
		}

		return true;
	}

	public Sprite GetProfileIcon(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return null;
		}

		if (profileIconCache == null || !profileIconCache.ContainsKey(url))
		{
			return null;
		}

		return profileIconCache[url]; 
	}

	/// <summary>
	/// Returns the named fallback sprite while starting a download, so that a later call can return
	/// the real picture.
	/// </summary>
	public Sprite GetProfileIcon(string url, string spriteImgName)
	{
		Sprite sp = GetProfileIcon(url);

		if (sp == null)
		{
			LoadProfileIcon(url);
			return SpriteProvider.GetSprite(spriteImgName);
		}
		return sp;
	}

	public void LoadProfileIcon(string url)
	{
		if (profileIconIsLoading == null)
		{
			profileIconIsLoading = new Dictionary<string, bool>();
		}

		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		// A URL equal to "ios" is never downloaded.
		if(url.Equals("ios"))
		{
			return;
		}

		if (profileIconIsLoading.ContainsKey(url) && profileIconIsLoading[url])
		{
			return;
		}

		if (profileIconCache != null && profileIconCache.ContainsKey(url))
		{
			return;
		}

		// The flag is set before the coroutine starts. It is cleared after the request returns,
		// or at once when the device is offline.
		profileIconIsLoading[url] = true;
		StartCoroutine(LoadWWWProfileIcon(url));
	}

	/// <summary>
	/// Caches the sprite that SpriteProvider returns when the URL is used as a sprite name. An
	/// existing entry for the URL is left in place.
	/// </summary>
	public void SaveProfileIcon(string url)
	{
		if (profileIconCache == null)
		{
			profileIconCache = new Dictionary<string, Sprite>();
		}

		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		if (url.Equals("ios"))
		{
			return;
		}

		if (profileIconCache != null && profileIconCache.ContainsKey(url))
		{
			return;
		}

		profileIconCache[url] = SpriteProvider.GetSprite(url);
	}

	private IEnumerator LoadWWWProfileIcon(string url)
	{
		if(Application.internetReachability != NetworkReachability.NotReachable && !string.IsNullOrEmpty(url))
		{
			WWW www = new WWW(url);
			yield return www;

			// Cleared whether or not the download worked, so that a failed URL can be requested
			// again later.
			profileIconIsLoading[url] = false;

			if (profileIconCache == null)
			{
			profileIconCache = new Dictionary<string, Sprite>();
			}

			Texture2D texture = www.texture;
			// Textures of 10 pixels or fewer on either side are not cached. This leaves the URL
			// uncached, so a later LoadProfileIcon retries it.
			if (texture.width > 10 && texture.height > 10)
			{
				profileIconCache[url] = Sprite.Create(
					texture,
					new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			
			www.Dispose ();
			www = null;
		}
		else
		{
			profileIconIsLoading[url] = false;
		}
	}


	/// <summary>
	/// Signs in first. If sign-in fails, the no-connection message is shown and no UI opens.
	/// </summary>
	public void CloudSave()
	{
		SignIn((success, isbann) => {
			if(success)
			{
				OpenCloudSaveData();
			}
			else
			{
				ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("noConnect"),
					string.Empty
				);
			}
		});
	}
	public void CloudLoad()
	{
		SignIn((success, isbann) => {
			if(success)
			{
				OpenCloudLoadData();
			}
			else
			{
				ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("noConnect"),
					string.Empty
				);
			}
		});
	}
	
	
	
	
	/// <summary>
	/// The selection UI shows 1 slot and allows creating and deleting saves. The load UI allows
	/// neither.
	/// </summary>
	void OpenCloudSaveData()
	{
		isSaving = true;

		((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress",
			1,
			true,
			true,
			OnSavedGameSelected);
	}

	void OpenCloudLoadData()
	{
		isSaving = false;

		((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Select saved game to load",
			1,
			false,
			false,
			OnSavedGameSelected);
	}

	public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {
            // handle selected game save
            string filename = game.Filename;
            if (isSaving)
            {
                // An empty filename means a new slot was chosen. A name built from the current
                // time's binary form gives each new save its own name.
                if(filename == null || filename.Length == 0)
                {
                    filename = "save" + System.DateTime.Now.ToBinary();
                }
            }
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, 
					DataSource.ReadCacheOrNetwork, 
					ConflictResolutionStrategy.UseLongestPlaytime,
					OnSavedGameOpened);
        }
        else
        {
            // handle error
			ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("noCloud"),
					string.Empty
				);
        }
    }

    public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.
			
			if(isSaving)
			{
				// All of UserData is serialized. Its totalPlayTime becomes the save's played time,
				// which the conflict rule compares.
				SaveGame(game, DCFileManager.ToByteArray<UserData>(DataClass.Instance.userData), DataClass.Instance.userData.totalPlayTime);
			}
			else
			{
				// The cloud copy's played time is recorded before the binary read starts.
				totalPlayTime = game.TotalTimePlayed.TotalSeconds;
				((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameLoaded);
			}
			
        }
        else
        {
            // error
			ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("noCloud"),
					"help_bt"
				);
        }
    }

	/// <summary>
	/// The overloads change a string to UTF-8 bytes and seconds to a TimeSpan. Each ends in the
	/// overload that commits the update.
	/// </summary>
	void SaveGame(ISavedGameMetadata game, string savedData, double playTime = 0)
	{
		TimeSpan totalPlaytime = TimeSpan.FromSeconds(playTime);

		SaveGame(game, Encoding.UTF8.GetBytes(savedData), totalPlaytime);
	}

	void SaveGame(ISavedGameMetadata game, byte[] savedData, double playTime = 0)
	{
		TimeSpan totalPlaytime = TimeSpan.FromSeconds(playTime);

		SaveGame(game, savedData, totalPlaytime);
	}

	void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		// The description carries the Bucks and Coin totals so that slots can be told apart in the
		// selection UI.
		builder = builder
			.WithUpdatedPlayedTime(totalPlaytime)
			.WithUpdatedDescription("Bucks : " + DataClass.Instance.userData.Bucks + ", Coin : " + DataClass.Instance.userData.Coin);

		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
	}

	public void OnSavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
			// A payload that cannot be turned back into UserData, or any later failure, shows the
			// load-failed message and puts the local data back.
			UserData localUserData = DataClass.Instance.userData;
			try
			{
				UserData cloudUserData = DCFileManager.ByteArrayToObject<UserData>(data);

				// The cloud data becomes the body of the "userData" file entry, so SaveUserData
				// writes the cloud data locally.
				DCFileData newFileData = DCFileManager.getFileData ("userData", false);
				newFileData.FileBody = cloudUserData;

				DataClass.Instance.userData = newFileData.FileBody as UserData;

				// Initialization and the day-pass check run before the save, so the stored file
				// includes their results. Then the game returns to its top state through
				// GLOBAL_INIT.
				DataClass.Instance.userData.DataInit();

				DataClass.Instance.CheckPDTDayPass();
				DataClass.Instance.SaveUserData();
				
				GameControl.Instance.ReturnToTopFsmAndEvent("GLOBAL_INIT");

				AdmobHandler.Instance.HideBanner();
			}
			catch
			{
				DCFileManager.getFileData("userData", false).FileBody = localUserData;
				DataClass.Instance.userData = localUserData;
				ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("cloudLoadNO"),
					string.Empty
				);
			}
        }
        else
        {
            // error
			ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("cloudLoadNO"),
					string.Empty
				);
        }
    }

    /// <summary>
    /// Only shows a success or failure message. No other state changes.
    /// </summary>
    public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
			ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("cloudSaveOK"),
					string.Empty
				);
        }
        else
        {
			ToasterMessage.Instance.SetSimpleMessage(
					Localization.Get("cloudSaveNO"),
					string.Empty
				);
        }
    }

	/// <summary>
	/// Loads every achievement's completed flag from the platform. Each one is added to or
	/// overwrites achievementCache, which UnlockAchievement reads.
	/// </summary>
	public void LoadAchievement()
	{
		if (achievementCache == null)
		{
			achievementCache = new Dictionary<string, bool>();
		}

		Social.LoadAchievements((achievements) => {
			foreach(IAchievement achievement in achievements)
            {
				if (achievementCache.ContainsKey(achievement.id))
				{
					achievementCache[achievement.id] = achievement.completed;
				}
				else
				{
					achievementCache.Add(achievement.id, achievement.completed);
				}
            }
		});
	}
}


/// <summary>
/// Holds a user id, a user name and a score value. The parameterless constructor leaves all three
/// at their defaults.
/// </summary>
public class LPlayerInfo
{
	public string userID;
	public string userName;
	public long value;

	public LPlayerInfo()
	{

	}

	public LPlayerInfo(string userID, string userName, long value)
	{
		this.userID = userID;
		this.userName = userName;
		this.value = value;
	}
}
