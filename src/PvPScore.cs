using UnityEngine;

/// <summary>
/// PvP scoreboard. Slot 0 is the player (scores[0] = lives left), 1 the friend bot, 2 PvPBotA and
/// 3 PvPBotB.
/// </summary>
public class PvPScore : MonoBehaviour {

	public static PvPScore oneThis;
	public int[] scores = new int[4];
	public int[] kills = new int[4];
	public UILabel[] labels;

	void Awake () {
		oneThis = this;
	}

	/// <summary>
	/// Each label shows its slot's "score / kills".
	/// </summary>
	public void SetLabel () {
		for (int i = 0; i < labels.Length; i++) {
			labels[i].text = scores[i] + " / " + kills[i];
		}
	}
}
