using System.Collections; using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class GetJoystickNames : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Logs each connected controller name on its own line.
		foreach (var c in Input.GetJoystickNames())
			UnityEngine.Debug.Log(c);
		UnityEngine.Debug.Log("hi!");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
