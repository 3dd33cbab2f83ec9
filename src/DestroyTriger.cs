using UnityEngine;

/// <summary>
/// On a spawn gate: the altar chain (ChainNum) that breaks when the gate is closed.
/// </summary>
public class DestroyTriger : MonoBehaviour {

	public Altar myAltar;
	public int ChainNum;
}
