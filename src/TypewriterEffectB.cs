using UnityEngine;
using System.Collections;

/// <summary>
/// Types a text into the UILabel beside it, 20 characters a second.
/// </summary>
public class TypewriterEffectB : MonoBehaviour
{
	public void StartDo(string _text)
	{
		StopAllCoroutines();
		StartCoroutine(Do(_text));
	}

	IEnumerator Do(string _text)
	{
		UILabel label = GetComponent<UILabel>();
		for (int i = 0; i <= _text.Length; i++)
		{
			label.text = _text.Substring(0, i);
			yield return new WaitForSeconds(0.05f);
		}
	}
}
