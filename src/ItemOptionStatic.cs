using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How an item option is shown: its icon and the Localization key of its description.
/// Registered by its option type once the game has started.
/// </summary>
public class ItemOptionStatic : MonoBehaviour
{
	public static Dictionary<ItemOption.OptionType, ItemOptionStatic> dict;

	public ItemOption.OptionType optionType;
	public Sprite showcaseSprite;
	public string descString;

	public void Awake ()
	{
		if (!StartFlag.isStart)
			return;

		if (dict == null)
			dict = new Dictionary<ItemOption.OptionType, ItemOptionStatic>();

		// The first object of an option type wins; later duplicates are ignored.
		if (!dict.ContainsKey(optionType))
			dict.Add(optionType, this);
	}

	private void OnEnable()
	{
		gameObject.SetActive (false);
	}
}
