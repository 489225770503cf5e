using UnityEngine;

/// <summary>
/// Held by the boot scene. Data objects (BoostStatic, ItemStatic, SeasonStatic ...) and
/// GameServiceManager only register once the game has started through it.
/// </summary>
public class StartFlag : MonoBehaviour
{
	public static bool isStart = false;

	void Awake()
	{
		isStart = true;
	}
}
