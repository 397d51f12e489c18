/*
 * Destroys this object at a random time between the two range fields after Start.
 */
using UnityEngine;

public class DestroyAfterSomeRandomTimeOut : MonoBehaviour {
	public float DestroyInSecondsRangeLow = 3.0f;
	public float DestroyInSecondsRangeHigh = 5.0f;
	
	void Start () {
		var DestroyInSeconds = Random.Range (DestroyInSecondsRangeLow, DestroyInSecondsRangeHigh);
		Destroy (gameObject, DestroyInSeconds);
	}
}
