/*
 * Spawns one copy of a prefab a set number of seconds after this object starts, either from the
 * "Projectiles" pool or by plain instantiation, as the pooled flag selects.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class InstantiateAfterXSeconds : MonoBehaviour
{
	[SerializeField] protected bool isAfterDeathPrefabPooled = false;
	[SerializeField] protected GameObject afterDeathPrefab = null;	
	[SerializeField] public float afterXSeconds;

	void Start()
	{
		StartCoroutine(InstantiateAfterDelay());
	}

	IEnumerator InstantiateAfterDelay()
	{

		// Counts scaled game time; if this object is destroyed or deactivated first, the coroutine
		// stops and nothing spawns.
		yield return new WaitForSeconds(afterXSeconds);

		if (afterDeathPrefab != null)
		{
			if (isAfterDeathPrefabPooled)
			{
				PoolManager.Pools["Projectiles"].Spawn(this.afterDeathPrefab, this.transform.position - Vector3.forward, Quaternion.identity);
			}
            
			else
			{
				Instantiate(afterDeathPrefab, this.transform.position - Vector3.forward, Quaternion.identity);
			}
		}
	}
}
