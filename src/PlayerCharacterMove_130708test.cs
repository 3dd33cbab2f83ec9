/*
 * Turns WASD input into movement of a rigidbody. Update collects the held keys into a direction
 * every frame, and FixedUpdate turns that direction into acceleration, or stops the body when no
 * key is held.
 */
using UnityEngine;

public class PlayerCharacterMove_130708test : MonoBehaviour {
	private Rigidbody myRigidbody;
	private Vector3 wannaMoveDirection;
	private float moveSpeed = 3.0f;
	private float accel = 10.0f;
	// Use this for initialization
	void Start () {
		myRigidbody = rigidbody;
	}
	
	// Update is called once per frame
	void Update () {
		wannaMoveDirection = Vector3.zero;
		if(Input.GetKey(KeyCode.W)) wannaMoveDirection += Vector3.forward;
		if(Input.GetKey(KeyCode.S)) wannaMoveDirection += -Vector3.forward;
		if(Input.GetKey(KeyCode.A)) wannaMoveDirection += -Vector3.right;
		if(Input.GetKey(KeyCode.D)) wannaMoveDirection += Vector3.right;
	}

	void FixedUpdate(){
		// With no key held, the whole velocity is set to zero, including its vertical part, so the
		// body stops at once.
		if(wannaMoveDirection == Vector3.zero){
			myRigidbody.velocity = wannaMoveDirection;
			return;
		}

		Vector3 tempVelocity = myRigidbody.velocity;
		tempVelocity.y = 0.0f;
		// Only horizontal speed is compared with moveSpeed, so force keeps being added until it
		// reaches 3 units per second. The up term adds 10 each step.
		if(tempVelocity.magnitude < moveSpeed){
			wannaMoveDirection.Normalize();
			myRigidbody.AddForce(wannaMoveDirection*accel + Vector3.up*10.0f, ForceMode.Acceleration);
		}
	}
}
