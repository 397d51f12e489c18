using UnityEngine;

/// <summary>
/// Spawns a death prefab where the gameobject stands if it hasn't had
/// the ground underneath itself when checked at random intervals.
/// Intended to deal with AI agents that get stuck in space.
/// </summary>
public class DestroyByExplosionIfNotGrounded : MonoBehaviour
{
	/// <summary>
	/// The last time the ground was checked.
	/// </summary>
	private float _lastTimeChecked;

	[SerializeField]
	protected GameObject deathPrefab;

	private float newRandomness = 6.66f;

	[SerializeField] private float _waitForSeconds = 2.5f;
	[SerializeField] private float moreRandomness = 3.5f;
	[SerializeField]
	protected float timeTillDestroyDeathPrefab = 3;
	private void Start()
	{
		// Staggers the first check within the first interval.
		_lastTimeChecked = Time.time - Random.Range(0, _waitForSeconds);
	}

	private void Update()
	{
		if (Time.time - _lastTimeChecked >= _waitForSeconds)
		{
			newRandomness = Random.Range (0f, moreRandomness);
			// The next check comes after the interval plus up to moreRandomness seconds, e.g. 2.5
			// s plus 0 to 3.5 s.
			_lastTimeChecked = Time.time + newRandomness;
			// Spawns only where the point is impassable and user flag 10 is clear.
			if (!Pathfinder.IsPointPassable (transform.position) && !Pathfinder.GetUserFlag (transform.position, 10)) {
				// Placed one unit toward -z, the side the camera sits on.
				GameObject deathPrefabObject = Instantiate (deathPrefab, transform.position - Vector3.forward, Quaternion.identity);
				// Only the spawned effect is removed after the delay.
				Destroy(deathPrefabObject, timeTillDestroyDeathPrefab);
			}
		}
	}
}
