using UnityEngine;

public class DestroyBodyPartsAfterSomeRandomTimeOut : MonoBehaviour {
	public static float DestroyInSecondsRangeLow = 3.0f;
	public static float DestroyInSecondsRangeHigh = 20.0f;
	private float DestroyInSeconds;
	
	void Start () {
		// Each part lasts a random 0 to 5 s, so parts vanish at staggered times.
		DestroyInSeconds = Random.Range (0.0f, 5.0f);
		Destroy (gameObject, DestroyInSeconds);
	}
}
