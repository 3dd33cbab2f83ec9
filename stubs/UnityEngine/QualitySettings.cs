// Unity engine stand-in: QualitySettings.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level;

		public static int masterTextureLimit;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// applyExpensiveChanges is ignored here; Unity uses it to decide whether to apply costly
		/// changes such as anti-aliasing.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }

		internal static void Reset() { level = 0; masterTextureLimit = 0; }
	}
}
