// Unity engine stand-in: Camera (perspective maths from the transform, fieldOfView and the screen; nothing is drawn).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Scene())
					if (go.activeInHierarchy && go.tag == "MainCamera" && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}

		// Half the view's height and width at distance 1.
		float HalfHeight() { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		float HalfWidth() { return HalfHeight() * Screen.width / Screen.height; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(0.5f + 0.5f * p.x / (p.z * HalfWidth()), 0.5f + 0.5f * p.y / (p.z * HalfHeight()), p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = new Vector3((position.x / Screen.width * 2f - 1f) * HalfWidth(), (position.y / Screen.height * 2f - 1f) * HalfHeight(), 1f);
			return new Ray(transform.position + transform.rotation * d * nearClipPlane, transform.rotation * d);
		}

		// The camera's scripts get OnPreRender and OnPostRender around the (empty) drawing; the frame loop renders each enabled camera after LateUpdate.
		internal void Render()
		{
			SendMessage("OnPreRender", null, SendMessageOptions.DontRequireReceiver);
			SendMessage("OnPostRender", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
