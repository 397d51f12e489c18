using UnityEngine;

public class DestroyBodyPartsAfterSomeRandomTimeOut : MonoBehaviour {
	public static float DestroyInSecondsRangeLow = 3.0f;
	public static float DestroyInSecondsRangeHigh = 20.0f;
	private float DestroyInSeconds;
	
	void Start () {
		// Each part lasts a random time between the range fields, so parts vanish at staggered times.
		DestroyInSeconds = Random.Range (DestroyInSecondsRangeLow, DestroyInSecondsRangeHigh);
		Destroy (gameObject, DestroyInSeconds);
	}
}
