/*
 * Removes this object when the game runs on a mobile platform.
 */
using UnityEngine;

public class DestroyIfMobile : MonoBehaviour {
	void Start () {
		if (Application.isMobilePlatform) {
			Destroy(gameObject);
		}
	}
}
