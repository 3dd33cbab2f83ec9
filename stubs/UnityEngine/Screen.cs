// Unity engine stand-in: Screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		// Host side (not Unity API).
		public static void SetSize(int w, int h) { width = w; height = h; }
	}
}
