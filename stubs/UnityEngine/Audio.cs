// Stand-ins for Unity's audio and animation components: they keep state for others to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioClip> playedAtPoint = new List<AudioClip>();

		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[NonSerialized] bool playing;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying { get { return playing && m_Clip != null; } }

		public void Play() { playing = true; }

		public void Stop() { playing = false; }

		/// <summary>
		/// Unity plays the clip from a temporary object at the position; this stub plays nothing
		/// and only appends the clip to a list that Host reads back.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { playedAtPoint.Add(clip); }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		[NonSerialized] readonly Dictionary<int, int> triggers = new Dictionary<int, int>();

		public static int StringToHash(string name)
		{
			uint hash = 2166136261u;
			foreach (char c in name) hash = (hash ^ c) * 16777619u;
			return (int)hash;
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { triggers[id] = TriggerCount(id) + 1; }

		internal int TriggerCount(int id) { return triggers.TryGetValue(id, out int n) ? n : 0; }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] internal string lastCrossFade;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void CrossFade(string animation) { lastCrossFade = animation; }

		public AnimationState this[string name]
		{
			get
			{
				// Unity gives null for a name with no clip; this stub makes and keeps a new state
				// for any name.
				if (!states.TryGetValue(name, out AnimationState state)) states[name] = state = new AnimationState();
				return state;
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			// Unity returns false for a parameter the mixer doesn't expose; this stub takes any
			// name and always returns true.
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
