using UnityEngine;

/// <summary>
/// Sits on the line from the player to pivotBTransform: factor 0 at the player, 1 at the pivot.
/// </summary>
public class BetweenPosition : MonoBehaviour
{
	public Transform pivotBTransform;
	public float factor = 0.5f;

	void Update()
	{
		if (pivotBTransform == null)
		{
			return;
		}
		transform.position = Vector3.Lerp(theOne.oneThis.oneShooterRoot.transform.position, pivotBTransform.position, factor);
	}
}
