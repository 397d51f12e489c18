/*
 * Spawns random picks from a prefab list on a repeating timer whose start delay, period and active
 * window are drawn at random between configured bounds. Spawning starts in Awake, or, when set to
 * wait for an alarm, once Update sees the linked Sandbag alarmed; either way StartSpawning rolls
 * the timings and arms CheckSpawnPrefabs. Each tick first calls MoveMeToSpawnPoints when enabled.
 * It then stops at the live-instance cap, the lifetime cap or the end of the time window, and
 * otherwise spawns from the pool or by instantiation.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

class PrefabSpawnerMultiplePrefabs : MonoBehaviour
{

	//-------------------------SPAWN LIFETIME MAX ------------------------------------
	[SerializeField] private bool stopSpawningAtLifetimeMax = false;
	/// <summary>
	/// With stopSpawningAtLifetimeMax on, the default 0 lets no spawn through.
	/// </summary>
	[SerializeField] private int lifetimeMaxSpawned = 0;
	/// <summary>
	/// Counts every successful spawn, pooled or not; it is never decremented or reset.
	/// </summary>
	private int lifetimeSpawnCount;
	
	
	//-------------------------SPAWN TIME ------------------------------------
	
	[Header("-------------------- SPAWN TIME", order = 1)]
	[SerializeField] private bool stopSpawningAfterTime = false;
	private float lengthOfSpawningInSeconds;
	[SerializeField] private float minLengthOfSpawningInSeconds = 0;
	[SerializeField] private float maxLengthOfSpawningInSeconds = 0;
	
	/// <summary>
	/// Grows in Update only when stopSpawningAfterTime is set, counting from the first frame, even
	/// before an alarmed spawner begins.
	/// </summary>
	private float secondsSinceSpawningBegan;
	
	//-------------------------PREFABS ------------------------------------
	[SerializeField] private bool ifDestroyedThenDestroyPrefabs = false;
	[SerializeField] bool isSpawnedPrefabPooled = false;
	[SerializeField] Transform[] prefabsToSpawn = null;
	
	//-------------------------SPAWN IF ALARMED ------------------------------------
	
	[Header("-------------------- SPAWN IF ALARMED", order = 1)]
	[SerializeField] private bool startSpawningOnlyIfGameobjectIsAlarmed;
	[SerializeField] private GameObject gameobjectThatGetsAlarmed;
	
	/// <summary>
	/// Set once by StartSpawning; it ends the alarm polling and lets ResetSpawners include this
	/// spawner.
	/// </summary>
	private bool spawningHasBegun;
	
	//-------------------------START DELAY ------------------------------------
	
	[Header("-------------------- START DELAY", order = 1)]
	[SerializeField] private float minDelayUntilSpawnerBecomesActiveInSeconds = 5f;
	[SerializeField] private float maxDelayUntilSpawnerBecomesActiveInSeconds = 5f;
	/// <summary>
	/// The default is replaced by a roll in StartSpawning; float Range includes both bounds, so
	/// equal min and max give a fixed delay.
	/// </summary>
	private float delayUntilSpawnerBecomesActiveInSeconds = 5f;

	//-------------------------SPAWN FREQUENCY ------------------------------------
	[Header("-------------------- SPAWN FREQUENCY", order = 1)]
	[SerializeField] private float minSpawnFrequencyInSeconds = 5f;
	[SerializeField] private float maxSpawnFrequencyInSeconds = 5f;
	private float spawnFrequencyInSeconds = 5f;
	
	//-------------------------SPAWN LIMIT ------------------------------------
	
	[Header("-------------------- SPAWN LIMIT", order = 1)]
	[SerializeField] private int maximumSpawnCount = 5;

	//-------------------------PREFABS ------------------------------------
	[Header("-------------------- PREFABS", order = 1)]
	[SerializeField] private bool movePrefabsToSpawnPoints = true;
	[SerializeField] private bool spawnWithRandomRotation = true;
	
	private static readonly HashSet<PrefabSpawnerMultiplePrefabs> Register = new HashSet<PrefabSpawnerMultiplePrefabs>();

	private List<Transform> _activeInstances = new List<Transform>();

	
	
	private static void ResetSpawners()
	{
		foreach (PrefabSpawnerMultiplePrefabs prefabSpawnerMultiplePrefabs in Register)
		{
			// A spawner still waiting for its alarm has no schedule to restart.
			if (prefabSpawnerMultiplePrefabs.spawningHasBegun == false)
			{
				continue;
			}
			prefabSpawnerMultiplePrefabs.CancelInvoke("CheckSpawnPrefabs");
			prefabSpawnerMultiplePrefabs.InvokeRepeating("CheckSpawnPrefabs", prefabSpawnerMultiplePrefabs.delayUntilSpawnerBecomesActiveInSeconds, prefabSpawnerMultiplePrefabs.spawnFrequencyInSeconds);
		}
	}

	private void Awake()
	{
		if(startSpawningOnlyIfGameobjectIsAlarmed == false)
		{
			StartSpawning();
		}
	}

	private void StartSpawning()
	{
		delayUntilSpawnerBecomesActiveInSeconds = Random.Range(minDelayUntilSpawnerBecomesActiveInSeconds, maxDelayUntilSpawnerBecomesActiveInSeconds);
		spawnFrequencyInSeconds = Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);
		lengthOfSpawningInSeconds = Random.Range(minLengthOfSpawningInSeconds, maxLengthOfSpawningInSeconds);
		
		spawningHasBegun = true;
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
			// Leftover copies are destroyed only when ifDestroyedThenDestroyPrefabs is set;
			// otherwise they stay in the scene.
			if (instance != null && ifDestroyedThenDestroyPrefabs)
			{
				Destroy(instance.gameObject);
			}
		}
		_activeInstances.Clear();
	}
	
	private void Update()
	{
		if (stopSpawningAfterTime) { secondsSinceSpawningBegan += Time.deltaTime;}	

		// Polls every frame until the alarm fires; the linked object must carry a Sandbag
		// component.
		if (spawningHasBegun == false && startSpawningOnlyIfGameobjectIsAlarmed && gameobjectThatGetsAlarmed != null)
		{
			if (gameobjectThatGetsAlarmed.GetComponent<Sandbag>().thisSandbagHasAlreadyBeenAlarmed == true)
			{
				StartSpawning();
			}
		}
	}

	private void CheckSpawnPrefabs()
	{
		//MOVE SPAWNPOINTS IF "move X points near end" IS CHECKED ************************************************************************************
		if (movePrefabsToSpawnPoints)
		{
			// Runs on every tick before any cap is checked and needs a MoveMeToSpawnPoints
			// component on this object.
			MoveMeToSpawnPoints moveMeToSpawnPointsComp;
			moveMeToSpawnPointsComp = GetComponent<MoveMeToSpawnPoints>();
			moveMeToSpawnPointsComp.InstantiateSpawnIdentifier();
		}
		

			// InvokeRepeating keeps the period it was armed with, so a re-rolled value is used
			// only when ResetSpawners re-arms the timer.
			spawnFrequencyInSeconds = Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);
	
			// Null covers destroyed copies; activeSelf reads only the object's own flag, not its
			// parents'.
			_activeInstances.RemoveAll(instance => instance == null || !instance.gameObject.activeSelf);

			// Cap on live instances. Pooled ones count until they are despawned.
			if (_activeInstances.Count >= maximumSpawnCount)
			{
				return;
			}
		
			if (stopSpawningAtLifetimeMax && lifetimeSpawnCount >= lifetimeMaxSpawned)
			{
				return;
			}		
			
			// The window counts from the first frame: with delay 5 and length 20, ticks after 25 s
			// stop spawning. With stopSpawningAfterTime off the counter stays 0, so this never
			// triggers for non-negative bounds.
			if (secondsSinceSpawningBegan > (lengthOfSpawningInSeconds + delayUntilSpawnerBecomesActiveInSeconds))
			{
				return;
			}
			
			// The exclusive upper bound always yields a valid index; prefabsToSpawn must hold at
			// least one entry.
			int randomSpawnPrefabIndex = Random.Range(0, prefabsToSpawn.Length);
				
			// Random.Range(0, 0) returns 0, so with random rotation off copies spawn unrotated;
			// 360 gives 0 to 359 degrees about z.
			int upperLimitOfRandomRotation = 0;
			if (spawnWithRandomRotation)
			{
				upperLimitOfRandomRotation = 360;
			}

			//***************CREATE THE PREFAB *************
				
			if (isSpawnedPrefabPooled)
			{
				// The named pool must already exist in PoolManager; the returned Transform is
				// tracked like an instantiated copy.
				var pooledPrefab = PoolManager.Pools["JPSOn"].Spawn(
					prefabsToSpawn[randomSpawnPrefabIndex],
					transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, upperLimitOfRandomRotation)));
		
				_activeInstances.Add(pooledPrefab);
			}
			else
			{
				var nonPooledPrefab = Instantiate(prefabsToSpawn[randomSpawnPrefabIndex],
					transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, upperLimitOfRandomRotation)));
				_activeInstances.Add(nonPooledPrefab);
			}

			spawnFrequencyInSeconds = Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);
			
			// Counted only after a spawn; with lifetimeMaxSpawned 3, the fourth attempt returns at
			// the lifetime check.
			lifetimeSpawnCount++;

	
	}	
}
