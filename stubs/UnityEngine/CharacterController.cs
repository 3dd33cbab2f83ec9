// Unity engine stand-in: CharacterController.
namespace UnityEngine
{
	public class CharacterController : Collider { }
	public class ControllerColliderHit { }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
