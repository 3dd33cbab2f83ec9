/*
 * Holds inspector-assigned string arrays, one per achievement category, plus a single leaderboard
 * identifier; the component does no work of its own, since Start is empty and other code reads
 * these public fields.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Achievements : MonoBehaviour {

	public string[] StageClearCode;
	public string[] StageHiddenCode;
	public string[] FlyingKickCode;
	public string[] KnockOutCode;
	public string[] EvadeSnipeCode;
	public string[] BarrelCode;
	public string[] ExplosionCode;
	public string[] GrenadeCode;
	public string[] BackAttackCode;
	public string[] BungieCode;
	public string[] ChangeGripCode;
	public string[] VictimAllKillCode;
	public string[] LevelMaxCode;
	public string[] OutOfAmmoCode;

	public string[] UpgradeCodes;
	public string[] ContinueCodes;
	public string[] AbyssCodes;
	public string[] EndingCodes;
	public string AbyssLeaderboard;

	void Start ()
	{
	}
}
