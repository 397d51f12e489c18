/*
 * Like a fixed-edge spawner, but the left and right offsets are added to the spawner's x. Since
 * the spawner tracks the player, spawns stay beside the player wherever it has moved.
 */
using UnityEngine;

public class SpawnChoppasAllRelativeToPlayer : MonoBehaviour {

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
        float flipCoin = Random.Range(0.0f, 1.0f);
        int flipLeftOrRight = Random.Range(0, 2);
        // Integer range excludes maxSpawnY, so the defaults add 0 to 199 to the current y.
        float spawnY = transform.position.y + (Random.Range(minSpawnY, maxSpawnY));

        if (chanceOfChoppaSpawning >= flipCoin)
        {
            var myNewChoppa = Instantiate(prefabChoppa, transform.position, transform.rotation);

            if (flipLeftOrRight == 0)
            {
                // Example: with the player at x 30 and spawnLeftSide at -80, the prefab appears at
                // x -50, turned 180 degrees about z.
                myNewChoppa.transform.position = new Vector3(transform.position.x + spawnLeftSide, spawnY, 0.0f);
                myNewChoppa.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
            }
            else
            {
                myNewChoppa.transform.position = new Vector3(transform.position.x + spawnRightSide, spawnY, 0.0f);
            }

            // Float range includes both ends; the same factor is applied to every axis.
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
