using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog: Init fills its texts; a button closes it and calls back with the button's
/// index, 0 for yes and 1 for no.
/// </summary>
public class UIDialogue : MonoBehaviour {

	public Text titleText;
	public Text descText;
	public Text yesText;
	public Text noText;

	private Action<int> callback;

	public void Init(string title, string desc, string yes, string no, Action<int> callback) {
		if (titleText != null)
			titleText.text = title;
		if (descText != null)
			descText.text = desc;
		if (yesText != null)
			yesText.text = yes;
		if (noText != null)
			noText.text = no;
		this.callback = callback;
	}

	/// <summary>
	/// Wired to the buttons; closed before the callback runs, so the callback may open it again.
	/// </summary>
	public void OnButton(int index) {
		Action<int> act = callback;
		callback = null;
		gameObject.SetActive(false);
		if (act != null)
			act(index);
	}
}
