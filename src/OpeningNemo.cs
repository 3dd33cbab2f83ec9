using UnityEngine;

/// <summary>
/// The title scene's opening; it holds the weapon lock-on display taken down on leaving the title.
/// </summary>
public class OpeningNemo : MonoBehaviour {

	public RockOnRoot m_pRockOnRoot_Src;
}
