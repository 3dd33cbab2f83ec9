using UnityEngine;

/// <summary>
/// Keeps the stage's mobs in fixed-size groups (a destroyed mob frees its slot) and tells whether
/// the stage is at peace.
/// </summary>
public class MobsManager : MonoBehaviour {

	/// <summary>
	/// No peace before this time (a thrown grenade holds it off for a second).
	/// </summary>
	public static float timeToPeace;

	public int[] groupSizes = {20, 20};
	Transform[][] groups;

	public bool isFinishedSpawn;
	public float FinishedTime;

	void Awake () {
		theOne.oneThis.oneMobsManager = this;
		groups = new Transform[groupSizes.Length][];
		for (int i = 0; i < groupSizes.Length; i++) {
			groups[i] = new Transform[groupSizes[i]];
		}
	}

	public int CountEmptyArray (int group) {
		int count = 0;
		for (int i = 0; i < groups[group].Length; i++) {
			if (groups[group][i] == null) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Puts the mob in the group's first free slot and returns its index, or -1 when full.
	/// </summary>
	public int AddMobB (Transform mob, int group) {
		for (int i = 0; i < groups[group].Length; i++) {
			if (groups[group][i] == null) {
				groups[group][i] = mob;
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// True when no mob is left in the scene and timeToPeace has passed.
	/// </summary>
	public bool IsPeace () {
		return Time.time >= timeToPeace && FindObjectOfType<Mob>() == null;
	}
}
