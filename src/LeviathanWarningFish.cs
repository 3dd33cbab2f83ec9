using UnityEngine;

/// <summary>
/// The fish that warns of the Leviathan in Stage1-3. Its behaviour is not in src.
/// </summary>
public class LeviathanWarningFish : MonoBehaviour {

	// Called once Stage1-3 has loaded; nothing in src depends on more than the call.
	public void Initialize() {
	}
}
