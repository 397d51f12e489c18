/*
 * Sets both sliders to the saved volumes on awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOptionSliders : MonoBehaviour {
	public Slider MusicSlider;
	private float savedMusicVolume;

	public Slider SoundFxSlider;
	private float savedSfxVolume;

	void Awake() {
		savedMusicVolume = PlayerPrefs.GetFloat("musicVolume");
		// Assigning value can fire the slider's onValueChanged handlers.
		MusicSlider.value = savedMusicVolume;

		savedSfxVolume = PlayerPrefs.GetFloat("sfxVolume");
		SoundFxSlider.value = savedSfxVolume;
	}
}
