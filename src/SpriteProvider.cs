using UnityEngine;

/// <summary>
/// Sprites by name from Resources.
/// </summary>
public static class SpriteProvider
{
	/// <summary>
	/// The sprite of that name, or null when the name is empty or no such sprite exists.
	/// </summary>
	public static Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		return Resources.Load<Sprite>(name);
	}
}
