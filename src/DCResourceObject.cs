using System;
using UnityEngine;

/// <summary>
/// A reference to an asset under Resources by its path, loaded when first needed.
/// </summary>
[Serializable]
public class DCResourceObject
{
	public string path;

	public T Load<T>() where T : UnityEngine.Object
	{
		return Load<T>(null);
	}

	/// <summary>
	/// Loads the asset at path/sub, or at path itself when sub is empty; null when missing.
	/// </summary>
	public T Load<T>(string sub) where T : UnityEngine.Object
	{
		if (string.IsNullOrEmpty(path))
			return null;

		return Resources.Load<T>(string.IsNullOrEmpty(sub) ? path : path + "/" + sub);
	}

	/// <summary>
	/// Calls back with the path and the loaded asset (null when missing). The assets are in
	/// memory, so the callback runs before this returns.
	/// </summary>
	public void LoadAsync(Action<string, UnityEngine.Object> callback)
	{
		UnityEngine.Object asset = Load<UnityEngine.Object>();
		if (callback != null)
			callback(path, asset);
	}
}
