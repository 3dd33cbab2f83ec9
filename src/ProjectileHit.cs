using UnityEngine;

/// <summary>
/// A boss projectile's hit: the damage BossAllParameter copies into its prefab.
/// </summary>
public class ProjectileHit : MonoBehaviour {

	public float damage;
}
