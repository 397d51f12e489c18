/*
 * Caps frame rate at the Inspector value; vSync is off so it applies.
 */
using UnityEngine;

public class TargetFrameRateVariable : MonoBehaviour {
	public int limitFPS = 30;
	
	void Awake () {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = limitFPS;
	}
}
