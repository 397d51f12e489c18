/*
 * Makes the mouse cursor visible when this component starts.
 */
using UnityEngine;

public class ShowMouseCursor : MonoBehaviour {

	void Start(){
		Cursor.visible = true;
	}
}
