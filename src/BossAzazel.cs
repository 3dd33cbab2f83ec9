using UnityEngine;

/// <summary>
/// The Azazel boss: hit points, damages, the prefabs whose damage BossAllParameter rewrites,
/// and its HP bar. Its AI is not in src.
/// </summary>
public class BossAzazel : MonoBehaviour {

	public static BossAzazel oneThis;

	public float hitPoint;
	public float hitPointMax;
	public float damage_thinLaser;
	public float damage_bigLaser;
	public float damage_forceField;
	public float damage_handShoot;
	public float damage_stone;
	public float hitPointMax_stone;
	public float damage_spear;

	public GameObject projectile0;
	public GameObject stone0;
	public GameObject laserTrailExplosion0;

	public UISprite myHPUIFill;
	public UILabel myHPUILabel;

	void Awake() {
		oneThis = this;
	}

	// Nothing in src calls BossAzazelSet, so the boss takes its strength from the stage level
	// and starts at full health.
	void Start() {
		BossAllParameter.BossAzazelSet(theOne.oneThis.oneShooterRoot.NowStageLevel);
		hitPoint = hitPointMax;
	}

	// A shot takes the gun's damage off the hit points; null only refreshes the HP bar.
	public void HitByGun(Gun gun) {
		if (gun != null) {
			hitPoint = Mathf.Max(0f, hitPoint - (gun.damageMin + Random.Range(0f, gun.damageRandom)));
		}
		myHPUIFill.fillAmount = hitPoint / hitPointMax;
		myHPUILabel.text = (int)hitPoint + "/" + (int)hitPointMax;
	}
}
