using System;
using UnityEngine;

/// <summary>
/// Dialog whose texts are set in the scene, such as the exit dialog: a button closes it and
/// calls back with the button's index, 0 for the first (OK) and 1 for the second (cancel).
/// </summary>
public class UISimpleDialogue : MonoBehaviour {

	private Action<int> callback;

	public void Init(Action<int> callback) {
		this.callback = callback;
	}

	/// <summary>
	/// Wired to the buttons; closed before the callback runs.
	/// </summary>
	public void OnButton(int index) {
		Action<int> act = callback;
		callback = null;
		gameObject.SetActive(false);
		if (act != null)
			act(index);
	}
}
