using UnityEngine;

/// <summary>
/// Follows theTarget plus offset each frame: smoothFollow 0 snaps to it, a positive value eases
/// toward it (a larger value follows faster), and a negative value stops following.
/// </summary>
public class SimpleFollow : MonoBehaviour
{
	public Transform theTarget;
	public Vector3 offset;
	public float smoothFollow;

	void LateUpdate()
	{
		if (theTarget == null || smoothFollow < 0f)
		{
			return;
		}
		Vector3 goal = theTarget.position + offset;
		transform.position = smoothFollow == 0f ? goal : Vector3.Lerp(transform.position, goal, smoothFollow * Time.deltaTime);
	}
}
