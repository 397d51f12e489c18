/*
 * Spawns copies of one prefab at the spawner's position on a repeating timer. Spawning starts in
 * Awake, or later once a linked Sandbag reports it has been alarmed. StartSpawning rolls the start
 * delay, the interval and the spawning length, then schedules CheckSpawnPrefabs. Before each
 * spawn, that method applies the concurrent cap, the optional lifetime cap, the optional time
 * window and an overlap test. Enabled spawners are kept in a static set so that ResetSpawners can
 * restart all of their schedules at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabSpawnerNew : MonoBehaviour
{
    /// <summary>
    /// Filled in OnEnable and emptied in OnDisable, so ResetSpawners only reaches enabled spawners.
    /// </summary>
    public static readonly HashSet<PrefabSpawnerNew> Register = new HashSet<PrefabSpawnerNew>();

    [Header("-------------------- SPAWN LIMIT", order = 1)]
    public bool stopSpawningAtLifetimeMax = false;
    public int lifetimeMaxSpawned;
    private int lifetimeSpawnCount;
    [Header("-------------------- SPAWN TIME", order = 1)]
    public bool stopSpawningAfterTime = false;
    private float lengthOfSpawningInSeconds;
    public float minLengthOfSpawningInSeconds;
    public float maxLengthOfSpawningInSeconds;
    /// <summary>
    /// Advances only while stopSpawningAfterTime is true, and it starts counting at the first
    /// Update, not when spawning begins.
    /// </summary>
    private float secondsSinceSpawningBegan;
    public bool ifDestroyedThenDestroyPrefabs = false;
    public Transform prefab;
    [Header("-------------------- SPAWN IF ALARMED", order = 1)]
    public bool startSpawningOnlyIfGameobjectIsAlarmed = false;
    public GameObject gameobjectThatGetsAlarmed;
    private bool spawningHasBegun;

    [Header("-------------------- START DELAY", order = 1)]
    public float minDelayUntilSpawnerBecomesActiveInSeconds = 5f;
    public float maxDelayUntilSpawnerBecomesActiveInSeconds = 5f;
    [HideInInspector]
    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;

    [Header("-------------------- SPAWN FREQUENCY", order = 1)]
    public float minSpawnFrequencyInSeconds = 5f;
    public float maxSpawnFrequencyInSeconds = 5f;
    public int maximumSpawnCount = 5;
    [HideInInspector]
    public float spawnFrequencyInSeconds = 5f;

    [Header("-------------------- PREFABS", order = 1)]
    public bool movePrefabsToSpawnPoints = true;

    /// <summary>
    /// Destroyed entries compare equal to null and are pruned before the concurrent cap is checked.
    /// </summary>
    private readonly List<Transform> _activeInstances = new List<Transform>();

    /// <summary>
    /// Reschedules every registered spawner with its current delay and interval, so it picks up the
    /// interval last rolled in CheckSpawnPrefabs; the start delay is waited out again. One still
    /// waiting for its alarm is left to start on the alarm.
    /// </summary>
    public static void ResetSpawners()
    {
        foreach (var prefabSpawner in Register)
        {
            if (prefabSpawner.spawningHasBegun == false)
                continue;
            prefabSpawner.CancelInvoke("CheckSpawnPrefabs");
            prefabSpawner.InvokeRepeating("CheckSpawnPrefabs", prefabSpawner.delayUntilSpawnerBecomesActiveInSeconds, prefabSpawner.spawnFrequencyInSeconds);
        }
    }

    void Awake()
    {
        if (startSpawningOnlyIfGameobjectIsAlarmed == false)
	    {
            StartSpawning();
	    }
    }

    public void StartSpawning()
    {
        delayUntilSpawnerBecomesActiveInSeconds = Random.Range(minDelayUntilSpawnerBecomesActiveInSeconds, maxDelayUntilSpawnerBecomesActiveInSeconds);
        spawnFrequencyInSeconds = Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);
        lengthOfSpawningInSeconds = Random.Range(minLengthOfSpawningInSeconds, maxLengthOfSpawningInSeconds);
        spawningHasBegun = true;
        // The repeat interval is fixed at this call; later rolls of spawnFrequencyInSeconds only
        // take effect through ResetSpawners.
        InvokeRepeating("CheckSpawnPrefabs", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
    }

    void OnEnable()
    {
        Register.Add(this);
    }

    void OnDisable()
    {
        Register.Remove(this);
    }

    void OnDestroy()
    {
        // Instances are destroyed only when ifDestroyedThenDestroyPrefabs is set; the list is
        // cleared either way.
        foreach (var instance in _activeInstances)
        {
            if (instance != null && ifDestroyedThenDestroyPrefabs == true)
                Destroy(instance.gameObject);
        }

        _activeInstances.Clear();
    }

	void Update () 
    {
	    if (stopSpawningAfterTime == true)
	    {
	        secondsSinceSpawningBegan += Time.deltaTime;
	    }

        //-------------------- if spawning has been delayed
        if (spawningHasBegun == false && startSpawningOnlyIfGameobjectIsAlarmed == true && gameobjectThatGetsAlarmed != null)
        {
            // Polled every frame until the Sandbag flag turns true, after which spawningHasBegun
            // stops the polling. The linked object must carry a Sandbag component.
            if (gameobjectThatGetsAlarmed.GetComponent<Sandbag>().thisSandbagHasAlreadyBeenAlarmed == true)
            {
                StartSpawning();
            }
        }
	}

    void CheckSpawnPrefabs()
    {
        // MoveMeToSpawnPoints must be present when movePrefabsToSpawnPoints is on; it is called on
        // every tick, even when no spawn follows.
        var spawnPointInstantiator = GetComponent<MoveMeToSpawnPoints>();

        if (movePrefabsToSpawnPoints)
        {
            spawnPointInstantiator.InstantiateSpawnIdentifier();
        }

        spawnFrequencyInSeconds = Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);

        _activeInstances.RemoveAll(instance => instance == null);

        if (_activeInstances.Count >= maximumSpawnCount)
            return;

        if (stopSpawningAtLifetimeMax == true && lifetimeSpawnCount >= lifetimeMaxSpawned)
        {
            return;
        }

        // Example: a delay of 5 and a length of 10 block spawning once more than 15 counted
        // seconds have passed. The length is rolled once, in StartSpawning.
        if (secondsSinceSpawningBegan > lengthOfSpawningInSeconds + delayUntilSpawnerBecomesActiveInSeconds)
        {
            return;
        }

        // Spawns only when no collider in the mask lies within 0.5 units of the spawner.
        if (Physics2D.OverlapCircle(transform.position, 0.5f, 1 << prefab.gameObject.layer) == null)
        {
            // Integer Random.Range excludes its maximum, so the z angle is a whole number from 0
            // to 359.
            var instance = Instantiate(prefab, transform.position, Quaternion.Euler(0f, 0f, Random.Range(0,360)));
            spawnFrequencyInSeconds = Random.Range(minSpawnFrequencyInSeconds, maxSpawnFrequencyInSeconds);
            _activeInstances.Add(instance);
            lifetimeSpawnCount += 1;
        }
    }
}
