using UnityEngine;

/// <summary>
/// A boss projectile's hit: the damage BossAllParameter copies into its prefab.
/// </summary>
public class ProjectileHit_BossDynamo : MonoBehaviour {

	public float damage;
}
