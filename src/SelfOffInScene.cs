using UnityEngine;

/// <summary>
/// A camera child that is off in the scenes listed and on in every other.
/// </summary>
public class SelfOffInScene : MonoBehaviour {

	public string[] sceneNames;

	public void Do (string sceneName) {
		gameObject.SetActive(System.Array.IndexOf(sceneNames, sceneName) < 0);
	}
}
