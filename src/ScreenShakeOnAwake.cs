/*
 * Adds a timed camera shake each time this object is enabled, if the main camera's
 * CameraController is enabled.
 */
using UnityEngine;

public class ScreenShakeOnAwake : MonoBehaviour {

	public float amountOfCameraShake = 0.5f;
	public float lengthOfCameraShakeInSeconds = 0.5f;
	
	void OnEnable () {
		GameObject gameCamera = GameObject.FindWithTag("MainCamera");
		if (gameCamera.GetComponent<CameraController>().enabled)
		{
			CameraController.AddScreenShakeOverTime(amountOfCameraShake, lengthOfCameraShakeInSeconds);
		}
	}
}
