using UnityEngine;

/// <summary>
/// A gun's tuning and state, set by its owner (the player through SetParameters, or a mob or bot).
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
}
