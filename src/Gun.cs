using UnityEngine;

/// <summary>
/// A gun's tuning and state, set by its owner (the player through SetParameters, or a mob or bot).
/// It fires at most once per baseShootDelay while its owner aims at a target, or blind until
/// timeTo_stopBlindShooting; the player's shots spend bullets and make noise.
/// </summary>
public class Gun : MonoBehaviour {

	public shooterRoot myShooterRoot;
	public PvPBot myPvPBot;

	public float damageMin;
	public float damageRandom;
	public float baseShootDelay;
	public float shootAccuracy;
	public float fineDistance;
	public float noiseRange;

	public float timeTo_stopBlindShooting;
	public float aimLockingTime;
	public float aimLockingTimeMax = 1f;

	Mob myMob;
	float timeToShoot;

	void Start () {
		// A mob's gun sits somewhere under the mob.
		for (Transform t = transform; t != null && myMob == null; t = t.parent) {
			myMob = t.GetComponent<Mob>();
		}
	}

	void Update () {
		Vector3 aimPosition = transform.position + transform.forward;
		bool isOnTarget = false;

		if (myShooterRoot != null) {
			shooterRoot shrt = myShooterRoot;
			// The left look's gun aims with the aim point that rapvL holds (SwapHand exchanges them).
			HeadLookController look = GetComponent<HeadLookController>();
			AimPoint ap = (look != null && look == shrt.mySBPC.myLookLeft) ? shrt.rapvL.myAP : shrt.rapvR.myAP;
			aimPosition = ap.aimPosition;
			// A hand out of shoot mode is acting; in it, the hand shoots at its lock or latch, or at
			// the other hand's while it follows that.
			isOnTarget = !ap.isActing && (ap.lockedTarget != null || ap.isLatching || ap.MustFollowOtherHand());
		} else if (myPvPBot != null) {
			// A bot's aim point is on its target once the re-target time has passed.
			if (myPvPBot.myAimPointOfMob != null) {
				aimPosition = myPvPBot.myAimPointOfMob.transform.position;
				isOnTarget = myPvPBot.myTarget != null && Time.time > myPvPBot.timeTo_reTarget;
			}
		} else if (myMob != null) {
			AimPointOfMob apm = myMob.GetComponentInChildren<AimPointOfMob>();
			if (apm != null) {
				aimPosition = apm.transform.position;
				isOnTarget = myMob.theTarget != null && apm.currentAPState == AimPointOfMob.APState.toTarget;
			}
		}

		// The lock builds while the gun stays on its target and is lost as soon as it leaves.
		if (isOnTarget) {
			aimLockingTime = Mathf.Min(aimLockingTime + Time.deltaTime, aimLockingTimeMax);
		} else {
			aimLockingTime = 0f;
		}

		if ((isOnTarget || Time.time < timeTo_stopBlindShooting) && Time.time >= timeToShoot) {
			Shoot(aimPosition);
		}
	}

	void Shoot (Vector3 aimPosition) {
		if (myShooterRoot != null) {
			// With no bullets left the player's gun does not fire.
			if (myShooterRoot.bulletsCount <= 0) {
				return;
			}
			myShooterRoot.ConsumeBullet();
			if ((float)myShooterRoot.wannaNoiseRange < noiseRange) {
				myShooterRoot.wannaNoiseRange = noiseRange;
			}
		}
		timeToShoot = Time.time + baseShootDelay;

		// shootAccuracy is the chance that a shot flies true; a missed shot hits nothing.
		if (Random.value >= shootAccuracy) {
			return;
		}
		RaycastHit hit;
		if (!Physics.Raycast(new Ray(transform.position, aimPosition - transform.position), out hit, 50f)) {
			return;
		}
		float damage = damageMin + Random.Range(0f, damageRandom);

		shooterRoot player = hit.collider.GetComponent<shooterRoot>();
		if (player != null) {
			player.killMeGun = this;
			player.StartHit(transform.position, 1, damage, damage);
			return;
		}
		if (hit.collider.attachedRigidbody == null) {
			return;
		}
		ShootableObject so = hit.collider.attachedRigidbody.GetComponent<ShootableObject>();
		if (so == null || so.myShotMaster == null) {
			return;
		}
		Mob mob = so.myShotMaster.GetComponent<Mob>();
		BossAzazel boss = so.myShotMaster.GetComponent<BossAzazel>();
		if (mob != null) {
			mob.StartHit(damage, Mob.AttackType.gun, transform.position);
		} else if (boss != null) {
			boss.HitByGun(this);
		}
	}
}
