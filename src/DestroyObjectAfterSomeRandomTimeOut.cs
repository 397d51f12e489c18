/*
 * Destroys the assigned object, not this one, after a random delay between the two range fields.
 */
using UnityEngine;

public class DestroyObjectAfterSomeRandomTimeOut : MonoBehaviour {
	public float DestroyInSecondsRangeLow;
	public float DestroyInSecondsRangeHigh;
	public GameObject destroyThis;
	
	void Start () {
		var DestroyInSeconds = Random.Range (DestroyInSecondsRangeLow, DestroyInSecondsRangeHigh);
		Destroy (destroyThis, DestroyInSeconds);
	}
}
