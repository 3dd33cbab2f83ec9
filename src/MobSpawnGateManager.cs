using UnityEngine;

/// <summary>
/// Holds the spawn gates under it. A closing gate is unparented first, so a reset leaves it out.
/// </summary>
public class MobSpawnGateManager : MonoBehaviour {

	public static MobSpawnGateManager oneThis;
	public MobSpawnGate[] myMobSpawnGates;

	void Awake () {
		oneThis = this;
	}

	/// <summary>
	/// Gathers the gates still under this object and returns how many remain.
	/// </summary>
	public int ResetMyMobSpawnGates () {
		myMobSpawnGates = GetComponentsInChildren<MobSpawnGate>();
		return myMobSpawnGates.Length;
	}
}
