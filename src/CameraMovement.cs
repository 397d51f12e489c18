using UnityEngine;

public class CameraMovement : MonoBehaviour {

	// True while a scripted camera move runs; hits on the player and sidekicks are ignored meanwhile.
	public bool IsMoving { get; set; }
}
