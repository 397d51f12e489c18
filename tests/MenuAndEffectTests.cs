/*
 * Checks the menu, audio and effect scripts: audio sliders and mixers, the persistent music
 * object, clip switching, difficulty buttons, scene buttons, boot resolution, cursor and joystick
 * logging, frame-rate targets, colour fades, random sprites, animation speed, z pinning and
 * Pixelizer teardown. Built runs a factory inside Host.Build and returns its result. Fader gives a
 * slider wired to a mixer setter. Most tests build objects, step frames with Host, then read
 * component, mixer or PlayerPrefs state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuAndEffectTests : GameTest
{
	static GameObject Go(params Type[] components) { return Level.Make("Go", Vector3.zero, components); }

	static T Built<T>(Func<T> build)
	{
		T built = default;
		Host.Build(() => built = build());
		return built;
	}

	static float Mix(AudioMixer mixer, string name)
	{
		// GetFloat's success flag is ignored, so a parameter that was never set reads as 0.
		mixer.GetFloat(name, out float value);
		return value;
	}

	static Slider Fader(UnityAction<float> set)
	{
		Slider slider = Go(typeof(Slider)).GetComponent<Slider>();
		// The −80 to 0 range holds every saved value used here, so the slider does not clamp them.
		slider.minValue = -80f;
		slider.maxValue = 0f;
		slider.onValueChanged.AddListener(set);
		return slider;
	}

	[Fact]
	public void J33_SlidersSetTheMixerAndSavedKeysAndShowSavedLevels()
	{
		PlayerPrefs.SetFloat("musicVolume", -5f);
		PlayerPrefs.SetFloat("sfxVolume", -15f);
		AudioMixer mixer = new AudioMixer(), levelMixer = new AudioMixer();
		Slider[] sliders = Built(() =>
		{
			AudioMixLevels levels = Level.Add<AudioMixLevels>(Go(), "masterMixer", mixer);
			Slider[] s = { Fader(levels.SetMusicLvl), Fader(levels.SetSfxLvl) };
			Level.Add<AudioOptionSliders>(Go(), "MusicSlider", s[0], "SoundFxSlider", s[1]);
			return s;
		});
		Host.Frame();
		// Both sliders and both mixer parameters should show the saved −5 and −15 after one frame.
		Assert.Equal(new[] { -5f, -15f, -5f, -15f }, new[] { sliders[0].value, sliders[1].value, Mix(mixer, "musicVol"), Mix(mixer, "sfxVol") });
		sliders[0].value = -30f;
		// Moving only the music slider updates the mixer and the musicVolume key, and leaves
		// sfxVolume at −15.
		Assert.Equal(new[] { -30f, -30f, -15f }, new[] { Mix(mixer, "musicVol"), PlayerPrefs.GetFloat("musicVolume"), PlayerPrefs.GetFloat("sfxVolume") });
		Level.Add<AudioManager>(Go(), "masterMixer", levelMixer);
		Host.Frame();
		// A new AudioManager with its own mixer should apply the saved values on its next frame.
		Assert.Equal(new[] { -30f, -15f }, new[] { Mix(levelMixer, "musicVol"), Mix(levelMixer, "sfxVol") });
	}

	static void Music(AudioClip clip, float volume)
	{
		AudioSource source = Go(typeof(AudioSource)).GetComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.gameObject.AddComponent<MusicSingleton>();
	}

	[Fact]
	public void J34_OneMusicObjectSurvivesLoadsAndALaterOneHandsOverItsClip()
	{
		AudioClip menu = new AudioClip(), level = new AudioClip();
		Host.AddScene("Menu", () => Music(menu, 1f));
		Host.AddScene("Level", () => Music(level, 0.5f));
		Host.AddScene("Level2", () => Music(level, 0.2f));
		SceneManager.LoadScene("Menu");
		Host.Frame();
		AudioSource kept = Assert.Single(Host.All<AudioSource>());
		Assert.True(kept.isPlaying);
		SceneManager.LoadScene("Level");
		Host.Frame();
		// The menu's source must be the one left after Level loads, now carrying Level's clip and
		// volume.
		Assert.Same(kept, Assert.Single(Host.All<AudioSource>()));
		Assert.Same(level, kept.clip);
		Assert.Equal(0.5f, kept.volume);
		Assert.True(kept.isPlaying);
		SceneManager.LoadScene("Level2");
		Host.Frame();
		Assert.Same(kept, Assert.Single(Host.All<AudioSource>()));
		// Level2 brings the clip already playing, and the test expects the kept volume to stay
		// 0.5, not 0.2.
		Assert.Equal(0.5f, kept.volume);
	}

	[Fact]
	public void J34_SSwapsTheTwoClips()
	{
		AudioClip one = new AudioClip(), two = new AudioClip();
		AudioSource source = Go(typeof(AudioSource)).GetComponent<AudioSource>();
		Level.Add<myPlaySwitch>(source.gameObject, "_AudioSource", source, "_AudioClip1", one, "_AudioClip2", two);
		Host.Frame();
		Assert.Same(one, source.clip);
		Assert.True(source.isPlaying);
		Host.PressKey(KeyCode.S);
		Host.Frame();
		Assert.Same(two, source.clip);
		Host.PressKey(KeyCode.S);
		Host.Frame();
		Assert.Same(one, source.clip);
	}

	[Fact]
	public void J35_AClickStoresTheDifficultyAndOnlyThatButtonIsHighlighted()
	{
		PlayerPrefs.SetInt("difficulty", 2);
		GameObject[] marks = new GameObject[4];
		Button[] buttons = new Button[4];
		Host.Build(() =>
		{
			for (int i = 0; i < 4; i++)
			{
				buttons[i] = Go(typeof(Button)).GetComponent<Button>();
				Level.Add<ButtonChangeDifficulty>(buttons[i].gameObject, "imageSelectedState", marks[i] = Go(), "difficultyType", (ButtonChangeDifficulty.DifficultyType)i);
			}
		});
		// Stored difficulty 2 highlights button index 1, so the stored value is the index plus 1.
		Assert.Equal(new[] { false, true, false, false }, Array.ConvertAll(marks, m => m.activeSelf));
		buttons[2].onClick.Invoke();
		Host.Frame();
		// Clicking index 2 stores 3 and moves the highlight to that button alone.
		Assert.Equal(3, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(marks, m => m.activeSelf));
	}

	[Fact]
	public void J35_LeftClickLoadsTheNamedScene()
	{
		Host.AddScene("Options", () => Level.Make("Options", Vector3.zero));
		Level.Add<AnarchyButtonPress>(Go(), "sceneName", "Options");
		// Two frames pass before the click, to show the scene does not load by itself.
		Host.Frames(2);
		Assert.Null(GameObject.Find("Options"));
		Host.PressMouseButton(0);
		Host.Frames(2);
		Assert.NotNull(GameObject.Find("Options"));
		// After loading, no AnarchyButtonPress remains, because the button's object did not
		// survive the load.
		Assert.Empty(Host.All<AnarchyButtonPress>());
	}

	[Fact]
	public void J35_BootSetsTheResolutionAndLoadsTheLevel()
	{
		Host.AddScene("Boot", Level.Boot);
		Host.AddScene("KickAss-Levels", () => Level.Make("Level", Vector3.zero));
		SceneManager.LoadScene("Boot");
		Host.Frame();
		// The first frame of Boot sets 1280 by 720 fullscreen. The level scene only appears on the
		// second frame.
		Assert.Equal(new object[] { 1280, 720, true }, new object[] { Screen.width, Screen.height, Host.FullScreen });
		Host.Frame();
		Assert.NotNull(GameObject.Find("Level"));
		Assert.Empty(Host.All<LimitResolution>());
	}

	[Fact]
	public void J35_MenuShowsTheCursorAndLogsControllerNames()
	{
		Cursor.visible = false;
		Host.SetJoystickNames("Pad One", "Pad Two");
		Go(typeof(ShowMouseCursor), typeof(GetJoystickNames));
		// The console is redirected to capture the joystick names, and restored in finally even if
		// the frame throws. Setting NewLine to "\n" makes the expected text match on any platform.
		StringWriter log = new StringWriter { NewLine = "\n" };
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { Host.Frame(); }
		finally { Console.SetOut(console); }
		Assert.True(Cursor.visible);
		Assert.Contains("Pad One\nPad Two\n", log.ToString());
	}

	[Theory]
	[InlineData(typeof(TargetFrameRate30), 30)]
	[InlineData(typeof(TargetFrameRate60), 60)]
	[InlineData(typeof(TargetFrameRateVariable), 45)]
	public void J36_VSyncOffAndTheTargetSet(Type script, int fps)
	{
		Host.Build(() =>
		{
			Component c = Go(script).GetComponent(script);
			// limitFPS is set in the same build as the component is added, so the value is in
			// place before the script applies it.
			if (c is TargetFrameRateVariable) Host.Set(c, "limitFPS", fps);
		});
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(fps, Application.targetFrameRate);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J37_ColourPingPongsOnSpriteOrImageAndDurationDrifts(bool ui)
	{
		Type shown = ui ? typeof(Image) : typeof(SpriteRenderer);
		GameObject fade = Go(shown), drift = Go(shown);
		object[] fields = { "isGameobjectUIImage", ui, "colorStart", Color.black, "colorEnd", Color.white, "duration", 2f };
		Level.Add<AnarchyColorFade>(fade, fields);
		Host.Set(Level.Add<AnarchyColorFadeTimeChange>(drift, fields), "timeChange", -0.01f);
		float Red(GameObject go) { return ui ? go.GetComponent<Image>().color.r : go.GetComponent<SpriteRenderer>().color.r; }
		// At 60 frames per second, 90 frames are 1.5 s. With a 2 s duration, ping-pong gives 1.5/2
		// = 0.75 red.
		Host.Frames(90);
		Assert.Equal(0.75f, Red(fade), 3);
		// After 90 frames of −0.01 the duration is 1.1, but that frame used 1.11. Ping-pong of 1.5
		// over 1.11 gives (2.22 − 1.5)/1.11, about 0.649.
		Assert.Equal((2.22f - 1.5f) / 1.11f, Red(drift), 3);
		Assert.Equal(1.1f, drift.GetComponent<AnarchyColorFadeTimeChange>().duration, 3);
		Host.Frames(120);
		// At 3.5 s, ping-pong over 2 is back at 0.5, so red is 0.25.
		Assert.Equal(0.25f, Red(fade), 3);
		// The shrinking duration is expected to stop at one frame, 1/60, instead of going to zero
		// or below.
		Assert.Equal(1f / 60f, drift.GetComponent<AnarchyColorFadeTimeChange>().duration, 4);
		Assert.InRange(Red(drift), 0f, 1f);
	}

	[Fact]
	public void J37_RandomSpriteAndMatchingPair()
	{
		Sprite[] four = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		Sprite[] six = { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		List<SpriteRenderer[]> sets = new List<SpriteRenderer[]>();
		// Twenty trials make it very likely that random picks differ, so the final distinct-count
		// check shows the choice is not fixed.
		for (int i = 0; i < 20; i++)
		{
			GameObject go = Go(typeof(SpriteRenderer));
			SpriteRenderer[] r = { go.GetComponent<SpriteRenderer>(), Go(typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(), Go(typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() };
			Level.Add<SwapRandomImage>(go, "thisSprite", r[0], "RandomSprites", six);
			Level.Add<SwapRandomMatchingImages>(go, "changeSprite1", r[1], "changeSprite2", r[2], "RandomSpritesSet1", four, "RandomSpritesSet2", six);
			sets.Add(r);
		}
		Host.Frame();
		HashSet<Sprite> single = new HashSet<Sprite>(), pair = new HashSet<Sprite>();
		foreach (SpriteRenderer[] r in sets)
		{
			Assert.Contains(r[0].sprite, six);
			// The matching pair must use the same index into the four-sprite set and the
			// six-sprite set.
			Assert.Equal(Array.IndexOf(four, r[1].sprite), Array.IndexOf(six, r[2].sprite));
			single.Add(r[0].sprite);
			pair.Add(r[1].sprite);
		}
		Assert.True(single.Count > 1 && pair.Count > 1);
	}

	[Fact]
	public void J37_RendererHiddenClipSpeedInRangeAndZPinnedEachSecond()
	{
		GameObject go = Built(() =>
		{
			GameObject g = Go(typeof(SpriteRenderer), typeof(Animation), typeof(DisableRendererOnAwake), typeof(PowerupFixZAxisOnSpawn));
			Level.Add<AnimationSpeed>(g, "myAnimationName", "Spin", "minMySpeed", 2f, "maxMySpeed", 3f);
			g.transform.position = new Vector3(1f, 2f, 3f);
			return g;
		});
		Assert.False(go.GetComponent<SpriteRenderer>().enabled);
		Assert.InRange(go.GetComponent<Animation>()["Spin"].speed, 2f, 3f);
		Host.Frame();
		// z is pinned to 0.75 on the first frame. After being moved back to 3, it stays for 59
		// frames and is pinned again on the 60th.
		Assert.Equal(new Vector3(1f, 2f, 0.75f), go.transform.position);
		go.transform.position = new Vector3(1f, 2f, 3f);
		Host.Frames(59);
		Assert.Equal(3f, go.transform.position.z);
		Host.Frame();
		Assert.Equal(0.75f, go.transform.position.z);
	}

	static GameObject Pixelized(params object[] fields)
	{
		return Built(() =>
		{
			GameObject g = Go(typeof(Camera));
			Level.Add<Pixelizer>(g, fields);
			return g;
		});
	}

	[Fact]
	public void J38_DestroyingThePixelizerRemovesItsTextureCameraPlaneAndMaterial()
	{
		RenderTexture texture = new RenderTexture();
		Camera remote = Go(typeof(Camera)).GetComponent<Camera>();
		GameObject plane = Go(typeof(Renderer));
		Material material = plane.GetComponent<Renderer>().sharedMaterial = new Material();
		GameObject camera = Pixelized("m_renderTexture", texture, "m_remoteCamera", remote, "m_remotePlane", plane);
		Host.Frame();
		Assert.True(texture && remote && plane && material);
		GameObject.Destroy(camera);
		Host.Frame();
		// Unity's bool conversion is false for destroyed objects. Destroying the camera object
		// must take down the texture, remote camera, plane and material.
		Assert.False(texture || remote || plane || material);
	}

	[Fact]
	public void J38_APlaneWithoutRendererGoesAndUnsetPartsAreSkipped()
	{
		GameObject plane = Go();
		// Only a plane without a renderer is given. It must still be destroyed, and GameTest's
		// exception check covers the unset texture and camera.
		GameObject.Destroy(Pixelized("m_remotePlane", plane));
		Host.Frame();
		Assert.False(plane);
	}
}
