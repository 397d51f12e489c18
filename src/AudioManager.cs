/*
 * Applies the saved music and effects volumes to the mixer at start.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour {
	public AudioMixer masterMixer;
	private float savedMusicVolume;
	private float savedSfxVolume;

	private void Start() {
		// An unset key reads as 0, so 0 is applied.
		savedMusicVolume = PlayerPrefs.GetFloat("musicVolume");
		masterMixer.SetFloat("musicVol", savedMusicVolume);

		savedSfxVolume = PlayerPrefs.GetFloat("sfxVolume");
		masterMixer.SetFloat("sfxVol", savedSfxVolume);
	}
}
