using UnityEngine;

/// <summary>
/// A thrown grenade: it explodes at timeToBang or on reaching wannaBangPosition, whichever is
/// first.
/// </summary>
public class Grenade : MonoBehaviour {

	public Vector3 wannaBangPosition;
	public float timeToBang;

	void Update () {
		if (Time.time >= timeToBang || Vector3.Distance(transform.position, wannaBangPosition) < 0.5f) {
			GameObject effect = (GameObject)Instantiate(theOne.oneThis.effect_explosionSmall_original, transform.position, Quaternion.identity);
			effect.SetActive(true);
			Destroy(gameObject);
		}
	}
}
