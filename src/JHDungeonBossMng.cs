using UnityEngine;

/// <summary>
/// The random dungeon's boss manager; the player destroys it when leaving the stage.
/// </summary>
public class JHDungeonBossMng : MonoBehaviour {

	public static JHDungeonBossMng I;

	void Awake() {
		I = this;
	}
}
