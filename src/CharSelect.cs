using UnityEngine;

/// <summary>
/// The title's character select (JAManager.m_pCharSelectScript): SetState shows or hides it.
/// </summary>
public class CharSelect : MonoBehaviour {

	public void SetState (bool isOn) {
		gameObject.SetActive(isOn);
	}
}
