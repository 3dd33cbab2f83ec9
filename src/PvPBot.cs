using UnityEngine;

/// <summary>
/// A PvP opponent or friend: a character model, a nickname and the target it aims at.
/// </summary>
public class PvPBot : MonoBehaviour {

	public bool isFriend;
	public string myNickName;
	public SBPC mySBPC;
	public AimPointOfMob myAimPointOfMob;
	public Transform myTarget;
	public float timeTo_reTarget;

	/// <summary>
	/// A dash kick knocks the bot 1 unit away from the attacker and delays its re-target by 1 s.
	/// </summary>
	public void StartHitByDashAttack (Vector3 attackerPosition) {
		Vector3 away = transform.position - attackerPosition;
		away.y = 0f;
		transform.position += away.normalized;
		timeTo_reTarget = Time.time + 1f;
	}
}
