using UnityEngine;

/// <summary>
/// Gives its item to the player (shooterRoot.GetItem; -1 rolls a random drop) and removes itself.
/// </summary>
public class TriggerDo : MonoBehaviour {

	public int itemCode = -1;

	public void DoDo () {
		theOne.oneThis.oneShooterRoot.GetItem(itemCode);
		Destroy(gameObject);
	}
}
