/*
 * Hides this object's sprite by disabling its SpriteRenderer on awake.
 */
using UnityEngine;

public class DisableRendererOnAwake : MonoBehaviour {
	void Start () {
		 
	}
	
  void Awake () {
		this.GetComponent<SpriteRenderer>().enabled = false;
  }	
}
