using UnityEngine;

/// <summary>
/// The hard-mode toggle of the stage-select menu: a click flips shooterRoot.HardMode, which is
/// allowed only on a stage already cleared (below the unlock limit); checkMark shows the choice.
/// </summary>
public class ButtonDifficulty : MonoBehaviour {

	public static ButtonDifficulty BD;
	public GameObject checkMark;

	void Awake () {
		BD = this;
	}

	void OnClick () {
		theOne.oneThis.oneShooterRoot.HardMode = !theOne.oneThis.oneShooterRoot.HardMode;
		SetToggle();
	}

	public void SetToggle () {
		shooterRoot player = theOne.oneThis.oneShooterRoot;
		if (player.stageLevelLimit <= player.nowStageNumber) {
			player.HardMode = false;
		}
		checkMark.SetActive(player.HardMode);
	}
}
