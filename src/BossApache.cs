using UnityEngine;

/// <summary>
/// The Apache helicopter boss: the strength BossAllParameter sets. Its AI is not in src.
/// </summary>
public class BossApache : MonoBehaviour {

	public static BossApache oneThis;

	public float damage_gun;
	public float damage_rocket;
	public float hitPoint;
	public float hitPointMax;
	public float evasionRate;
	public int BossExperiencePoint;

	void Awake() {
		oneThis = this;
	}

	// The boss takes its strength from the stage level.
	void Start() {
		BossAllParameter.BossApacheSet(theOne.oneThis.oneShooterRoot.NowStageLevel);
	}
}
