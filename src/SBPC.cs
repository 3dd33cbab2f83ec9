using UnityEngine;

/// <summary>
/// The player's character model (prefab root in theOne.theSBPCs): animator, ragdoll, look
/// controllers, guns and the chest bone the camera follows, with the character's speed and noise
/// factors.
/// </summary>
public class SBPC : MonoBehaviour {

	public Animator myAnimator;
	public RagdollControl myRagdollControl;
	public HeadLookController myLookHead;
	public HeadLookController myLookLeft;
	public HeadLookController myLookRight;
	public Gun myGun_L;
	public Gun myGun_R;
	public Transform chestBoneTransform;

	public float moveSpeedMultiply = 1f;
	public float rotateSpeedMultiply = 1f;
	public float noisePerSpeed = 1f;

	public virtual float MoveSpeedMultiply () {
		return moveSpeedMultiply;
	}

	public float RotateSpeedMultiply () {
		return rotateSpeedMultiply;
	}

	/// <summary>
	/// Noise radius grows linearly with the move speed.
	/// </summary>
	public float NoiseRangeByMoveSpeed (float moveSpeed) {
		return moveSpeed * noisePerSpeed;
	}
}
