using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The SDK starts with whatever id is set here, so this value must be replaced per project.
		string appId = "YOUR_UNITY_ANALYTICS_APP_ID";
		
		UnityAnalytics.StartSDK(appId);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
