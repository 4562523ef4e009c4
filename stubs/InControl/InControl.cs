// Stand-in for InControl: one active input device whose state the host sets (its `move X Y`,
// `attack on|off` and `dash on|off` commands) and the game's scripts read. A button's WasPressed and
// WasReleased hold during the one frame after the change.
using UnityEngine;

namespace InControl
{
	public enum InputControlType { Action1, Action2, Action3, Action4 }

	public static class InputManager
	{
		public static InputDevice ActiveDevice { get; private set; } = new InputDevice ();

		// A new run of the engine starts with the pad let go.
		static InputManager () { EngineHost.OnReset += () => ActiveDevice = new InputDevice (); }
	}

	public class InputDevice
	{
		public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl ();
		public TwoAxisInputControl LeftStick { get { return Direction; } }
		public InputControl Action1 { get; } = new InputControl ();
		public InputControl Action2 { get; } = new InputControl ();
		public InputControl Action3 { get; } = new InputControl ();
		public InputControl Action4 { get; } = new InputControl ();

		/// <summary>For the host: sets the stick (its length is kept within 1).</summary>
		public void SetDirection (float x, float y) { Direction.Set (x, y); }

		/// <summary>For the host: holds or releases a button.</summary>
		public void SetButton (InputControlType button, bool pressed)
		{
			switch (button) {
			case InputControlType.Action1: Action1.Set (pressed); break;
			case InputControlType.Action2: Action2.Set (pressed); break;
			case InputControlType.Action3: Action3.Set (pressed); break;
			case InputControlType.Action4: Action4.Set (pressed); break;
			}
		}
	}

	public class InputControl
	{
		bool pressed;
		int changedFrame = -1;

		public bool IsPressed { get { return pressed; } }
		public bool WasPressed { get { return pressed && Time.frameCount == changedFrame; } }
		public bool WasReleased { get { return !pressed && Time.frameCount == changedFrame; } }

		internal void Set (bool value)
		{
			if (pressed == value) return;
			pressed = value;
			// A change made between frames shows in the next frame, which is the one that sees it first.
			changedFrame = Time.frameCount + 1;
		}
	}

	public class TwoAxisInputControl
	{
		public float X { get; private set; }
		public float Y { get; private set; }
		public Vector2 Vector { get { return new Vector2 (X, Y); } }
		public bool IsPressed { get { return X != 0f || Y != 0f; } }

		internal void Set (float x, float y)
		{
			Vector2 v = Vector2.ClampMagnitude (new Vector2 (x, y), 1f);
			X = v.x;
			Y = v.y;
		}
	}
}
