// Unity engine stand-in: UnityEngine.Cloud.Analytics (logs the SDK start and each event, and keeps them) and the UnityEngine.SocialPlatforms namespace.
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		// Not Unity API: the app id started with and the events sent, for the host and the tests.
		public static string appId;
		public static List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static void StartSDK(string appId)
		{
			UnityAnalytics.appId = appId;
			Debug.Log("Analytics started: " + appId);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			Debug.Log("Analytics event " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
namespace UnityEngine.SocialPlatforms { }
