using UnityEngine;

/// <summary>
/// Holds only a reference to its main label; Start does nothing.
/// </summary>
public class UICenterRing : MonoBehaviour {
	public UILabel MainText;
	// Use this for initialization

	void Start () {
	
	}
}
