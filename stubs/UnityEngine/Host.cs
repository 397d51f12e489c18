// The stand-in's own controls for the host that plays Unity's part (the example and the tests):
// build scenes, keep prefabs out of the scene, play frames, feed input, set serialized fields as
// the inspector would, and read back state that Unity shows only in its editor.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Destroys every object and clears time, scenes, input, saved prefs and the packages' state.</summary>
		public static void Reset()
		{
			World.Reset();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Screen.Reset();
			Application.targetFrameRate = -1;
			Application.isMobilePlatform = false;
			QualitySettings.vSyncCount = 1;
			Cursor.visible = true;
			AudioSource.playedAtPoint.Clear();
			Random.InitState(0);
			InControl.InputManager.Reset();
			PathologicalGames.PoolManager.Pools.Clear();
		}

		/// <summary>Runs build as a scene load does: Awake and OnEnable of what it creates come after it.</summary>
		public static void Build(Action build) { World.Build(build); }

		/// <summary>Keeps the object and its children out of the scene: their scripts never run.</summary>
		public static GameObject Prefab(GameObject go)
		{
			World.MakePrefab(go);
			return go;
		}

		public static void AddScene(string name, Action build) { World.scenes[name] = build; }

		public static void Frame() { World.Frame(); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) World.Frame();
		}

		public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / World.Step - 1e-4)); }

		/// <summary>Exceptions that scripts threw; Unity logs them and plays on, and so does the stand-in.</summary>
		public static IReadOnlyList<Exception> Exceptions { get { return World.exceptions; } }

		/// <summary>Live scene objects (GameObjects or components) of type T, inactive ones included.</summary>
		public static List<T> All<T>()
		{
			List<T> found = new List<T>();
			foreach (Object o in World.LiveObjects<T>(true)) found.Add((T)(object)o);
			return found;
		}

		public static void Set(object target, string field, object value) { FieldOf(target, field).SetValue(target is Type ? null : target, value); }

		public static T Get<T>(object target, string field) { return (T)FieldOf(target, field).GetValue(target is Type ? null : target); }

		static FieldInfo FieldOf(object target, string field)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			flags |= target is Type ? BindingFlags.Static : BindingFlags.Instance;
			for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, flags);
				if (f != null) return f;
			}
			throw new MissingFieldException(target.ToString(), field);
		}

		#region input
		public static void SetMouse(Vector3 position) { Input.mousePositionValue = position; }

		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

		public static void PressMouseButton(int button) { Input.pressedButtons.Add(button); }

		public static void PressKey(KeyCode key) { Input.pressedKeys.Add(key); }

		public static void SetJoystickNames(params string[] names) { Input.joystickNames = names; }

		/// <summary>Sets a control of InControl's active device: Action1, LeftTrigger, RightTrigger.</summary>
		public static void SetControl(string control, bool pressed) { InControl.InputManager.ActiveDevice.Control(control).value = pressed ? 1f : 0f; }

		/// <summary>Sets a stick of InControl's active device: LeftStick or RightStick.</summary>
		public static void SetStick(string stick, Vector2 value) { InControl.InputManager.ActiveDevice.Stick(stick).value = value; }

		public static bool MobilePlatform
		{
			get { return Application.isMobilePlatform; }
			set { Application.isMobilePlatform = value; }
		}
		#endregion

		#region read back
		public static int TriggerCount(Animator animator, string name) { return animator.TriggerCount(Animator.StringToHash(name)); }

		public static int Emitted(ParticleSystem particleSystem) { return particleSystem.emitted; }

		public static IReadOnlyList<AudioClip> ClipsPlayedAtPoint { get { return AudioSource.playedAtPoint; } }

		public static bool FullScreen { get { return Screen.fullScreenValue; } }
		#endregion
	}
}
