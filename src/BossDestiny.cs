using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The Destiny boss: the strength BossAllParameter sets, and the phase and centre the player's
/// death reads. Its AI is not in src.
/// </summary>
public class BossDestiny : MonoBehaviour {

	public static int phaseNumber;
	public static Transform oneCenter;

	public float hitPointMax;
	public float evasionRate;
	public ObscuredFloat[] threeSlashDamages;
	public float chargeSlashDamage;
	public ObscuredFloat[] rushDamages;
	public float finalSlashDamage;
	public float paperDamage;
	public int BossExperiencePoint;

	// Nothing in src sets the phase or the centre: the boss registers itself in its first phase.
	void Awake() {
		oneCenter = transform;
		phaseNumber = 1;
	}

	// The boss takes its strength from the stage level.
	void Start() {
		BossAllParameter.BossDestinySet(this, theOne.oneThis.oneShooterRoot.NowStageLevel);
	}
}
