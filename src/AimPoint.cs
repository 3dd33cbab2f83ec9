/*
 * Computes one aim point and direction per instance; the left, right and head instances are
 * reached through shrt.apL, shrt.apR and shrt.apH. Each frame Update ranks the active mode, sets
 * aimPosition for it, then derives aimDirection from the position relative to the parent of
 * shrt.rapvH. The head instance averages the two hands' directions instead. A hand also reads the
 * other hand's lock, latch and position, so the instances depend on one another. Start must assign
 * shrt before Update runs.
 */
using UnityEngine;

public class AimPoint : MonoBehaviour {
	
	
	private shooterRoot shrt;
	
	internal bool isActing;
	public Vector3 actingPositionOffset;
	
	internal Vector3 aimPosition = Vector3.one;
	internal Vector3 aimDirection = Vector3.one;
	
	internal ShootableObject lockedTarget;
	
	internal bool isLatching;
	internal Vector3 latchingPosition;
	internal bool isPading;
	internal Vector3 padingPosition;
	
	
	
	Vector3 headDirection;
	
	float timeToAllowFollow;
	
	// Use this for initialization
	void Start () {
		
		shrt = theOne.oneThis.oneShooterRoot;
		
	}
	
	/// <summary>
	/// The first matching test wins, so an acting hand ignores its lock, and the head instance
	/// never enters lock, latch or pad modes.
	/// </summary>
	int SetCodeNumber() {
		
		if (isActing) {
			return 1;
		}
		
		if (this==shrt.apH) {
			return 2;
		}
		
		if (lockedTarget!=null) {
			return 3;
		}
		
		
		if (isLatching) {
			return 4;
		}
		if (isPading) {
			return 5;
		}
		
		if (MustFollowOtherHand()) {
			return 7;
		}
		
		return 8;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Until the shooter root has mySBPC, the frame is skipped and the aim keeps its last
		// values.
		if (shrt.mySBPC==null) {return;}
		
		int code = SetCodeNumber();
		
		switch (code) {
			
		case 0:
			break;
		case 1:
			
			aimPosition = shrt.transform.TransformPoint(actingPositionOffset);
			
			break;
			
		case 2:
			break;
			
		case 3:
			
			aimPosition = lockedTarget.MyShotPoint();
		
			// Following the other hand stays off for 0.5 s after a lock ends; a lock dropped at
			// t=10 allows following from t=10.5.
			timeToAllowFollow = Time.time+0.5f;
			
			break;
			
		case 4:
			aimPosition = latchingPosition;
			
			timeToAllowFollow = Time.time+1f;
			
			break;
			
		// Padding leaves timeToAllowFollow unchanged, so following can begin as soon as padding
		// ends.
		case 5:
			aimPosition = padingPosition;
			
		
			break;
			
			
		case 7:
			
			aimPosition  = FollowOtherHand();
			
			break;
			
		case 8:
			
			
			break;
			
		default:
			
			break;
			
		}
		
		switch (code) {
		
		case 2:
		
			// The halfway lerp, once normalized, gives the direction of the sum of both hands'
			// directions.
			headDirection = Vector3.Lerp(shrt.apL.aimDirection, shrt.apR.aimDirection, 0.5f).normalized;
		
			if (shrt.mySBPC.myLookLeft!=null && shrt.mySBPC.myLookRight!=null) {
				
				// With both look controllers present, upward pitch is capped: (0,0.6,0.8) becomes
				// (0,0.2,0.8), which is not renormalized.
				headDirection.y = Mathf.Min(headDirection.y, 0.2f);
				
			}
		
			aimDirection = headDirection;
		
			aimPosition =shrt.rapvH.transform.parent.position+ aimDirection*4f;
			break;
			
		
		case 8:
			
			// Idle keeps the previous direction and places the point 4 units ahead; aimDirection
			// starts as Vector3.one, not a unit vector.
			aimPosition = shrt.rapvH.transform.parent.position + aimDirection*4;
			
			break;
				
		default:
			
			aimDirection = (aimPosition - shrt.rapvH.transform.parent.position).normalized;
			break;
			
		}
		
	
		
		
		// Runs only when a lock exists but a higher mode won. A set isLockOnTesting absorbs one
		// such frame by clearing the flag instead of calling LockOffMe.
		if (lockedTarget!=null && code!=3) {
			
			if (shrt.isLockOnTesting) {
				shrt.isLockOnTesting = false;
			
			} else {
				lockedTarget.LockOffMe();
			}
			
		}
		
	}
	
	
	
	/// <summary>
	/// True once the grace time has passed and the other hand is locked or latching; any instance
	/// other than apL treats apL as its other hand.
	/// </summary>
	internal bool MustFollowOtherHand () {
		if (Time.time<timeToAllowFollow) {
			return false;
		}
		
		AimPoint otherAP;
		
		if (this == shrt.apL) {
			otherAP = shrt.apR;
		} else {
			otherAP = shrt.apL;
		}
		
		if(otherAP.lockedTarget!=null) {
			return true;
			
		}
		
		if (otherAP.isLatching) {

			return true;
		}
		
		
		return false;
		
	}
	
	
	/// <summary>
	/// Reads the other hand's aimPosition, which is this frame's or last frame's depending on which
	/// component updated first.
	/// </summary>
	Vector3 FollowOtherHand(){
		
		if (this == shrt.apL) {
			
			return shrt.apR.aimPosition;
			
		}
		
		return shrt.apL.aimPosition;
	}
	
}
