using UnityEngine;

/// <summary>
/// The "BossStart" event after the Leviathan intro.
/// </summary>
public class EAP_Axis21 : MonoBehaviour {

	// The intro took the player off stage, out of control and hid the play panel, and nothing
	// else in src gives them back: the fight starts by returning all three.
	public void Do() {
		shooterRoot sr = theOne.oneThis.oneShooterRoot;
		sr.isOnStage = true;
		sr.OutControl(false);
		sr.panel__Play.StartFadeNGUIPanel(1f, 2f, false);
	}
}
