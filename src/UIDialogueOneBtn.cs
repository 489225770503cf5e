using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog with one button: Init fills its texts; the button closes it and calls back with 0.
/// </summary>
public class UIDialogueOneBtn : UISimpleDialogue {

	public Text titleText;
	public Text descText;
	public Text okText;

	public void Init(string title, string desc, string ok, Action<int> callback) {
		titleText.text = title;
		descText.text = desc;
		okText.text = ok;
		Init(callback);
	}
}
