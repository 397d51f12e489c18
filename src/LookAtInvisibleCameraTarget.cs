/*
 * Turns this object each frame to face the main camera's child named Invisible Target, found once
 * at start.
 */
using UnityEngine;

public class LookAtInvisibleCameraTarget : MonoBehaviour {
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
    }
}
