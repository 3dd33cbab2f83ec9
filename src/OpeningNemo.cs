using UnityEngine;

/// <summary>
/// The title scene's opening: it fills the title's status labels when the title opens, and holds
/// the weapon lock-on display taken down on leaving the title.
/// </summary>
public class OpeningNemo : MonoBehaviour {

	public RockOnRoot m_pRockOnRoot_Src;

	void Start () {
		theOne.oneThis.oneShooterRoot.SetOpeningNemoB();
	}
}
