using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The title's manager: the player's info, the stage picked on menu B and the title objects it
/// drives. It lives from the title through the stage (the title scene makes a new one each time
/// the player comes back, when the old one is destroyed).
/// </summary>
public class JAManager : MonoBehaviour {

	public struct MyInfo {
		public string m_sName;
	}

	public class Manage {
		public MyInfo m_stMyInfo;
	}

	public class Data {
		public Manage manage = new Manage();
	}

	public static JAManager I;
	public Data myData = new Data();
	public int m_nTitleBStageIndex;
	public CharSelect m_pCharSelectScript;
	public GameObject m_pItemRockOnPanel;
	public GameObject m_pTitleBMenu;
	public NGUIPanel m_pLeftMenu;

	void Awake () {
		I = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Picks up the stage last chosen on menu B (saved as "lastStageIndex").
	/// </summary>
	public void LoadData () {
		m_nTitleBStageIndex = ObscuredPrefs.GetInt("lastStageIndex");
	}

	/// <summary>
	/// Fades the title's left menu in (or out) at speed.
	/// </summary>
	public void SetLeftMenuFade (bool isIn, float speed) {
		m_pLeftMenu.StartFadeNGUIPanel(isIn ? 1f : 0f, speed);
	}
}
