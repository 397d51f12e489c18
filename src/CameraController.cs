/*
 * Moves the camera each LateUpdate toward a point between the player and its reticule, plus a
 * decaying screen-shake offset. The static shake methods reach the single instance stored in
 * Awake, so they need an awake controller in the scene. Position goes through a PixelCamera when
 * one is attached, else straight to the transform.
 */
using System.Collections;
using Rotorz.PixelCameraKit;
using UnityEngine;

public class CameraController : MonoBehaviour {
	[SerializeField]
	protected Camera cam;
	[SerializeField]
	protected bool followPlayer;

	private PixelCamera _pixelCamera;
	
	public float lookAhead = 0.07f;
	public float lookAheadExtender = 8.5f;
	
	protected static CameraController instance;
	protected Vector3 shakeBuffer;
	protected Vector3 lastPlayerPos;
	
	public static void AddScreenShake(Vector3 dir) {
		instance.shakeBuffer += dir;
	}

	public static void AddScreenShakeOverTime(float power, float duration) {
		instance.StartCoroutine( instance.addShakeOverTime(power, duration));
	}
	
	protected void Awake() {
		instance = this;
		_pixelCamera = GetComponent<PixelCamera>();
	}

	protected IEnumerator addShakeOverTime(float power, float duration) {
		float timestart = Time.time;
		
		while( Time.time < timestart + duration ) {
			AddScreenShake( Random.insideUnitCircle * power );
			yield return new WaitForSeconds( 0.01666f );
		}
	}

	protected void LateUpdate() {
		Player player = Player.Current;
		
		if (player != null) {
			// Compute look at
			float lookDist = Vector3.Distance(player.transform.position, player.ReticuleTransform.position) * lookAhead;
			Vector3 lookOffset = player.transform.up * lookDist;
			lookOffset.y *= lookAheadExtender;
			Vector3 lookAtPosition = Vector3.Lerp(
				player.transform.position,
				player.ReticuleTransform.position + lookOffset,
				0.25f
			);
			
			// Set camera look at
			if (followPlayer && Player.Current != null) {
				lookAtPosition += shakeBuffer;
				lastPlayerPos = Player.Current.transform.position;
			} else {
				lookAtPosition = lastPlayerPos + shakeBuffer;
				lookAtPosition.z = 0;
			}
			
			// Shrinks shake to 10% per second regardless of frame rate; after 0.5 s about 32%
			// remains.
			shakeBuffer *= Mathf.Pow( 0.1f, Time.deltaTime );

			// Keeps the camera 10 units behind the target on z.
			SetCameraPosition(lookAtPosition - Vector3.forward * 10);
		}
	}

	private void SetCameraPosition(Vector3 newPosition)
	{
		if (_pixelCamera != null)
		{
			_pixelCamera.Position = newPosition;
		}
		else
		{
			transform.position = newPosition;
		}
	}
}
