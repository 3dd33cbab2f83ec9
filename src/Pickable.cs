using UnityEngine;

/// <summary>
/// A collider the player can pick (touch or walk up to); the pick is passed on to the receiver.
/// </summary>
public class Pickable : MonoBehaviour {

	public GameObject receiver;

	/// <summary>
	/// Sends "OnPicked" to the receiver; true means the pick was used.
	/// </summary>
	public bool SendPick () {
		receiver.SendMessage("OnPicked");
		return true;
	}
}
