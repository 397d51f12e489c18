/*
 * On a fixed repeating timer, releases a burst of random prefabs at the spawner's pose, one every
 * spawnDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class SpawnCash : MonoBehaviour {

    public Transform[] myPrefabs;
    public int flipCoin = 0;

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

    void CheckSpawnPowerUp()
    {
        // The value picked here is only logged; each spawned item rolls its own index.
        flipCoin = Random.Range(0, myPrefabs.Length);
        Debug.Log("flipcoin = " + flipCoin);
        StartCoroutine(SpawnMultiples());
    }

    IEnumerator SpawnMultiples()
    {
        // Integer range excludes the maximum, so the defaults give 5 to 14 items. At 0.03 seconds
        // apart, a burst of 14 lasts 0.42 seconds.
        mySpawned = Random.Range(minSpawn, maxSpawn);

        for (int i = 0; i < mySpawned; i++)
        {
            flipCoin = Random.Range(0, myPrefabs.Length);
            Instantiate(myPrefabs[flipCoin], transform.position, transform.rotation);
            yield return new WaitForSeconds(spawnDelay);
        }
    }

}
