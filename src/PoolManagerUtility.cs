using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named pools of reusable instances: Spawn takes a despawned instance of the prefab from the
/// pool, or makes a new one, and Despawn puts an instance back.
/// </summary>
public static class PoolManagerUtility
{
	class Pool
	{
		public List<Transform> despawned = new List<Transform>();
		public Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
	}

	static Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

	static Pool GetPool(string poolName)
	{
		Pool pool;
		if (!pools.TryGetValue(poolName, out pool)) {
			pool = new Pool();
			pools[poolName] = pool;
		}
		return pool;
	}

	/// <summary>
	/// The instance is placed before it is activated, so its OnEnable sees the new position.
	/// </summary>
	public static Transform Spawn(string poolName, GameObject prefab, Vector3 position, Quaternion rotation)
	{

		Pool pool = GetPool(poolName);
		for (int i = pool.despawned.Count - 1; i >= 0; i--) {
			Transform inst = pool.despawned[i];
			// Instances destroyed since, for example by a scene load, are dropped.
			if (inst == null) {
				pool.despawned.RemoveAt(i);
				pool.prefabOf.Remove(inst);
				continue;
			}
			GameObject instPrefab;
			if (pool.prefabOf.TryGetValue(inst, out instPrefab) && instPrefab == prefab) {
				pool.despawned.RemoveAt(i);
				inst.position = position;
				inst.rotation = rotation;
				inst.gameObject.SetActive(true);
				return inst;
			}
		}

		GameObject go = Object.Instantiate(prefab, position, rotation);
		pool.prefabOf[go.transform] = prefab;
		return go.transform;
	}

	/// <summary>
	/// Deactivates the instance and keeps it in the pool for a later Spawn of its prefab; with
	/// destroy set it is destroyed instead. An instance the pool did not make is only deactivated.
	/// </summary>
	public static void Despawn(string poolName, Transform instance, bool destroy)
	{
		if (instance == null)
			return;

		Pool pool = GetPool(poolName);
		if (destroy) {
			pool.prefabOf.Remove(instance);
			Object.Destroy(instance.gameObject);
			return;
		}

		instance.gameObject.SetActive(false);
		if (pool.prefabOf.ContainsKey(instance) && !pool.despawned.Contains(instance))
			pool.despawned.Add(instance);
	}
}
