using UnityEngine;

/// <summary>
/// The stage's event switches (object "Switchs"): switch n is on when EventSwitch[n] is, from 1.
/// </summary>
public class SwitchManager : MonoBehaviour {

	public bool[] EventSwitch;
}
