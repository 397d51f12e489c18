/*
 * On a fixed timer, releases bursts of random prefabs one every spawnDelay seconds, optionally
 * with a random z rotation. An optional lifetime total stops the timer once it is reached.
 */
using UnityEngine;
using System.Collections;

public class SpawnFromList : MonoBehaviour
{
    public bool stopSpawningAtLifetimeMax = false;
    public int lifetimeMaxSpawned;
    private int lifetimeSpawnCount;

    public Transform[] myPrefabs;
    public int flipCoin = 0;
    public bool randomizeZRotation = false;

    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;
    public float spawnFrequencyInSeconds = 5f;
    public int maximumSpawnCount = 5;

    public int mySpawned = 8;
    public int minSpawn = 5;
    public int maxSpawn = 15;
    public float spawnDelay = 0.03f;
    
    void Awake()
    {
        InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
    }

    void Update()
    {
        // The total is checked between frames and only cancels future ticks, so a burst already
        // running finishes. Example: a limit of 10 and a first burst of 12 yields 12.
        if (stopSpawningAtLifetimeMax == true)
        {
            if (lifetimeSpawnCount >= lifetimeMaxSpawned)
            {
                CancelInvoke("CheckSpawnPowerUp");
            }
        }
    }

    void CheckSpawnPowerUp()
    {
        flipCoin = Random.Range(0, myPrefabs.Length);
        StartCoroutine(SpawnMultiples());
    }

    IEnumerator SpawnMultiples()
    {
        // Integer range excludes maxSpawn, so the defaults give 5 to 14 items.
        mySpawned = Random.Range(minSpawn, maxSpawn);

        for (int i = 0; i < mySpawned; i++)
        {
            flipCoin = Random.Range(0, myPrefabs.Length);

            if (randomizeZRotation == true)
            {
                // z angle is a whole number from 0 to 359.
                Instantiate(myPrefabs[flipCoin], transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, 360)));
            }
            else
            {
                Instantiate(myPrefabs[flipCoin], transform.position, transform.rotation);
            }
            yield return new WaitForSeconds(spawnDelay);

            // Counted after the wait and only while the limit is on, so items spawned with it off
            // never count toward it.
            if (stopSpawningAtLifetimeMax == true)
            {
                lifetimeSpawnCount += 1;
            }
        }
    }

}
