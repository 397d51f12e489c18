/*
 * Destroys the first object found with the DestroyThis tag when this starts.
 */
using UnityEngine;

public class DestroyMenuMusic : MonoBehaviour {
	void Start () {
        GameObject MenuMusic = GameObject.FindWithTag("DestroyThis");
        Destroy(MenuMusic);
        Debug.Log("Destroying those tagged DestroyThis");
    }
	
	void Update () {
		
	}
}
