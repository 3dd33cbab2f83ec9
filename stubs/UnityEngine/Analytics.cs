// Unity engine stand-in: UnityEngine.Cloud.Analytics and UnityEngine.SocialPlatforms.
namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics { }
}
namespace UnityEngine.SocialPlatforms { }
