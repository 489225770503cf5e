using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog: Init fills its texts; a button closes it and calls back with the button's
/// index, 0 for yes and 1 for no.
/// </summary>
public class UIDialogue : UISimpleDialogue {

	public Text titleText;
	public Text descText;
	public Text yesText;
	public Text noText;

	public void Init(string title, string desc, string yes, string no, Action<int> callback) {
		titleText.text = title;
		descText.text = desc;
		yesText.text = yes;
		noText.text = no;
		Init(callback);
	}
}
