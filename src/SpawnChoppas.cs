/*
 * Follows the current player each frame and, on a fixed timer, may spawn one prefab at a random
 * height above the spawner. The prefab appears at a fixed world x on the left or the right edge
 * and is given a random uniform scale.
 */
using UnityEngine;

public class SpawnChoppas : MonoBehaviour {

    public int minSpawnY;
    public GameObject prefabChoppa;

    public float delayUntilSpawnerBecomesActiveInSeconds = 5f;
    public float spawnFrequencyInSeconds = 5f;
    public float chanceOfChoppaSpawning = 0.5f;
    public int maxSpawnY = 200;
    public int spawnLeftSide = -80;
    public int spawnRightSide = 80;
    public float minScale = 0.8f;
    public float maxScale = 1.2f;
       
    void Awake()
    {
        InvokeRepeating("CheckSpawnChoppa", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
    }

    void CheckSpawnChoppa()
    {
        // The float roll covers 0 to 1, so a chance of 0.5 spawns on about half the ticks and a
        // chance of 1 always spawns.
        float flipCoin = Random.Range(0.0f, 1.0f);
        int flipLeftOrRight = Random.Range(0, 2);
        // Integer range excludes maxSpawnY, so the defaults add 0 to 199 to the spawner's y.
        float spawnY = transform.position.y + (Random.Range(minSpawnY, maxSpawnY));

        if (chanceOfChoppaSpawning >= flipCoin)
        {
            var myNewChoppa = Instantiate(prefabChoppa, transform.position, transform.rotation);

            if (flipLeftOrRight == 0)
            {
                // The left side uses the fixed world x and a 180 degree z turn; the right side
                // keeps the prefab's own rotation.
                myNewChoppa.transform.position = new Vector3(spawnLeftSide, spawnY, 0.0f);
                myNewChoppa.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
            }
            else
            {
                myNewChoppa.transform.position = new Vector3(spawnRightSide, spawnY, 0.0f);
            }

            // Float range includes both ends, and the one value is used on all three axes.
            var randomChoppaSize = Random.Range(minScale, maxScale);
            myNewChoppa.transform.localScale = new Vector3(randomChoppaSize, randomChoppaSize, randomChoppaSize);
        }
    }

    void Update()
    {
        if (Player.Current != null)
        {
            transform.position = Player.Current.transform.position;
        }
    }
}
