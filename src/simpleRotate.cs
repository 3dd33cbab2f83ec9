using UnityEngine;

/// <summary>
/// Spins the object about its Z axis, rotateSpeedZ degrees a second.
/// </summary>
public class simpleRotate : MonoBehaviour
{
	public float rotateSpeedZ;

	void Update()
	{
		transform.Rotate(0f, 0f, rotateSpeedZ * Time.deltaTime);
	}
}
