using UnityEngine;

/// <summary>
/// Turns a bone (head or arm) toward a world target after animation, plus an euler offset.
/// </summary>
public class HeadLookController : MonoBehaviour {

	public Vector3 target;
	public Vector3 lastTransformOffset;
	public Gun myGun;

	void LateUpdate () {
		transform.rotation = Quaternion.LookRotation(target - transform.position) * Quaternion.Euler(lastTransformOffset);
	}
}
