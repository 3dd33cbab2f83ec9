// Unity engine stand-in: Time, on the host's fixed-step clock (a frame is 1/64 s of real time).
namespace UnityEngine
{
	public static class Time
	{
		internal const float frame = 1f / 64f;
		internal static double now, fixedNow, unscaledNow;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frame * scale; } }
		public static float unscaledDeltaTime { get { return frame; } }
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			now = fixedNow = unscaledNow = 0;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
