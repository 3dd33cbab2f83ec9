using UnityEngine;

/// <summary>
/// The Pang boss (the demon king's head): the strength BossAllParameter sets. Its AI is not in src.
/// </summary>
public class BossPang : MonoBehaviour {

	public float damage;
	public float hitPoint;
	public float hitPointMax;
	public float evasionRate;
	public int BossExperiencePoint;

	// The boss takes its strength from the stage level.
	void Start() {
		BossAllParameter.BossPangSet(this, theOne.oneThis.oneShooterRoot.NowStageLevel);
	}
}
