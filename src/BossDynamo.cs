using UnityEngine;

/// <summary>
/// The Dynamo boss: hit points, damages, the projectile prefabs whose damage BossAllParameter
/// rewrites, and its reaction when the player runs into it. Its AI is not in src.
/// </summary>
public class BossDynamo : MonoBehaviour {

	public static BossDynamo oneThis;

	public float hitPointMax;
	public float damage_DualCannonShoot;
	public float damage_ClusterShoot;
	public float damage_PlasmaShootSlow;
	public float damage_PlasmaShootBig;
	public float damage_rush;
	public float damage_jump;
	public int BossExperiencePoint;

	public GameObject effect_railGunTrail0;
	public GameObject projectile_cluster0;
	public GameObject projectile_plasma0;
	public GameObject projectile_plasmaBig0;

	void Awake() {
		oneThis = this;
	}

	// Nothing in src calls BossDynamoSet, so the boss takes its strength from the stage level.
	void Start() {
		BossAllParameter.BossDynamoSet(theOne.oneThis.oneShooterRoot.NowStageLevel);
	}

	// Touching the boss's body hurts the player by the rush damage and knocks them back.
	public void OnCollideToPlayer(ControllerColliderHit hit) {
		theOne.oneThis.oneShooterRoot.StartHit(transform.position, 2, damage_rush, damage_rush);
	}
}
