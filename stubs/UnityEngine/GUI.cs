// Unity engine stand-in: GUI (immediate-mode controls: labels are logged, held repeat buttons set by the host) and GUIStyle.
namespace UnityEngine
{
	public static class GUI
	{
		static string held, lastLabel;

		// Not Unity API: the host holds the repeat button with this text (null releases it).
		public static void SetHeld(string buttonText) { held = buttonText; }
		internal static void Reset() { held = lastLabel = null; }

		public static bool RepeatButton(Rect position, string text) { return text == held; }

		// Logged when it differs from the last label, so a label drawn every frame is logged once.
		public static void Label(Rect position, string text)
		{
			if (text != lastLabel) Debug.Log(text);
			lastLabel = text;
		}
	}

	public class GUIStyle
	{
		public int fontSize;
	}
}
