/*
 * Pins this object's z position to zAxisPosition at start and again every second, leaving x and y
 * as they are.
 */
using UnityEngine;

public class PowerupFixZAxisOnSpawn : MonoBehaviour
{
	public float zAxisPosition = 0.75f;
	// Use this for initialization
	private void Start ()
	{
		InvokeRepeating("fixZTransform", 0, 1f);
	}
	
	private void fixZTransform()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, zAxisPosition);
	}
}
