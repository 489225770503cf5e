using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message shown over the scene for showTime seconds of real time; a new message replaces
/// the one showing.
/// </summary>
public class ToasterMessage : MonoBehaviour {

	public static ToasterMessage Instance;

	public GameObject toast;
	public Text messageText;
	public Image iconImage;
	public float showTime = 2f;

	private float hideTime;

	void Awake() {
		Instance = this;
		if (toast != null)
			toast.SetActive(false);
	}

	/// <summary>
	/// Shows the message with the sprite named iconName, or with no icon when the name is empty.
	/// </summary>
	public void SetSimpleMessage(string message, string iconName) {
		Sprite icon = string.IsNullOrEmpty(iconName) ? null : SpriteProvider.GetSprite(iconName);
		Show(icon, message);
	}

	/// <summary>
	/// Shows the message with the sprite and pops the named sound.
	/// </summary>
	public void SetImageMessage(Sprite sprite, string message, string soundName) {
		Show(sprite, message);
		if (!string.IsNullOrEmpty(soundName))
			DCUtility.soundPopAtOrigin(soundName);
	}

	void Show(Sprite sprite, string message) {
		Debug.Log("toast : " + message);

		if (messageText != null)
			messageText.text = message;
		if (iconImage != null) {
			iconImage.sprite = sprite;
			iconImage.gameObject.SetActive(sprite != null);
		}
		if (toast != null)
			toast.SetActive(true);
		hideTime = Time.realtimeSinceStartup + showTime;
	}

	void Update() {
		// Real time, so a toast still goes away while the game is paused.
		if (toast != null && toast.activeSelf && Time.realtimeSinceStartup > hideTime)
			toast.SetActive(false);
	}
}
