using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the title's pop-up prefabs under a UI object found by name, and removes them again. Like
/// JAManager it lives from the title through the stage.
/// </summary>
public class JAPrefabMng : MonoBehaviour {

	public static JAPrefabMng I;
	List<GameObject> prefabs = new List<GameObject>();

	void Awake () {
		I = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Puts a copy of Resources "Prefabs/X/prefabName" (kind E_X) under the object parentName; the
	/// copy keeps the "(Clone)" name. The last three arguments are unused (src passes -1, "", "").
	/// </summary>
	public void CreatePrefab (string parentName, E_JA_RESOURCELOAD kind, string prefabName, float value, string text1, string text2) {
		GameObject go = Instantiate(Resources.Load("Prefabs/" + kind.ToString().Substring(2) + "/" + prefabName)) as GameObject;
		go.transform.parent = GameObject.Find(parentName).transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		prefabs.Add(go);
	}

	public void DestroyPrefab (string objectName) {
		GameObject go = GameObject.Find(objectName);
		if (go != null) {
			Destroy(go);
		}
	}

	public void DestroyPrefabs () {
		foreach (GameObject go in prefabs) {
			if (go != null) {
				Destroy(go);
			}
		}
		prefabs.Clear();
	}

	/// <summary>
	/// Back to the main title menu: the sub-menu prefabs go.
	/// </summary>
	public void SetMainUISetting () {
		DestroyPrefabs();
	}
}
