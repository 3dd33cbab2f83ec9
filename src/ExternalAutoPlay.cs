using UnityEngine;

/// <summary>
/// A scripted step kept in a stage: Do hands the player's autoplay ("external") the coroutine
/// coroutineName of target and starts it.
/// </summary>
public class ExternalAutoPlay : MonoBehaviour {

	public MonoBehaviour target;
	public string coroutineName;

	public void Do () {
		shooterRoot player = theOne.oneThis.oneShooterRoot;
		player.externalAutoPlay = target;
		player.externalAutoPlayName = coroutineName;
		player.StartAutoPlay("external");
	}
}
