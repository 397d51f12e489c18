/*
 * Destroys this object a fixed number of seconds after Start.
 */
using UnityEngine;

public class DestroyAfterSomeTimeOut : MonoBehaviour {
	public float DestroyInSeconds;
	
	void Start () {
		Destroy (gameObject, DestroyInSeconds);
	}
}
