using UnityEngine;

/// <summary>
/// Development log of the game's own code.
/// </summary>
public static class DCLog
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
