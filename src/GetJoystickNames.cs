using UnityEngine;

public class GetJoystickNames : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Logs each connected controller name on its own line.
		foreach (var c in Input.GetJoystickNames())
			Debug.Log(c);
		Debug.Log("hi!");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
