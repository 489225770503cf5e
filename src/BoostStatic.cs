/*
 * Registers each boost object that wakes while StartFlag.isStart is set, keyed by its GameObject
 * name in a shared static dictionary, then deactivates it as it enables. MakeList later turns that
 * dictionary into a list sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class BoostStatic : MonoBehaviour
{
	public static Dictionary<string, BoostStatic> dict;
	public static List<BoostStatic> list;

	[NonSerialized] public string itemId;

	public Sprite boostIcon;
	public string boostDescString;
	public bool isPercentage;
	public int[] boostValue;
	public DCCost[] boostCost;

	public void Awake ()
	{
		if (!StartFlag.isStart)
			return;

		itemId = gameObject.name;

		if (dict == null)
			dict = new Dictionary<string, BoostStatic>();

		// A duplicate name keeps the first instance registered; later ones are ignored.
		if (!dict.ContainsKey(gameObject.name))
			dict.Add(gameObject.name, this);
	}

	private void OnEnable()
	{
		gameObject.SetActive (false);
	}

	public static void MakeList ()
	{
		// If nothing registered, list is left unchanged.
		if (dict != null)
			list = dict.OrderBy (kp => kp.Key).Select (kp => kp.Value).ToList ();
	}
}
