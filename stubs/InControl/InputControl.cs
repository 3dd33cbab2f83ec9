// InControl stand-in: InputControl, one button or axis of the gamepad (its value is set by the host).
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		float value;
		bool wasOn;
		int changeFrame = -1;

		public float Value { get { return value; } }
		public bool IsPressed { get { return value != 0f; } }
		public bool WasPressed { get { return IsPressed && !wasOn && Time.frameCount == changeFrame; } }
		public bool WasReleased { get { return !IsPressed && wasOn && Time.frameCount == changeFrame; } }

		// Not InControl API: the host sets the value; WasPressed/WasReleased hold for the next frame only.
		public void SetValue(float v)
		{
			if (Time.frameCount != changeFrame) wasOn = IsPressed;
			value = v;
			changeFrame = Time.frameCount + 1;
		}

		public static implicit operator bool(InputControl c) { return c.IsPressed; }
		public static implicit operator float(InputControl c) { return c.value; }
	}

	public class TwoAxisInputControl
	{
		readonly InputControl x, y;

		public TwoAxisInputControl(InputControl x, InputControl y) { this.x = x; this.y = y; }

		public float X { get { return x.Value; } }
		public float Y { get { return y.Value; } }
		public Vector2 Vector { get { return new Vector2(X, Y); } }

		public static implicit operator Vector2(TwoAxisInputControl c) { return c.Vector; }
	}
}
