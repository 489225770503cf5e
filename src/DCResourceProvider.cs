using UnityEngine;

/// <summary>
/// Loads the shared assets that code names directly, such as effects, from Resources.
/// </summary>
public static class DCResourceProvider
{
	public static T Load<T>(string name) where T : Object
	{
		return Resources.Load<T>(name);
	}

	/// <summary>
	/// A new instance of the named prefab under parent (at the root when null); null when the
	/// prefab is missing.
	/// </summary>
	public static GameObject InstancePrefab(string name, Transform parent)
	{
		GameObject prefab = Load<GameObject>(name);
		if (prefab == null) {
			Debug.Log("no prefab : " + name);
			return null;
		}
		return Object.Instantiate(prefab, parent);
	}
}
