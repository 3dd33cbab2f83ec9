using UnityEngine;

/// <summary>
/// Holds the PvP bots placed under it.
/// </summary>
public class PvPBotsManager : MonoBehaviour {

	public static PvPBotsManager oneThis;
	public PvPBot[] allPvPBots;

	void Awake () {
		oneThis = this;
	}

	void Start () {
		allPvPBots = GetComponentsInChildren<PvPBot>();
	}
}
