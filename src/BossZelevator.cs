using UnityEngine;
using System.Collections;

/// <summary>
/// The Zelevator boss: its hit points, and the fall kill the player's fall check starts while it
/// is alive. Its AI is not in src.
/// </summary>
public class BossZelevator : MonoBehaviour {

	public static BossZelevator oneThis;

	public float hitPoint;
	public float hitPointMax;

	void Awake() {
		oneThis = this;
	}

	// Nothing in src calls BossZelevatorSet or fills hitPoint, so the boss takes its strength
	// from the stage level and starts at full health.
	void Start() {
		BossAllParameter.BossZelevatorSet(theOne.oneThis.oneShooterRoot.NowStageLevel);
		hitPoint = hitPointMax;
	}

	// A player who falls off the boss's platform dies.
	public IEnumerator FallKill() {
		theOne.oneThis.oneShooterRoot.StartHit(transform.position, 0, 0f, 0f);
		yield break;
	}
}
