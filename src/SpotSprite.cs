using UnityEngine;
using System.Collections;

/// <summary>
/// Effects on a sprite: a colour change over time, and a shuttle back and forth toward a point
/// until isBreaked is set.
/// </summary>
public class SpotSprite : MonoBehaviour
{
	public bool isBreaked;

	Coroutine changing;

	// functionName names the effect; "ChangeColor" is the only one. The last argument makes the
	// change run on real time.
	public void StartChangeFunction(string functionName, float r, float g, float b, float a, float time, bool ignoreTimeScale = false)
	{
		if (changing != null)
		{
			StopCoroutine(changing);
		}
		changing = StartCoroutine(ChangeColor(new Color(r, g, b, a), time, ignoreTimeScale));
	}

	IEnumerator ChangeColor(Color toColor, float time, bool ignoreTimeScale)
	{
		UIWidget widget = GetComponent<UIWidget>();
		Color fromColor = widget.color;
		for (float t = 0f; t < time; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
		{
			widget.color = Color.Lerp(fromColor, toColor, t / time);
			yield return null;
		}
		widget.color = toColor;
	}

	// The sprite moves to toPosition and back, one way each `time` seconds, until isBreaked is
	// set; it then returns to where it started. The two ints are always 0 in the callers and
	// are not used.
	public void StartShuttleEffect(Vector3 toPosition, float time, int optionA, int optionB)
	{
		isBreaked = false;
		StartCoroutine(Shuttle(toPosition, time));
	}

	IEnumerator Shuttle(Vector3 toPosition, float time)
	{
		Vector3 fromPosition = transform.position;
		for (float t = 0f; !isBreaked; t += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(fromPosition, toPosition, 1f - Mathf.Abs(Mathf.Repeat(t / time, 2f) - 1f));
			yield return null;
		}
		transform.position = fromPosition;
	}
}
