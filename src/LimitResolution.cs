/*
 * Sets 1280x720 fullscreen, then loads the KickAss-Levels scene on awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LimitResolution : MonoBehaviour {
	void Awake(){
		Screen.SetResolution(1280, 720, true);
        SceneManager.LoadScene("KickAss-Levels");
    }
}
