using UnityEngine;

/// <summary>
/// An enemy: its kind, hit points, gun, sight and spawn settings. StartHit takes the hit points
/// down; at zero the mob counts as one of the player's kills, drops its item and is removed.
/// </summary>
public class Mob : MonoBehaviour {

	public enum MobType {
		soldier,
		sniper,
		elite,
		zombie,
		GangFat,
		turret,
		spider,
		psoldier,
		fire,
		golam
	}

	public enum AttackType {
		melee,
		meleeF,
		dash,
		gun
	}

	public MobType myMobType;
	public bool m_bBigMob;
	public float hitPointMax = 100f;
	public float hitPoint;
	public bool isDistorted;

	public Gun myGun;
	public HeadLookController myHeadLookController;
	public Transform theTarget;
	public Vector3 theDestination;
	public float preciseTimeToTurnSight = 1f;

	// Set by the spawner.
	public int indexNumber;
	public int textureNumber;
	public int wakeNumber;
	public bool mustFakeDead;
	public theOne.GOCode myItemCode;
	public bool isInitiallyHostile;

	void Awake () {
		hitPoint = hitPointMax;
	}

	public void StartHit (float damage, AttackType attackType, Vector3 attackerPosition) {
		if (hitPoint <= 0f) {
			return;
		}
		hitPoint -= damage;
		if (hitPoint <= 0f) {
			Die();
		}
	}

	void Die () {
		theOne.oneThis.oneShooterRoot.kills++;
		if (myItemCode != theOne.GOCode.none) {
			GameObject item = (GameObject)Instantiate(theOne.oneThis.gos[(int)myItemCode], transform.position + Vector3.up * 2f, Quaternion.identity);
			item.SetActive(true);
		}
		Destroy(gameObject);
	}
}
