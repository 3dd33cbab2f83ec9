using UnityEngine;

/// <summary>
/// The bot the player escorts on rescue stages.
/// </summary>
public class RescueBot : MonoBehaviour {

	public static RescueBot oneThis;
	public bool isDead;
	public bool isMetChasers;

	void Awake () {
		oneThis = this;
	}

	public void Resurrect () {
		isDead = false;
	}
}
