using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog with one button: Init fills its texts; the button closes it and calls back with 0.
/// </summary>
public class UIDialogueOneBtn : MonoBehaviour {

	public Text titleText;
	public Text descText;
	public Text okText;

	private Action<int> callback;

	public void Init(string title, string desc, string ok, Action<int> callback) {
		if (titleText != null)
			titleText.text = title;
		if (descText != null)
			descText.text = desc;
		if (okText != null)
			okText.text = ok;
		this.callback = callback;
	}

	/// <summary>
	/// Wired to the button; closed before the callback runs.
	/// </summary>
	public void OnButton(int index) {
		Action<int> act = callback;
		callback = null;
		gameObject.SetActive(false);
		if (act != null)
			act(index);
	}
}
