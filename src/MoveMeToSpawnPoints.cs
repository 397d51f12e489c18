using UnityEngine;

public class MoveMeToSpawnPoints : MonoBehaviour {

	[SerializeField] protected Transform[] spawnPoints;
	[SerializeField] protected GameObject spawnIdentifierPrefab;

	// Moves this spawner to a random one of its spawn points and marks the place.
	public void InstantiateSpawnIdentifier() {
		Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
		transform.position = spawnPoint.position;
		Instantiate(spawnIdentifierPrefab, spawnPoint.position, Quaternion.identity);
	}
}
