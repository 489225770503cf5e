/*
 * Each item object, once the game has started, stores its object name as itemId and registers
 * itself in the shared dictionary when it wakes, then hides itself whenever enabled; MakeList
 * afterwards builds the item list from that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An equipment item, registered by its object name (the item id) once the game has started.
/// </summary>
public class ItemStatic : MonoBehaviour
{
	public static Dictionary<string, ItemStatic> dict;
	public static List<ItemStatic> list;

	[NonSerialized] public string itemId;

	public DCItemType itemType;
	public List<ItemOption> options;
	public DCResourceObject playablePrefabRsc;
	public DCResourceObject playablePrefab2Rsc;
	public DCResourceObject playableMatRsc;

	public void Awake ()
	{
		if (!StartFlag.isStart)
			return;

		itemId = gameObject.name;

		if (dict == null)
			dict = new Dictionary<string, ItemStatic>();

		// The first object of a name wins; later duplicates are ignored.
		if (!dict.ContainsKey(gameObject.name))
			dict.Add(gameObject.name, this);
	}

	private void OnEnable()
	{
		gameObject.SetActive (false);
	}

	public static void MakeList ()
	{
		// Sorted by item id; list stays unset while no item has registered.
		if (dict != null)
			list = dict.OrderBy (kp => kp.Key).Select (kp => kp.Value).ToList ();
	}
}
