// Stand-in for PathologicalGames' PoolManager: named pools that reuse despawned instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName] { get { return pools[poolName]; } }

		internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }

		internal void Remove(SpawnPool pool)
		{
			if (pools.TryGetValue(pool.poolName, out SpawnPool registered) && registered == (object)pool) pools.Remove(pool.poolName);
		}

		internal void Clear() { pools.Clear(); }
	}

	public class PrefabsDict
	{
		readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

		public Transform this[string prefabName] { get { return prefabs[prefabName]; } }

		internal void Add(Transform prefab) { prefabs[prefab.name] = prefab; }
	}

	/// <summary>
	/// A pool set up by the scene: its name and the prefabs it holds. Spawn reuses a despawned
	/// instance of the prefab or instantiates one; Despawn deactivates an instance and keeps it.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public Transform[] heldPrefabs = new Transform[0];

		readonly PrefabsDict prefabsDict = new PrefabsDict();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, int> lives = new Dictionary<Transform, int>();
		readonly List<Transform> despawned = new List<Transform>();

		public PrefabsDict prefabs { get { return prefabsDict; } }

		void Awake()
		{
			foreach (Transform prefab in heldPrefabs) prefabsDict.Add(prefab);
			PoolManager.Pools.Add(this);
		}

		void OnDestroy() { PoolManager.Pools.Remove(this); }

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			despawned.RemoveAll(t => t == null);
			Transform instance = despawned.Find(t => prefabOf[t] == prefab);
			if (instance != null)
			{
				despawned.Remove(instance);
				instance.position = pos;
				instance.rotation = rot;
			}
			else
			{
				// New instances get no parent here. PoolManager's SpawnPool places spawned
				// instances under its own group transform unless reparenting is turned off.
				instance = Instantiate(prefab, pos, rot);
				prefabOf[instance] = prefab;
				lives[instance] = 0;
			}
			lives[instance]++;
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance, float seconds)
		{
			if (!lives.ContainsKey(instance))
			{
				Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool.");
				return;
			}
			if (seconds <= 0f) DespawnNow(instance, lives[instance]);
			else StartCoroutine(DespawnLater(instance, lives[instance], seconds));
		}

		IEnumerator DespawnLater(Transform instance, int life, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			DespawnNow(instance, life);
		}

		void DespawnNow(Transform instance, int life)
		{
			if (instance == null || lives[instance] != life || despawned.Contains(instance)) return;
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}
	}
}
