using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After a random delay, flash a warning colour, then spawn the shrapnel prefabs and
/// optionally destroy this object.
/// </summary>
public class ShrapnelExplodeAfterSomeTime : MonoBehaviour
{
		/// <summary>
		/// Variable containing reference to prefab to be spawned.
		/// </summary>
		public Transform myPrefabs1;
	public Transform myPrefabs2;
	public int flipCoin;

		/// <summary>
		/// Number of seconds before the first spawn.
		/// </summary>
		public float delayUntilSpawnerBecomesActive = 3.0f;
	public float minDelayUntilSpawnerBecomesActive = 2.0f;
	public float maxDelayUntilSpawnerBecomesActive = 4.0f;

		/// <summary>
		/// How quickly does a power up spawn (in seconds)? This value is adjustable.
		/// </summary>
		public float spawnFrequency = 2.0f;
	public float minSpawnFrequency = 1.0f;
	public float maxSpawnFrequency = 3.0f;

	public int maximumSpawnCount = 5;

		/// <summary>
		/// Variable containing reference to list of active instances.
		/// </summary>
		private List<Transform> _activeInstances = new List<Transform>();

	public float warnBlink = 1.75f;

	private SpriteRenderer _spriteRenderer;

	[SerializeField]
	protected bool killGameObject = true;



		#region Explode After Some Time Stuff

	public Color colorStart = new Color(1, 1, 1, 1);
	public Color colorEnd = new Color(1, 1, 1, 1) ;
	public float duration = 0.1f;
	
	public float startBlinking = 0.5f;
	public float blinkThisLong = 1.5f;

		#endregion

	/// <summary>
	/// Restart the spawn timer of every registered spawner.
	/// </summary>
	public static void ResetSpawners()
	{
		// Only the spawn is restarted. The WarningColor schedule keeps its original timing.
		foreach (ShrapnelExplodeAfterSomeTime spawner in ShrapnelExplodeAfterSomeTime.Register)
		{
			spawner.CancelInvoke("CheckSpawnPowerUp");
			spawner.InvokeRepeating("CheckSpawnPowerUp", spawner.delayUntilSpawnerBecomesActive, spawner.spawnFrequency);
		}
	}

		private void Awake()
		{
		_spriteRenderer = GetComponent<SpriteRenderer> ();

		// Awake overwrites the inspector values with random ones, and ResetSpawners reuses these
		// rolled values.
		spawnFrequency = Random.Range (minSpawnFrequency, maxSpawnFrequency);

		delayUntilSpawnerBecomesActive = Random.Range (minDelayUntilSpawnerBecomesActive, maxDelayUntilSpawnerBecomesActive);

		// The warning starts warnBlink seconds before each spawn. Example: delay 3 and warnBlink
		// 1.75 gives the warning at 1.25 s and the spawn at 3 s. Both repeat every spawnFrequency
		// seconds.
		InvokeRepeating("WarningColor", (delayUntilSpawnerBecomesActive - warnBlink), spawnFrequency);
		InvokeRepeating("CheckSpawnPowerUp", delayUntilSpawnerBecomesActive, spawnFrequency);


		}

		/// <summary>
		/// The register is a list of spawners that are currently enabled.
		/// </summary>
		public static readonly HashSet<ShrapnelExplodeAfterSomeTime> Register = new HashSet<ShrapnelExplodeAfterSomeTime>();

		#region Unity Events

		/// <summary>
		/// Add this spawner to the register.
		/// </summary>
		private void OnEnable()
		{
			// The register holds only enabled spawners, so ResetSpawners skips disabled ones.
			Register.Add(this);
		}

		/// <summary>
		/// Remove this spawner from the register.
		/// </summary>
		private void OnDisable()
		{
			Register.Remove(this);
		}

		/// <summary>
		/// Destroy any active instances.
		/// </summary>
		private void OnDestroy()
		{
			// Iterate through list of active instances
			foreach (Transform instance in _activeInstances)
			{
				if (instance != null)
				{
					Destroy(instance.gameObject);
				}
			}
			// Clear list
			_activeInstances.Clear();
		}

	void WarningColor(){
		colorStart = new Color(1, 0, 0, 1);
		//transforming to new color
		colorEnd = new Color(1, 1, 1, 1);
	}
	void Update ()
	{

			// PingPong over duration 0.1 swings the colour from colorStart to colorEnd and back
			// every 0.2 s. Until WarningColor runs, both colours are white, so nothing visibly
			// changes.
			float lerpTime = Mathf.PingPong(Time.time, duration) / duration;
			_spriteRenderer.color = Color.Lerp(colorStart, colorEnd, lerpTime);
		
			foreach (var rend in GetComponentsInChildren<SpriteRenderer>()) {
				rend.color = Color.Lerp(colorStart, colorEnd, lerpTime);
			_spriteRenderer.color = Color.Lerp(colorStart, colorEnd, lerpTime);
		}

	}

		#endregion

		#region Main Methods

		/// <summary>
		/// Check whether to spawn a power up.
		/// </summary>
		private void CheckSpawnPowerUp()
		{
		// Unity objects that have been destroyed compare equal to null. Pruning them first keeps
		// them from counting toward maximumSpawnCount.
		_activeInstances.RemoveAll((instance) => instance == null);

		if (_activeInstances.Count >= maximumSpawnCount)
		{
			return;
		}
		if (myPrefabs1 != null ) {
			Transform shrapnel = Instantiate(myPrefabs1, this.transform.position, Quaternion.Euler(0, 0, Random.Range(0,0)));
			_activeInstances.Add(shrapnel);
		} 
		if (myPrefabs2 != null ) {
			Transform shrapnel = Instantiate(myPrefabs2, this.transform.position, Quaternion.Euler(0, 0, Random.Range(0,0)));
			_activeInstances.Add(shrapnel);
		}
			if (killGameObject)
			{
				// The shrapnel just spawned outlives this object.
				_activeInstances.Clear();
				Destroy(gameObject);
			}



		}

		#endregion
}
