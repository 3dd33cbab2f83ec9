/*
 * Briefly shows a child mesh, fading its tint from red to black over 0.4 s before hiding it again.
 * Calls to StartRedRect within 1 s of the last flash are ignored.
 */
using UnityEngine;
using System.Collections;

public class ScouterRect : MonoBehaviour {
	
	private MeshRenderer myMeshRenderer;
	
	private float timeTo_RedRect;
	
	// Use this for initialization
	void Start () {
		
		myMeshRenderer = GetComponentInChildren<MeshRenderer>();
		
		myMeshRenderer.enabled = false;
		
		
	}
	
	public void StartRedRect() {
		// The cooldown is set when the coroutine starts. With calls at t=2.0, 2.5 and 3.1, the
		// second is ignored and the third flashes.
		if (Time.time<timeTo_RedRect) {
			return;
		}
		
		StartCoroutine("RedRect");
		
		
	}
	
	
	IEnumerator RedRect () {
		
		timeTo_RedRect = Time.time+1f;
		
		myMeshRenderer.enabled = true;
		
		const float duration = 0.4f;
		
		float t = 0;
		
		Color tint;
		
		while (t < duration) {
			
			tint = Color.Lerp(Color.red,Color.black, t/duration);
			
			myMeshRenderer.material.SetColor("_TintColor", tint);
			
			yield return null;
			
			t+=Time.deltaTime;
		}
		
		// The loop can exit before t/duration reaches 1, so black is set explicitly before hiding.
		tint = Color.black;
		
		myMeshRenderer.material.SetColor("_TintColor", tint);
		
		myMeshRenderer.enabled = false;
		
	}
}
