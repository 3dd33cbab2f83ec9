using UnityEngine;

/// <summary>
/// A spawn gate under "Mobs"; the player closes it (shooterRoot.StartCloseSpawnGate) and gets
/// its item.
/// </summary>
public class MobSpawnGate : MonoBehaviour {

	public theOne.GOCode itemCode;
}
