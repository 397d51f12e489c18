/*
 * Loads the scene named in sceneName as soon as the left mouse button is pressed in any frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
   
public class AnarchyButtonPress : MonoBehaviour {

    public string sceneName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        // Fires on the press frame only, with no check for what was clicked.
        if(Input.GetMouseButtonDown(0)){
            Debug.Log("Pressed left click.");
            SceneManager.LoadScene(sceneName);
        }
	}
}
