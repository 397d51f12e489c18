/*
 * Destroys the assigned object a set number of seconds after awake.
 */
using UnityEngine;

public class HideAfterSomeTimeOut : MonoBehaviour {
	public float HideInSeconds;
	public GameObject ObjectToHide;
	
	void Awake() {
      Destroy (ObjectToHide, HideInSeconds);
  	}
}
