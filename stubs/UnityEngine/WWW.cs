// Unity engine stand-in: WWW.
namespace UnityEngine
{
	public class WWW { }
}
