using System;
using System.Globalization;

/// <summary>
/// The player's settings, kept as the file "settingData".
/// </summary>
[Serializable]
public class SettingData
{
	public static SettingData Instance
	{
		get { return DCFileManager.readFileBodyT<SettingData>("settingData"); }
	}

	/// <summary>
	/// Aim drag sensitivity, 0 to 1; the guns scale their drag by sensitive + 0.5.
	/// </summary>
	public float sensitive = 0.5f;

	public string nationFlagCode = string.Empty;

	/// <summary>
	/// Store review request: 0 not asked yet; other values are the player's answer.
	/// </summary>
	public int IsReview;

	/// <summary>
	/// The device's language code (e.g. "en") when the app starts.
	/// </summary>
	public static string GetLanCodeAtAppStart()
	{
		string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		return (string.IsNullOrEmpty(code) || code == "iv") ? "en" : code;
	}
}
