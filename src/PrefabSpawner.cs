/*
 * Periodically spawns one prefab at this position with a random z rotation, up to
 * maximumSpawnCount live copies, and only when nothing on the prefab's layer lies within 0.5
 * units. Enabled spawners sit in a static set so ResetSpawners can restart all their timers.
 * Destroying the spawner destroys its remaining copies.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
	public float delayUntilSpawnerBecomesActiveInSeconds = 5f;
	public float spawnFrequencyInSeconds = 5f;


	public int maximumSpawnCount = 5;

	public Transform prefab;
	

	public static readonly HashSet<PrefabSpawner> Register = new HashSet<PrefabSpawner>();
	
	
	private List<Transform> _activeInstances = new List<Transform>();
        
	public static void ResetSpawners()
	{
		
		foreach (PrefabSpawner prefabSpawner in Register)
		{
			prefabSpawner.CancelInvoke("CheckSpawnPrefabs");
			prefabSpawner.InvokeRepeating("CheckSpawnPrefabs", prefabSpawner.delayUntilSpawnerBecomesActiveInSeconds, prefabSpawner.spawnFrequencyInSeconds);
		}
	}
	
	private void Awake()
	{
		InvokeRepeating("CheckSpawnPrefabs", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
	}

	private void OnEnable()
	{
		Register.Add(this);
	}
	private void OnDisable()
	{
		Register.Remove(this);
	}

	private void OnDestroy()
	{
		foreach (Transform instance in _activeInstances)
		{
			if (instance != null)
			{
				Destroy(instance.gameObject);
			}
		}
		_activeInstances.Clear();
	}

	
	private void CheckSpawnPrefabs()
	{
		// Destroyed copies compare equal to null and are dropped before the cap check.
		_activeInstances.RemoveAll(instance => instance == null);
		
		if (_activeInstances.Count >= maximumSpawnCount)
		{
			return;
		}
		
		if (Physics2D.OverlapCircle(transform.position, 0.5f, 1 << prefab.gameObject.layer) == null)
		{
			// The integer Range excludes 360, giving 0 to 359 degrees about z.
			var instance = Instantiate(prefab,
				                       transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, 360)));
			_activeInstances.Add(instance);
		}
	}	
}
