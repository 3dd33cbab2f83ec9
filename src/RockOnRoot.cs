using UnityEngine;

/// <summary>
/// The title's weapon lock-on display: one object per weapon, each with its Label_weaponA..D.
/// </summary>
public class RockOnRoot : MonoBehaviour {

	public GameObject[] m_pRockOn_Src;

	/// <summary>
	/// Takes the display down once its labels have faded out (0.1 s).
	/// </summary>
	public void Destroy () {
		Destroy(gameObject, 0.1f);
	}
}
