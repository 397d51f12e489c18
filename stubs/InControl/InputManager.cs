// Stand-in for the InControl input library: one active device whose controls the host sets
// (Host.SetControl, Host.SetStick).
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		internal float value;

		public bool IsPressed { get { return value > 0f; } }

		public static implicit operator bool(InputControl control) { return control.IsPressed; }
		public static implicit operator float(InputControl control) { return control.value; }
	}

	public class TwoAxisInputControl
	{
		internal Vector2 value;

		public Vector2 Value { get { return value; } }
	}

	public class InputDevice
	{
		readonly InputControl action1 = new InputControl();
		readonly InputControl leftTrigger = new InputControl();
		readonly InputControl rightTrigger = new InputControl();
		readonly TwoAxisInputControl leftStick = new TwoAxisInputControl();
		readonly TwoAxisInputControl rightStick = new TwoAxisInputControl();

		public InputControl Action1 { get { return action1; } }
		public InputControl LeftTrigger { get { return leftTrigger; } }
		public InputControl RightTrigger { get { return rightTrigger; } }
		public TwoAxisInputControl LeftStick { get { return leftStick; } }
		public TwoAxisInputControl RightStick { get { return rightStick; } }
		public InputControl LeftStickX { get { return new InputControl { value = leftStick.value.x }; } }
		public InputControl LeftStickY { get { return new InputControl { value = leftStick.value.y }; } }

		internal InputControl Control(string name)
		{
			switch (name)
			{
				case "Action1": return action1;
				case "LeftTrigger": return leftTrigger;
				case "RightTrigger": return rightTrigger;
				default: throw new System.ArgumentException("No control named " + name);
			}
		}

		internal TwoAxisInputControl Stick(string name)
		{
			switch (name)
			{
				case "LeftStick": return leftStick;
				case "RightStick": return rightStick;
				default: throw new System.ArgumentException("No stick named " + name);
			}
		}
	}

	public static class InputManager
	{
		/// <summary>
		/// This stub always has one device whose controls change only when the host sets them. In
		/// InControl, ActiveDevice follows the attached controllers.
		/// </summary>
		static InputDevice activeDevice = new InputDevice();

		public static InputDevice ActiveDevice { get { return activeDevice; } }

		internal static void Reset() { activeDevice = new InputDevice(); }
	}
}
