/*
 * Returns this pooled object to the Projectiles pool after a random delay, optionally scaled by
 * saved difficulty; Start schedules it on the first enable, and the next Update after each later
 * enable.
 */
using PathologicalGames;
using UnityEngine;

public class DespawnAfterSomeRandomTimeOut : MonoBehaviour {
	public bool adjustBasedUponDifficulty;
	private int currentDifficulty;
	public float DespawnInSecondsRangeLow = 3.0f;
	public float DespawnInSecondsRangeHigh = 5.0f; 
	
	private bool RunDespawn;
	
	void Start() {
		Despawn();
	}
	
	void Update() {
		if (RunDespawn)
		{
			Despawn();
		}
	}
	
	void Despawn () {
		var DestroyInSeconds = Random.Range (DespawnInSecondsRangeLow, DespawnInSecondsRangeHigh);
		
		if (adjustBasedUponDifficulty)
		{
			currentDifficulty = PlayerPrefs.GetInt("difficulty");

			// From a 4 s roll: difficulty 4 gives about 2.67 s, 3 about 3.48 s, 1 gives 8 s, any
			// other about 5.33 s.
			if (currentDifficulty == 4){
				DestroyInSeconds = DestroyInSeconds / 1.5f;
			}else if (currentDifficulty == 3){
				DestroyInSeconds = DestroyInSeconds / 1.15f;
			}else if (currentDifficulty == 1){
				DestroyInSeconds = DestroyInSeconds / (0.5f);
			}else{
				DestroyInSeconds = DestroyInSeconds / (0.75f);
			}
		}		
		
		PoolManager.Pools["Projectiles"].Despawn(transform, DestroyInSeconds);
		RunDespawn = false;
	}
	
	void OnEnable () {
		RunDespawn = true;
	}
	
	void OnDisable () {
		RunDespawn = false;
	}
}
