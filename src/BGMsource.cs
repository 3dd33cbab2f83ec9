using UnityEngine;

/// <summary>
/// The scene's music (object "BGM"): the player plays BGM[n] on its BGM source when it fades in.
/// </summary>
public class BGMsource : MonoBehaviour {

	public AudioClip[] BGM;
}
