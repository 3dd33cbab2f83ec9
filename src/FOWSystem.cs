using UnityEngine;

/// <summary>
/// Fog of war: the height of what blocks sight in each one-unit cell of a square grid centred on
/// this object. A wall that has moved updates the cell it now stands in.
/// </summary>
public class FOWSystem : MonoBehaviour {

	public int size = 128;
	public float[,] heights;

	public void UpdateGrid (Vector3 position) {
		if (heights == null) {
			heights = new float[size, size];
		}
		Vector3 local = position - transform.position;
		int x = Mathf.Clamp((int)(local.x + size / 2f), 0, size - 1);
		int z = Mathf.Clamp((int)(local.z + size / 2f), 0, size - 1);
		heights[x, z] = local.y;
	}
}
