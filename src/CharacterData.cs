using System;
using System.Collections.Generic;

/// <summary>
/// A player of a match: the signed-in player or an opponent, who may be a bot.
/// </summary>
[Serializable]
public class CharacterData
{
	static readonly string[] botNames = { "KEDI", "JAMES", "SIMSON", "STEVE", "CHALES", "MARCO", "YURI", "HANS" };
	static readonly string[] botFlagCodes = { "us", "kr", "jp", "de", "fr", "gb", "br", "ru" };

	public string name = string.Empty;
	public string id = string.Empty;
	public string avatarURL = string.Empty;
	public string flagCode = string.Empty;
	public List<string> equippedItemList = new List<string>();
	public bool isBot;

	public CharacterData()
	{
	}

	/// <summary>
	/// With randomize the character gets a random name, id and flag, as the random battle's bot
	/// opponent does.
	/// </summary>
	public CharacterData(bool isBot, bool randomize)
	{
		this.isBot = isBot;
		if (randomize)
		{
			name = botNames[UnityEngine.Random.Range(0, botNames.Length)];
			id = "bot" + UnityEngine.Random.Range(0, 100000);
			flagCode = botFlagCodes[UnityEngine.Random.Range(0, botFlagCodes.Length)];
		}
	}
}
