/*
 * Serializable pair of an option kind and its numeric value, displayed by ItemOptionUI.
 */
using System;

[Serializable]
public class ItemOption
{
	public enum OptionType
	{
		None,

		TimeScale,
		Accuracy,
		Stability,
		Zoom,
		
		fastBullet,

		TimeScale2,
		Zoom2,

		WindPierce,
	}

	public OptionType optionType;
	public float optionValue;
}
