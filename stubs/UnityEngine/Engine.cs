// Stand-ins for Unity's global services: Time, Input, Debug, PlayerPrefs, Screen, Application,
// QualitySettings, Cursor, coroutine waits and the inspector attributes (which do nothing here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)World.time; } }
		/// <summary>
		/// Both times are World.Step here, so frame time and fixed time are always equal. In Unity
		/// they differ, and the fixed step defaults to 0.02 seconds.
		/// </summary>
		public static float deltaTime { get { return World.Step; } }
		public static float fixedDeltaTime { get { return World.Step; } }
		public static int frameCount { get { return World.frame; } }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only the letter keys, with Unity's values for them; Unity's enum has many more keys.
		/// </summary>
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		internal static Vector3 mousePositionValue;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<int> pressedButtons = new HashSet<int>();
		internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
		internal static string[] joystickNames = new string[0];

		public static Vector3 mousePosition { get { return mousePositionValue; } }

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

		public static bool GetMouseButtonDown(int button) { return pressedButtons.Contains(button); }

		public static bool GetKeyDown(KeyCode key) { return pressedKeys.Contains(key); }

		public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

		internal static void EndFrame()
		{
			pressedButtons.Clear();
			pressedKeys.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			axes.Clear();
			mousePositionValue = Vector3.zero;
			joystickNames = new string[0];
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Warnings and errors go to the console exactly as Log does, with no level or stack trace.
		/// </summary>
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Values live only in memory for the process; Save writes nothing, unlike Unity, which
		/// stores them on disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Screen
	{
		internal static bool fullScreenValue;

		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 480;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreenValue = fullscreen;
		}

		internal static void Reset() { SetResolution(640, 480, false); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isMobilePlatform { get; internal set; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
		internal object waiting;
		internal int yieldFrame;
		internal double until;
		internal bool done;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;

		public SpaceAttribute(float height) { this.height = height; }
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAs : Attribute
	{
		public FormerlySerializedAs(string oldName) { this.oldName = oldName; }

		public string oldName { get; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { World.RequestScene(sceneName); }
	}
}
