using UnityEngine;

/// <summary>
/// A stage built at random (Abyss rooms, PvP); its floor is the area `size` centred on this object.
/// stageLevel is the level the current stage plays at; exitDoor caches the Abyss room's exit door.
/// </summary>
public class RandomStage : MonoBehaviour {

	public static RandomStage oneThis;
	public static int stageLevel;
	public static GameObject exitDoor;
	public Vector3 size = new Vector3(40f, 0f, 40f);

	// An Abyss room plays at its own level, set before the bosses in it take their strength.
	void Awake () {
		oneThis = this;
		if (theOne.oneThis.oneShooterRoot.GameMode == shooterRoot.ENUMgameMode.Abyss) {
			theOne.oneThis.oneShooterRoot.SetStageLevelDungeon(stageLevel);
		}
	}

	// The exit door is this room's (none when it has no Exit), never one left from the previous room.
	void Start () {
		GameObject exit = GameObject.Find("Exit");
		exitDoor = exit != null ? exit.transform.Find("door").gameObject : null;
	}

	/// <summary>
	/// A random floor point at least distances[i] away from each others[i]; after 30 tries, the last.
	/// </summary>
	public Vector3 RandomPositionB (Transform[] others, float[] distances) {
		Vector3 point = transform.position;
		for (int tries = 0; tries < 30; tries++) {
			point = transform.position + new Vector3(Random.Range(-0.5f, 0.5f) * size.x, 0f, Random.Range(-0.5f, 0.5f) * size.z);
			int i = 0;
			while (i < others.Length && Vector3.Distance(point, others[i].position) >= distances[i]) {
				i++;
			}
			if (i == others.Length) {
				break;
			}
		}
		return point;
	}

	/// <summary>
	/// A random point min to max away from center, at center's height, kept on the floor.
	/// </summary>
	public Vector3 RandomPositionC (Vector3 center, float min, float max) {
		float angle = Random.Range(0f, 2f * Mathf.PI);
		Vector3 point = center + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * Random.Range(min, max) - transform.position;
		point.x = Mathf.Clamp(point.x, -size.x / 2f, size.x / 2f);
		point.z = Mathf.Clamp(point.z, -size.z / 2f, size.z / 2f);
		return transform.position + point;
	}
}
