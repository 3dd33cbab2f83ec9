// Unity engine stand-in: AndroidJavaClass and AndroidJavaObject (a device stand-in).
namespace UnityEngine
{
	public class AndroidJavaObject { }
	public class AndroidJavaClass : AndroidJavaObject { }
}
