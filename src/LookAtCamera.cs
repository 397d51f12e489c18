/*
 * Turns this object to face the main camera every frame, caching both transforms at start.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
    private Transform _cameraTransform;
    private Transform _transform;
    private void Start()
    {
        _cameraTransform = Camera.main.transform;
        _transform = transform;
    }
    private void Update()
    {
        _transform.LookAt(_cameraTransform);
    }
}
