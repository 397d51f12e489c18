/*
 * Caps frame rate at 30; vSync is off so the target applies.
 */
using UnityEngine;

public class TargetFrameRate30 : MonoBehaviour {
	void Awake () {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
	}
}
