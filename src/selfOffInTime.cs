using UnityEngine;

/// <summary>
/// Switches its object off delay seconds after it is enabled; while disabled it waits, and enabling
/// it again starts the count anew.
/// </summary>
public class selfOffInTime : MonoBehaviour {

	public float delay = 1f;
	float offTime;

	void OnEnable () {
		offTime = Time.time + delay;
	}

	void Update () {
		if (Time.time >= offTime) {
			gameObject.SetActive(false);
		}
	}
}
