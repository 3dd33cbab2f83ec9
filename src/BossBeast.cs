using UnityEngine;

/// <summary>
/// The Beast boss: damages, its move direction and the horn the bitten player hangs from. Its AI
/// is not in src.
/// </summary>
public class BossBeast : MonoBehaviour {

	public static BossBeast oneThis;

	public float maxHitPoint;
	public float damageA;
	public float damageB;
	public float evasionRate;
	public float berserkCunningRate;
	public int BossExperiencePoint;
	public Vector3 moveDirection;
	public Transform myHorn;

	void Awake() {
		oneThis = this;
	}

	// Nothing in src calls BossBeastSet, so the boss takes its damages from the stage level.
	void Start() {
		BossAllParameter.BossBeastSet(theOne.oneThis.oneShooterRoot.NowStageLevel);
	}
}
