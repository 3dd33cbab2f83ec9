using UnityEngine;

/// <summary>
/// Gives its item to the player (shooterRoot.GetItem; -1 and -2 roll a random drop) and removes
/// itself, when the player walks into its trigger or the item sweep takes it.
/// </summary>
public class TriggerDo : MonoBehaviour {

	public int itemCode = -1;

	void OnTriggerEnter (Collider other) {
		if (other.gameObject == theOne.oneThis.oneShooterRoot.gameObject) {
			DoDo();
		}
	}

	public void DoDo () {
		theOne.oneThis.oneShooterRoot.GetItem(itemCode);
		Destroy(gameObject);
	}
}
