using UnityEngine;

/// <summary>
/// The pivot that really turns toward an aim point (head, left or right hand). It registers as the
/// player's rapvH, rapvL or rapvR by the name of the aim point it starts with, and keeps its yaw
/// relative to the player's body.
/// </summary>
public class RealAimPointPivot : MonoBehaviour {

	public AimPoint myAP;
	public float angle_relativeRoot;
	shooterRoot shrt;

	void Start () {
		shrt = theOne.oneThis.oneShooterRoot;
		if (myAP.name == "AimPoint(H)") {
			shrt.rapvH = this;
		} else if (myAP.name == "AimPoint(L)") {
			shrt.rapvL = this;
		} else {
			shrt.rapvR = this;
		}
	}

	/// <summary>
	/// Signed yaw of the pivot minus the body's, in -180..180; negative means the aim is to the
	/// body's left.
	/// </summary>
	void Update () {
		transform.rotation = Quaternion.LookRotation(myAP.aimPosition - transform.position);
		float relativeYaw = transform.eulerAngles.y - shrt.transform.eulerAngles.y;
		if (relativeYaw > 180f) {
			relativeYaw -= 360f;
		} else if (relativeYaw < -180f) {
			relativeYaw += 360f;
		}
		angle_relativeRoot = relativeYaw;
	}
}
