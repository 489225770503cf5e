using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's save, kept as the file "userData": equipment, currencies, level, the seasons and
/// stages of each mode, records, account state and the daily fields.
/// </summary>
[Serializable]
public class UserData
{
	/// <summary>
	/// Ids (ItemStatic object names) of the equipped items.
	/// </summary>
	public List<string> equippedItemList;

	/// <summary>
	/// Bought bullets left per bullet kind: bullet01 (index 0) to bullet05 (index 4).
	/// </summary>
	public List<int> bulletPurchaseCount;

	public int Coin;
	public int Bucks;

	public PlayerLevelExp level;

	public List<SeasonData> rifleSeasonData;
	public List<SeasonData> pistolSeasonData;

	public DCGameMode recentGameMode;
	public int rifleRecentSeasonNum;
	public int pistolRecentSeasonNum;
	public int rifleRecentStageNum;
	public int pistolRecentStageNum;

	public int rifleMedalScore;
	public int pistolMedalScore;

	public TimeAttackData timeAttackData;

	public int rifleVSTotalReward;
	public int pistolVSTotalReward;

	/// <summary>
	/// 0: never signed in, 1: chose guest play, 2: signed in and restored from the server once.
	/// </summary>
	public int isGuest;
	public string igaworksUserId;
	public string roomName;

	/// <summary>
	/// OLE Automation dates: the device's last attendance day, and midnight of the last daily
	/// reset on the server (PDT) clock.
	/// </summary>
	public double lastAttendanceDate;
	public double lastAttendanceDatePDT;

	public bool isHotTime1;
	public bool isHotTime2;
	public bool isHotTime3;
	public int BucksRewardCount;
	public int bucksRewardPage;
	public double LastFreeBucksTime;

	/// <summary>
	/// Seconds played, stored with the cloud save.
	/// </summary>
	public double totalPlayTime;

	public Dictionary<string, int> flags;

	/// <summary>
	/// Fills what a new or older save lacks. Each mode gets a playable first season with a
	/// playable stage 0.
	/// </summary>
	public void DataInit()
	{
		if (equippedItemList == null) equippedItemList = new List<string>();
		if (bulletPurchaseCount == null) bulletPurchaseCount = new List<int>();
		while (bulletPurchaseCount.Count < 5) bulletPurchaseCount.Add(0);
		if (level == null) level = new PlayerLevelExp();
		if (timeAttackData == null) timeAttackData = new TimeAttackData();
		if (flags == null) flags = new Dictionary<string, int>();

		rifleSeasonData = InitSeasonList(rifleSeasonData, DCGameMode.Rifle);
		pistolSeasonData = InitSeasonList(pistolSeasonData, DCGameMode.Pistol);
	}

	List<SeasonData> InitSeasonList(List<SeasonData> seasons, DCGameMode gameMode)
	{
		if (seasons == null) seasons = new List<SeasonData>();
		if (seasons.Count == 0) seasons.Add(new SeasonData(gameMode, 0, true));
		SeasonData first = seasons[0];
		first.isPlayable = true;
		if (first.stageList == null) first.stageList = new List<StageData>();
		if (first.stageList.Count == 0) first.stageList.Add(new StageData(gameMode, 0, true));
		first.stageList[0].isPlayable = true;
		return seasons;
	}

	//-----------------------------------------------------
	// 장비

	/// <summary>
	/// The id of the equipped item of that type, or null when none is equipped.
	/// </summary>
	public string GetEquippedItemOf(DCItemType itemType)
	{
		if (equippedItemList == null || ItemStatic.dict == null) return null;
		for (int i = 0; i < equippedItemList.Count; i++)
		{
			ItemStatic item;
			if (ItemStatic.dict.TryGetValue(equippedItemList[i], out item) && item.itemType == itemType)
			{
				return equippedItemList[i];
			}
		}
		return null;
	}

	public void UnEquipItem(ItemStatic item)
	{
		if (equippedItemList == null || item == null) return;
		equippedItemList.Remove(item.itemId);
	}

	/// <summary>
	/// The sum of that option's values over the options of all equipped items.
	/// </summary>
	public float GetEquippedItemOptionOf(ItemOption.OptionType optionType)
	{
		if (equippedItemList == null || ItemStatic.dict == null) return 0;
		float total = 0;
		for (int i = 0; i < equippedItemList.Count; i++)
		{
			ItemStatic item;
			if (!ItemStatic.dict.TryGetValue(equippedItemList[i], out item) || item.options == null) continue;
			for (int j = 0; j < item.options.Count; j++)
			{
				if (item.options[j].optionType == optionType) total += item.options[j].optionValue;
			}
		}
		return total;
	}

	//-----------------------------------------------------
	// 재화

	public void AddCost(DCCost cost)
	{
		if (cost == null) return;
		switch (cost.type)
		{
			case DCCostType.coin:
				Coin += cost.amount;
				break;
			case DCCostType.bucks:
				Bucks += cost.amount;
				break;
		}
	}

	//-----------------------------------------------------
	// 시즌, 스테이지

	public List<SeasonData> GetSeasonData(DCGameMode gameMode)
	{
		switch (gameMode)
		{
			case DCGameMode.Rifle:
				return rifleSeasonData;
			case DCGameMode.Pistol:
				return pistolSeasonData;
		}
		return null;
	}

	public List<SeasonData> GetSeasonData()
	{
		return GetSeasonData(recentGameMode);
	}

	public int GetRecentSeasonNum()
	{
		return recentGameMode == DCGameMode.Pistol ? pistolRecentSeasonNum : rifleRecentSeasonNum;
	}

	public void SetRecentSeasonNum(DCGameMode gameMode, int seasonNum)
	{
		if (gameMode == DCGameMode.Pistol) pistolRecentSeasonNum = seasonNum;
		else rifleRecentSeasonNum = seasonNum;
	}

	public int GetRecentStageNum()
	{
		return recentGameMode == DCGameMode.Pistol ? pistolRecentStageNum : rifleRecentStageNum;
	}

	public void SetRecentStageNum(DCGameMode gameMode, int stageNum)
	{
		if (gameMode == DCGameMode.Pistol) pistolRecentStageNum = stageNum;
		else rifleRecentStageNum = stageNum;
	}

	public int GetMedalScore(DCGameMode gameMode)
	{
		return gameMode == DCGameMode.Pistol ? pistolMedalScore : rifleMedalScore;
	}

	public void SetMedalScore(DCGameMode gameMode, int score)
	{
		if (gameMode == DCGameMode.Pistol) pistolMedalScore = score;
		else rifleMedalScore = score;
	}

	//-----------------------------------------------------
	// 계정

	/// <summary>
	/// The signed-in Play Games player's id; empty when nobody is signed in.
	/// </summary>
	public string GetUID()
	{
		if (GameServiceManager.Instance == null || !GameServiceManager.Instance.IsAuthenticated()) return string.Empty;
		return Social.localUser.id ?? string.Empty;
	}

	public void SetFlag(string flagName, int value)
	{
		if (flags == null) flags = new Dictionary<string, int>();
		flags[flagName] = value;
	}

	//-----------------------------------------------------
	// 출석

	/// <summary>
	/// True when the device's calendar day differs from the last attendance day.
	/// </summary>
	public bool CheckLastAttendanceDate()
	{
		return DateTime.Now.Date != DateTime.FromOADate(lastAttendanceDate).Date;
	}

	public void UpdateLastAttendanceDate()
	{
		lastAttendanceDate = DateTime.Now.Date.ToOADate();
	}
}
