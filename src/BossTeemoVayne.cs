using UnityEngine;

/// <summary>
/// The TeemoVayne boss: the hit points, gun and damages BossAllParameter sets. Its AI is not in src.
/// </summary>
public class BossTeemoVayne : MonoBehaviour {

	public static BossTeemoVayne oneThis;

	public float hitPointMax;
	public Gun myGun;
	public float damagePhaseBall;
	public float damageMushroomMine;
	public float evasionRate;
	public int BossExperiencePoint;

	void Awake() {
		oneThis = this;
	}

	// The boss takes its strength from the stage level.
	void Start() {
		BossAllParameter.BossTeemoVayneSet(theOne.oneThis.oneShooterRoot.NowStageLevel);
	}
}
