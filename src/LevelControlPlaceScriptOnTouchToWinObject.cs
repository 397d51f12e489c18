/*
 * Keeps the last instance to run Awake in a static and ends the game through
 * LevelControl.GameOver.
 */
using UnityEngine;

public class LevelControlPlaceScriptOnTouchToWinObject : MonoBehaviour {

	public static LevelControlPlaceScriptOnTouchToWinObject instance;

	private void Awake() {
		instance = this;
	}

	public void CallGameOverFromSidekick() {
		LevelControl.GameOver();
	}
}
