// Unity engine stand-in: Application (platform, language, level loading, quit) and AsyncOperation.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// progress is 0 until the level has loaded and then 1, unlike Unity, which reports partial
		/// progress while loading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		internal override bool KeepWaiting() { return !isDone; }
	}

	public static class Application
	{
		static string pending;
		static AsyncOperation pendingOp;
		static List<string> levels = new List<string>();

		public static RuntimePlatform platform { get; private set; }
		public static SystemLanguage systemLanguage { get; private set; }
		public static string loadedLevelName { get; private set; }
		public static int targetFrameRate = -1;

		// Host side (not Unity API): what the device reports.
		public static void SetPlatform(RuntimePlatform p) { platform = p; }
		public static void SetSystemLanguage(SystemLanguage l) { systemLanguage = l; }

		// The level loads at the end of the frame: the old scene's objects are destroyed (except
		// DontDestroyOnLoad ones), Host.OnSceneLoad builds the new ones, then OnLevelWasLoaded runs.
		public static void LoadLevel(string name) { LoadLevelAsync(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			pending = name;
			return pendingOp = new AsyncOperation();
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			AsyncOperation op = pendingOp;
			pending = null;
			Host.EndScene();
			loadedLevelName = name;
			if (!levels.Contains(name)) levels.Add(name);
			if (Host.OnSceneLoad != null) Host.OnSceneLoad(name);
			// OnLevelWasLoaded gets the order in which this name was first loaded in the run (0
			// for the first), unlike Unity, which passes the scene's build index.
			Host.LevelWasLoaded(levels.IndexOf(name));
			op.isDone = true;
		}

		public static void Quit() { Host.QuitRequested = true; }

		internal static void Reset()
		{
			pending = null;
			levels.Clear();
			loadedLevelName = "";
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			targetFrameRate = -1;
		}
	}
}
