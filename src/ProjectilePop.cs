using UnityEngine;

/// <summary>
/// A boss projectile that pops into pop0, whose damage BossAllParameter sets.
/// </summary>
public class ProjectilePop : MonoBehaviour {

	public GameObject pop0;
}
