/*
 * Sets music and effects levels on the mixer and saves each to PlayerPrefs; Start reapplies the
 * stored levels.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixLevels : MonoBehaviour {
	public AudioMixer masterMixer;
	private float savedMusicVolume;
	private float savedSfxVolume;

	public void SetSfxLvl (float sfxLvL) {
		masterMixer.SetFloat("sfxVol", sfxLvL);
		PlayerPrefs.SetFloat("sfxVolume", sfxLvL);
		// Writes PlayerPrefs to disk on every call.
		PlayerPrefs.Save();
	}

	public void SetMusicLvl (float musicLvL) {
		masterMixer.SetFloat("musicVol", musicLvL);
		PlayerPrefs.SetFloat("musicVolume", musicLvL);
		PlayerPrefs.Save();
	}

	private void Start() {
		savedMusicVolume = PlayerPrefs.GetFloat("musicVolume");
		// Also writes the same value back, saving again.
		SetMusicLvl(savedMusicVolume);

		savedSfxVolume = PlayerPrefs.GetFloat("sfxVolume");
		Debug.Log("sfxVolume = " + savedSfxVolume);
		SetSfxLvl(savedSfxVolume);
	}
}
