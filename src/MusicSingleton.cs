/*
 * Keeps one music player alive across scene loads; a later copy hands its clip and volume to the
 * surviving one and is destroyed.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour {
	static MusicSingleton instance = null;

	public static MusicSingleton Instance{
		get { return instance; }
	}

	void Awake(){
		if (instance != null && instance != this){
			this.gameObject.GetComponent<AudioSource>().Stop();

			// Restarts playback only when the clip differs, so the same track continues
			// uninterrupted across scenes.
			if(instance.gameObject.GetComponent<AudioSource>().clip != this.gameObject.GetComponent<AudioSource>().clip){
				instance.gameObject.GetComponent<AudioSource>().clip = this.gameObject.GetComponent<AudioSource>().clip;
				instance.gameObject.GetComponent<AudioSource>().volume = this.gameObject.GetComponent<AudioSource>().volume;
				instance.gameObject.GetComponent<AudioSource>().Play();
			}
			Destroy(this.gameObject);
		}else{
			instance = this;
			this.gameObject.GetComponent<AudioSource>().Play();
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
