/*
 * Caps frame rate at 60; vSync is off so the target applies.
 */
using UnityEngine;

public class TargetFrameRate60 : MonoBehaviour {
	void Awake () {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}
}
