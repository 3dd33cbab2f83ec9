/*
 * Turns the object 30 degrees about its own up axis once a second, forever, and logs the resulting
 * yaw.
 */
using UnityEngine;
using System.Collections;

public class Rotate_130726test : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		while(true){
			transform.Rotate(Vector3.up, 30.0f);
			Debug.Log(transform.eulerAngles.y);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
