/*
 * Keeps a randomly sized population of prefab instances at the spawner, adding at most one per
 * timer tick. Enabled spawners are kept in a static set so ResetSpawners can restart all of their
 * timers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnMinMax : MonoBehaviour
{
    public static readonly HashSet<SpawnMinMax> Register = new HashSet<SpawnMinMax>();

    /// <summary>
    /// Cancels and reschedules every enabled spawner; the start delay is waited out again.
    /// </summary>
    public static void ResetSpawners()
    {
        foreach (var prefabSpawner in Register)
        {
            prefabSpawner.CancelInvoke("CheckSpawnPowerUp");
            prefabSpawner.InvokeRepeating("CheckSpawnPowerUp", prefabSpawner.delayUntilSpawnerBecomesActiveInSeconds, prefabSpawner.spawnFrequencyInSeconds);
        }
    }

    public Transform[] myPrefabs;
    public int flipCoin = 0;

    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;
    public float spawnFrequencyInSeconds = 5f;

    public int spawnCount = 5;
    public int minSpawnCount = 5;
    public int maxSpawnCount = 5;

    private readonly List<Transform> _activeInstances = new List<Transform>();

    void Awake()
    {
        InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
    }

    void OnEnable()
    {
        Register.Add(this);
    }

    void OnDisable()
    {
        Register.Remove(this);
    }

    void CheckSpawnPowerUp()
    {
        // The cap is rerolled on every tick. Integer range excludes the maximum, so min 3 and max
        // 6 give 3 to 5.
        spawnCount = Random.Range(minSpawnCount, maxSpawnCount);

        // Destroyed instances compare equal to null and are dropped before counting.
        _activeInstances.RemoveAll(instance => instance == null);

        if (_activeInstances.Count >= spawnCount)
            return;

        flipCoin = Random.Range(0, myPrefabs.Length);

        // Spawns only when no collider in the mask lies within 0.5 units of the spawner.
        if (Physics2D.OverlapCircle(transform.position, 0.5f, 1 << myPrefabs[flipCoin].gameObject.layer) == null)
        {
            var instance = Instantiate(myPrefabs[flipCoin], transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, 0)));
            _activeInstances.Add(instance);
        }
    }
}
