/*
 * Moves the object with WASD only while running in the Windows editor, and faster while Space is
 * held. Two on-screen buttons slide its first child along a down-and-forward diagonal.
 */
using UnityEngine;

public class SimplePlayer : MonoBehaviour {

	// Update is called once per frame
	
	void Update () {
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			float speed = 4.0f;

			if(Input.GetKey(KeyCode.Space)){
				// Holding Space raises the speed from 4 to 16 units per second.
				speed *= 4.0f;
			}
			
			if(Input.GetKey(KeyCode.W))
				transform.Translate(Vector3.forward*speed*Time.deltaTime);
			if(Input.GetKey(KeyCode.S))
				transform.Translate(-Vector3.forward*speed*Time.deltaTime);
			if(Input.GetKey(KeyCode.A))
				transform.Translate(-Vector3.right*speed*Time.deltaTime);
			if(Input.GetKey(KeyCode.D))
				transform.Translate(Vector3.right*speed*Time.deltaTime);
		}
	}
	
	void OnGUI() {
			// Zoom in moves the first child down and forward in its parent's space, and zoom out
			// does the reverse. GetChild(0) needs at least one child to exist.
			if(GUI.RepeatButton(new Rect(Screen.width*0.1f, Screen.height*0.7f, Screen.width*0.1f, Screen.height*0.06f), "zoom in") ){
				transform.GetChild(0).localPosition += new Vector3(0.0f, -1.0f, 1.0f)*40.0f*Time.deltaTime;
			}
			
			if(GUI.RepeatButton(new Rect(Screen.width*0.1f, Screen.height*0.8f, Screen.width*0.1f, Screen.height*0.06f), "zoom out") ){
				transform.GetChild(0).localPosition -= new Vector3(0.0f, -1.0f, 1.0f)*40.0f*Time.deltaTime;
			}
	}
}
