/*
 * Makes this object's collider a trigger and creates a prefab copy one unit lower on z each time
 * anything enters it.
 */
using UnityEngine;

public class InstantiateOnCollide : MonoBehaviour
{
	public GameObject myPrefab;

	private void Awake()
	{
		GetComponent<Collider>().isTrigger = true;
	}

	private void OnTriggerEnter(Collider other)
	{	
		Instantiate(myPrefab, transform.position - Vector3.forward,
			Quaternion.identity);
	}
}
