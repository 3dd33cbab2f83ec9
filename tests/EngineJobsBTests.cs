using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

// Jobs J4, J7, J8, J9, J11, J12: the engine-only scripts on the stand-in's loop (J12 in the start's first scene).
public class EngineJobsBTests
{
	/// <summary>
	/// The child is parented before the component is added, so a script that looks up its first
	/// child finds it.
	/// </summary>
	static T Make<T>(string name, bool withChild) where T : Component
	{
		GameObject go = new GameObject(name);
		if (withChild) new GameObject("child").transform.parent = go.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Folds an Euler angle to its distance from zero, so 359.5 reads as 0.5 and a recentred pivot
	/// passes.
	/// </summary>
	static float Angle(float a) { return Mathf.Abs(Mathf.DeltaAngle(0f, a)); }

	[Fact]
	public void J4_CameraTiltFollowsTheSensorAndRecentresForOneSecond()
	{
		Host.Reset();
		CameraTilt tilt = Make<CameraTilt>("CameraPivot", true);
		Transform child = tilt.transform.GetChild(0);
		Host.RunFrames(1);
		// Sensor x 1 against baseline 0: the baseline trails to 0.4, offset 0.6 x 50 = 30; y 0.5 x 50 = 25.
		Input.SetAcceleration(new Vector3(1f, 0.5f, 0f));
		Host.RunSeconds(2f);
		Assert.InRange(child.localEulerAngles.y, 29.5f, 30.5f);
		Assert.InRange(tilt.transform.localEulerAngles.x, 24.5f, 25.5f);
		tilt.StartResetASecond();
		Host.RunSeconds(0.5f);
		// A second call halfway through must not restart the reset. The check below falls 0.95 s
		// after the first call.
		tilt.StartResetASecond();
		Host.RunSeconds(0.45f);
		Assert.True(Angle(child.localEulerAngles.y) < 1f && Angle(tilt.transform.localEulerAngles.x) < 1f);
		// The repeat did not lengthen the reset: 1.3 s after the first call the sensor tilts again.
		Host.RunSeconds(0.35f);
		Input.SetAcceleration(new Vector3(1.5f, 0.5f, 0f));
		Host.RunSeconds(0.15f);
		Assert.True(child.localEulerAngles.y > 5f);
	}

	[Fact]
	public void J7_RedFlashFadesToBlackThenHidesAtMostOncePerSecond()
	{
		Host.Reset();
		ScouterRect scouter = Make<ScouterRect>("ScouterRect", true);
		MeshRenderer rect = scouter.transform.GetChild(0).gameObject.AddComponent<MeshRenderer>();
		Host.RunFrames(1);
		Assert.False(rect.enabled);
		scouter.StartRedRect();
		Assert.True(rect.enabled);
		Host.RunSeconds(0.2f);
		// 0.2 s in, red is about half way to black; by 0.45 s the rect is hidden and left pure
		// black.
		Assert.InRange(rect.material.GetColor("_TintColor").r, 0.45f, 0.55f);
		Host.RunSeconds(0.25f);
		Assert.False(rect.enabled);
		Assert.Equal(Color.black, rect.material.GetColor("_TintColor"));
		// Within a second of the last flash the call is ignored; 0.6 s later, 1.05 s after it, it
		// shows again.
		scouter.StartRedRect();
		Assert.False(rect.enabled);
		Host.RunSeconds(0.6f);
		scouter.StartRedRect();
		Assert.True(rect.enabled);
	}

	[Fact]
	public void J8_EditorFreeFlyMovesWithKeysAndZoomButtons()
	{
		Host.Reset();
		Application.SetPlatform(RuntimePlatform.WindowsEditor);
		SimplePlayer player = Make<SimplePlayer>("Player", true);
		Input.SetKey(KeyCode.W, true);
		Host.RunSeconds(1f);
		// W alone covers about 4 units a second; Space adds about 16 in the next second, reaching
		// 20.
		Assert.InRange(player.transform.position.z, 3.9f, 4.1f);
		Input.SetKey(KeyCode.Space, true);
		Host.RunSeconds(1f);
		Assert.InRange(player.transform.position.z, 19.8f, 20.2f);
		Input.SetKey(KeyCode.W, false);
		GUI.SetHeld("zoom in");
		Host.RunSeconds(0.5f);
		GUI.SetHeld(null);
		Assert.True(Vector3.Distance(new Vector3(0f, -20f, 20f), player.transform.GetChild(0).localPosition) < 0.5f);
	}

	[Fact]
	public void J9_RigidbodyMoverAcceleratesToThreeAndStopsWithoutKeys()
	{
		Host.Reset();
		PlayerCharacterMove_130708test mover = Make<PlayerCharacterMove_130708test>("Mover", false);
		Rigidbody body = mover.gameObject.AddComponent<Rigidbody>();
		Input.SetKey(KeyCode.W, true);
		Host.RunSeconds(1f);
		Vector3 v = body.velocity;
		// The speed reaches 3 within a second and overshoots by at most one step; with no side key
		// x stays exactly 0.
		Assert.InRange(v.z, 3f, 3.21f);
		Assert.Equal(0f, v.x);
		Input.SetKey(KeyCode.W, false);
		Host.RunFrames(3);
		Assert.Equal(0f, body.velocity.z);
	}

	class CullingProbe : MonoBehaviour
	{
		public bool reversedInRender;
		void OnPreRender() { reversedInRender = GL.invertCulling; }
	}

	[Fact]
	public void J11_MirrorCameraReversesCullingOnlyWhileRenderingAndTargetsTheReflection()
	{
		Host.Reset();
		Make<MirrorReflection>("Mirror", false);
		Camera cam = Make<Camera>("ReflectionCamera", false);
		cam.gameObject.AddComponent<ReflectionCameraControl>();
		CullingProbe probe = cam.gameObject.AddComponent<CullingProbe>();
		Host.RunFrames(1);
		// The probe reads invertCulling during the render, and the flag must be back off once the
		// frame is done.
		Assert.True(probe.reversedInRender);
		Assert.False(GL.invertCulling);
		Assert.True(cam.targetTexture != null && cam.targetTexture == MirrorReflection.m_ReflectionTexture);
	}

	[Fact]
	public void J12_AnalyticsStartsWithTheAppId()
	{
		Program.Boot();
		Host.RunFrames(1);
		Assert.Equal("YOUR_UNITY_ANALYTICS_APP_ID", UnityAnalytics.appId);
	}
}
