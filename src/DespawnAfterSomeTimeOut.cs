/*
 * Returns this pooled object to the Projectiles pool a fixed delay after each enable; Start covers
 * the first enable and Update the later ones.
 */
using PathologicalGames;
using UnityEngine;

public class DespawnAfterSomeTimeOut : MonoBehaviour {
	public float DespawnInSeconds;
	private bool RunDespawn;
	
	void Start () {
		Despawn();
	}
	
	void Update () {
		if (RunDespawn)
		{
			Despawn();
		}
	}
	
	void Despawn () {
		PoolManager.Pools["Projectiles"].Despawn(transform, DespawnInSeconds);	
		RunDespawn = false;
	}
	
	void OnEnable () {
		RunDespawn = true;
	}
	
	void OnDisable () {
		RunDespawn = false;
	}
}
