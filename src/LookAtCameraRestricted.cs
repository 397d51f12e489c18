/*
 * Aims at the camera's Invisible Target child, then keeps only a rotation about z.
 */
using UnityEngine;

public class LookAtCameraRestricted : MonoBehaviour {
    private Transform _cameraTransform;
    private Transform _transform;
    private void Start()
    {
		_cameraTransform = Camera.main.transform.Find("Invisible Target");
        _transform = transform;
    }
    private void Update()
    {
        _transform.LookAt(_cameraTransform);
	    // The x angle from the look-at becomes the z angle; x and y are zeroed.
	    transform.eulerAngles = new Vector3(0,0,transform.eulerAngles.x);
	}
}
