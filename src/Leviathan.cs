using UnityEngine;

/// <summary>
/// The Leviathan boss of Stage1-3: the strength BossAllParameter sets. Its AI is not in src.
/// </summary>
public class Leviathan : MonoBehaviour {

	public float maxHitPoint;
	public float damageA;
	public float damageB;
	public float damageC;
	public float evasionRate;
	public int BossExperiencePoint;

	// Called once Stage1-3 has loaded: the boss takes its strength from the stage level.
	public void Initialize() {
		BossAllParameter.LeviathanSet(this, theOne.oneThis.oneShooterRoot.NowStageLevel);
	}
}
