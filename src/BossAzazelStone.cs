using UnityEngine;

/// <summary>
/// A stone of the Azazel boss: the damage and hit points BossAllParameter copies into its prefab.
/// </summary>
public class BossAzazelStone : MonoBehaviour {

	public float myDamage;
	public float hitPointMax;
}
