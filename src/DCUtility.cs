using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small helpers: sounds by name and Transform extensions.
/// </summary>
public static class DCUtility
{
	static Dictionary<string, float> soundEndTime = new Dictionary<string, float>();

	/// <summary>
	/// Plays the clip of that name from Resources at the world origin. With noOverlap the pop is
	/// skipped while the last pop of the same clip is still playing.
	/// </summary>
	public static void soundPopAtOrigin(string name, bool noOverlap = true)
	{
		AudioClip clip = Resources.Load<AudioClip>(name);
		if (clip == null) {
			Debug.Log("no sound : " + name);
			return;
		}

		float now = Time.realtimeSinceStartup;
		float endTime;
		if (noOverlap && soundEndTime.TryGetValue(name, out endTime) && now < endTime)
			return;

		soundEndTime[name] = now + clip.length;
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
	}

	/// <summary>
	/// Replaces the point's children with an instance of the prefab placed exactly at the point
	/// and returns the instance's transform.
	/// </summary>
	public static Transform FillObject(this Transform point, GameObject prefab)
	{
		for (int i = point.childCount - 1; i >= 0; i--) {
			Transform child = point.GetChild(i);
			// Detached at once so the point holds only the new instance in this frame too.
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}


		Transform inst = Object.Instantiate(prefab, point).transform;
		inst.localPosition = Vector3.zero;
		inst.localRotation = Quaternion.identity;
		inst.localScale = Vector3.one;
		return inst;
	}

	public static void SetLocalPosition(this Transform trans, Vector3 localPosition)
	{
		trans.localPosition = localPosition;
	}
}
