// Android Native plug-in stand-in (Android sharing is not rebuilt): AndroidSocialGate logs the share.
using UnityEngine;

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Debug.Log("Share intent: " + caption + " | " + message + " | " + packageNamePattern);
	}
}
