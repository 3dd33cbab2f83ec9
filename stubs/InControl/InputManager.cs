// InControl stand-in: InputManager.ActiveDevice, the one gamepad, whose controls the host sets.
namespace InControl
{
	public class InputDevice
	{
		public readonly InputControl LeftStickX = new InputControl(), LeftStickY = new InputControl();
		public readonly InputControl RightStickX = new InputControl(), RightStickY = new InputControl();
		public readonly InputControl DPadX = new InputControl(), DPadY = new InputControl();
		public readonly InputControl LeftTrigger = new InputControl(), RightTrigger = new InputControl();
		public readonly InputControl LeftBumper = new InputControl(), RightBumper = new InputControl();
		public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl();
		public readonly InputControl Action3 = new InputControl(), Action4 = new InputControl();
		public readonly InputControl Command = new InputControl();
		public readonly TwoAxisInputControl RightStick;

		public InputDevice() { RightStick = new TwoAxisInputControl(RightStickX, RightStickY); }
	}

	public static class InputManager
	{
		public static InputDevice ActiveDevice = new InputDevice();

		// Not InControl API: a fresh device with every control released, for Host.Reset.
		public static void Reset() { ActiveDevice = new InputDevice(); }
	}
}
