/*
 * Creates one prefab copy at start and parents it to a scene object found by its exact name.
 */
using UnityEngine;

public class InstantiateVersionTextBox : MonoBehaviour
{
	public GameObject myPrefab;
	// Use this for initialization
	private void Start ()
	{
		
		var prefabClone = Instantiate(myPrefab, transform.position - Vector3.forward,
			Quaternion.identity);
		// If no object has that exact name, Find returns null and this line throws.
		prefabClone.transform.parent = GameObject.Find("Instantiate Version Text Box Here").transform;
		// Reset after parenting so the copy follows the parent's scale instead of keeping its old
		// world size.
		prefabClone.transform.localScale = new Vector3(1, 1, 1);
		
	}
}
