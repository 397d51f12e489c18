/*
 * Periodically spawns a randomly chosen power-up at this position, keeping at most
 * maximumSpawnCount of its own copies alive and skipping a tick when the spot is occupied on the
 * chosen prefab's layer. A static set of enabled spawners lets ResetSpawners restart every
 * schedule at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour
{
	public float delayUntilSpawnerBecomesActiveInSeconds = 5f;
	public float spawnFrequencyInSeconds = 5f;


	public int maximumSpawnCount = 5;

	public Transform[] myPrefabs;
	public int flipCoin;
	

	public static readonly HashSet<PowerUpSpawner> Register = new HashSet<PowerUpSpawner>();
	
	
	private List<Transform> _activeInstances = new List<Transform>();
        
	/// <summary>
	/// Cancels and re-arms each enabled spawner, so the first check again waits the full startup
	/// delay.
	/// </summary>
	public static void ResetSpawners()
	{
		foreach (PowerUpSpawner powerUpSpawner in Register)
		{
			powerUpSpawner.CancelInvoke("CheckSpawnPowerUp");
			powerUpSpawner.InvokeRepeating("CheckSpawnPowerUp", powerUpSpawner.delayUntilSpawnerBecomesActiveInSeconds, powerUpSpawner.spawnFrequencyInSeconds);
		}
	}
	
	private void Awake()
	{
		// The method is named by string, so renaming CheckSpawnPowerUp stops it from being
		// invoked.
		InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActiveInSeconds, spawnFrequencyInSeconds);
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
			if (instance != null)
			{
				Destroy(instance.gameObject);
			}
		}
		_activeInstances.Clear();
	}

	
	private void CheckSpawnPowerUp()
	{
		// Destroyed copies compare equal to null, so they stop counting toward the cap.
		_activeInstances.RemoveAll(instance => instance == null);
		
		if (_activeInstances.Count >= maximumSpawnCount)
		{
			return;
		}
		
		// The exclusive upper bound always yields a valid index; myPrefabs must not be empty.
		flipCoin = Random.Range(0, myPrefabs.Length);
		Debug.Log("flipcoin = " + flipCoin);
		
		// Looks within radius 0.5 on the chosen prefab's layer only; objects on other layers don't
		// block the spawn.
		if (Physics2D.OverlapCircle(transform.position, 0.5f, 1 << myPrefabs[flipCoin].gameObject.layer) == null)
		{
			var instance = Instantiate(myPrefabs[flipCoin],
				                       transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, 0)));
			_activeInstances.Add(instance);
			Debug.Log("new prefab = " + myPrefabs[flipCoin]);		
		}
	}	
}
