using UnityEngine;
using System.Collections;

/// <summary>
/// A ring that beats on a click: doBeat enlarges it by half and it shrinks back over 0.2 s.
/// </summary>
public class Click_Beat : MonoBehaviour
{
	Vector3 baseScale;

	void Awake()
	{
		baseScale = transform.localScale;
	}

	public void doBeat()
	{
		StopAllCoroutines();
		StartCoroutine(Beat());
	}

	IEnumerator Beat()
	{
		for (float t = 0f; t < 0.2f; t += Time.deltaTime)
		{
			transform.localScale = baseScale * (1.5f - 2.5f * t);
			yield return null;
		}
		transform.localScale = baseScale;
	}
}
