using UnityEngine;

/// <summary>
/// A body that can be shot and locked on (tag "ShootableObject", on the rigidbody's GameObject);
/// myShotMaster is the mob, bot or boss it belongs to.
/// </summary>
public class ShootableObject : MonoBehaviour {

	public Transform myShotMaster;
	public bool isLockable = true;

	public bool IsLockable () {
		return isLockable && enabled;
	}

	/// <summary>
	/// Locks the left (side -1) or right hand's aim point on this; false when not lockable.
	/// </summary>
	public bool LockOnMe (int side) {
		if (!IsLockable()) {
			return false;
		}
		shooterRoot shrt = theOne.oneThis.oneShooterRoot;
		if (side < 0) {
			shrt.apL.lockedTarget = this;
		} else {
			shrt.apR.lockedTarget = this;
		}
		return true;
	}

	/// <summary>
	/// Releases this from every hand that holds it.
	/// </summary>
	public void LockOffMe () {
		shooterRoot shrt = theOne.oneThis.oneShooterRoot;
		if (shrt.apL.lockedTarget == this) {
			shrt.apL.lockedTarget = null;
		}
		if (shrt.apR.lockedTarget == this) {
			shrt.apR.lockedTarget = null;
		}
	}

	/// <summary>
	/// The release used just before a hand locks another target.
	/// </summary>
	public void LockOffMeB () {
		LockOffMe();
	}

	public Vector3 MyShotPoint () {
		return transform.position;
	}
}
