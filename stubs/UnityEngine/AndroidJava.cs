// Unity engine stand-in: AndroidJavaClass and AndroidJavaObject (a device stand-in answering the activity, package manager and package info calls).
using System;
namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Not Unity API: the installed package the device reports; versionCode comes from ANDROID_VERSION_CODE (default 1).
		public static string packageName = "com.example.shooter";
		public static int versionCode = int.TryParse(Environment.GetEnvironmentVariable("ANDROID_VERSION_CODE"), out int v) ? v : 1;
		string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getPackageName") return (T)(object)packageName;
			if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
			if (methodName == "getPackageInfo" && (string)args[0] == packageName) return (T)(object)new AndroidJavaObject("android.content.pm.PackageInfo");
			throw new Exception("AndroidJavaException: " + className + "." + methodName);
		}

		public T Get<T>(string fieldName)
		{
			if (className == "android.content.pm.PackageInfo" && fieldName == "versionCode") return (T)(object)versionCode;
			throw new Exception("AndroidJavaException: " + className + "." + fieldName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw new Exception("AndroidJavaException: " + fieldName);
		}
	}
}
