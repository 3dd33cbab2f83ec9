// Google Play OBB downloader plug-in stand-in: the main expansion file's path comes from ANDROID_OBB_MAIN_PATH (null when unset, as when no OBB is there).
using System;

public static class GooglePlayDownloader
{
	public static string GetMainOBBPath(string expansionFilePath) { return Environment.GetEnvironmentVariable("ANDROID_OBB_MAIN_PATH"); }
}
