using UnityEngine;

/// <summary>
/// Destroys the gameobject if it hasn't had the ground underneath
/// itself for some significant period of time. Intended to deal with
/// AI agents that get stuck in space. I'm still frankly confused why
/// they get stuck in space in the first place.
/// </summary>
public class DestroyIfNotGrounded : MonoBehaviour
{
	/// <summary>
	/// The last time the ground was checked.
	/// </summary>
	private float _lastTimeChecked;
	
	[SerializeField] private float _waitForSeconds = 0.5f;

	private void Start()
	{
		// A random start offset in [0, wait) spreads the checks of many agents across frames.
		_lastTimeChecked = Time.time - Random.Range(0,_waitForSeconds); 
	}

	private void Update()
	{
		if(Time.time-_lastTimeChecked>=_waitForSeconds)
		{
			_lastTimeChecked = Time.time;
			// An impassable point counts as not grounded.
			if(!Pathfinder.IsPointPassable(transform.position))
			{
				Destroy(gameObject);
			}
		}
	}
}
