// Unity engine stand-in: Physics, colliders and raycast hits.
namespace UnityEngine
{
	public static class Physics { }
	public struct RaycastHit { }
	public class Collider : Component { }
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }
}
