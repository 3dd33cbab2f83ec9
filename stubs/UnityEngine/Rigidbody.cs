// Unity engine stand-in: Rigidbody.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public class Rigidbody : Component { }
}
