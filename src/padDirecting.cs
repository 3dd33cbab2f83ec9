using UnityEngine;

// 나침반이다.
public class padDirecting : MonoBehaviour {

	public Transform 	target;
	public float 		rotationOffset = 0.0f;

	// Use this for initialization
	void Start () {
		if ( target == null )
		{
			Debug.Log( "error" );
		}

	}
	
	// Update is called once per frame
	void Update () {

		// Compass needle: turns around Z by the target's heading plus offset, keeping its own X
		// and Y.
		float rotationY = target.rotation.eulerAngles.y + rotationOffset;

		transform.rotation = Quaternion.Euler(
			new Vector3(
			transform.eulerAngles.x,
			transform.eulerAngles.y,
			rotationY) );

	}
}
