using UnityEngine;

/// <summary>
/// A barrel the player can hide in: picking it (Pickable sends "OnPicked") starts the hiding.
/// </summary>
public class MvO_Barrel : MonoBehaviour {

	public Collider[] myColliders;

	void OnPicked () {
		theOne.oneThis.oneShooterRoot.StartHideInObject(this);
	}

	/// <summary>
	/// A small random wobble, called each frame while the hidden player moves.
	/// </summary>
	public void StartShakeMe () {
		transform.localRotation = Quaternion.Euler(Random.Range(-5f, 5f), 0f, Random.Range(-5f, 5f));
	}
}
