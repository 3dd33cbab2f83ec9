// Unity engine stand-in: PlayerPrefs, kept in the file Host.PrefsPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> All()
		{
			if (values == null)
				values = File.Exists(Host.PrefsPath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Host.PrefsPath)) : new Dictionary<string, JsonElement>();
			return values;
		}

		/// <summary>
		/// Each set writes the whole file at once through Save; Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { All()[key] = JsonSerializer.SerializeToElement(value); Save(); }
		static bool Get(string key, JsonValueKind kind, out JsonElement e) { return All().TryGetValue(key, out e) && e.ValueKind == kind; }

		public static void SetInt(string key, int value) { Set(key, new[] { value }); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		// Ints are kept as one-element arrays so that they stay apart from floats.
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { JsonElement e; return Get(key, JsonValueKind.Array, out e) ? e[0].GetInt32() : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { JsonElement e; return Get(key, JsonValueKind.Number, out e) ? e.GetSingle() : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { JsonElement e; return Get(key, JsonValueKind.String, out e) ? e.GetString() : defaultValue; }

		public static bool HasKey(string key) { return All().ContainsKey(key); }
		public static void DeleteKey(string key) { All().Remove(key); Save(); }
		public static void DeleteAll() { All().Clear(); Save(); }
		public static void Save() { File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(All())); }

		internal static void Reset()
		{
			values = null;
			if (!Host.KeepPrefs) File.Delete(Host.PrefsPath);
		}
	}
}
