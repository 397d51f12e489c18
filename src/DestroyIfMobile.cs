using UnityEngine;

public class DestroyIfMobile : MonoBehaviour {
	void Start () {
		 
	}
}
