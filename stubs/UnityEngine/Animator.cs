// Unity engine stand-in: Animator and Animation.
namespace UnityEngine
{
	public class Animator : Behaviour { }
	public class Animation : Behaviour { }
}
