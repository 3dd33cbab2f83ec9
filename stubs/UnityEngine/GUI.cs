// Unity engine stand-in: GUI and GUIStyle.
namespace UnityEngine
{
	public static class GUI { }
	public class GUIStyle { }
}
