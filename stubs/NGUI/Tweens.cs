// NGUI stand-in: TweenAlpha, TweenScale, TweenPosition, TweenWidth, TweenHeight.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	// On a widget it sets that widget's alpha; on another object, every widget under it.
	protected override void OnUpdate(float factor)
	{
		float a = Mathf.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		else foreach (UIWidget c in GetComponentsInChildren<UIWidget>(true)) c.alpha = a;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	/// <summary>
	/// The factor is clamped to 0..1 here, unlike NGUI, whose scale tween lets overshooting curves
	/// pass the ends.
	/// </summary>
	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenWidth : UITweener
{
	public int from = 100, to = 100;

	protected override void OnUpdate(float factor) { GetComponent<UIWidget>().width = (int)System.Math.Round(Mathf.Lerp(from, to, factor)); }
}

public class TweenHeight : UITweener
{
	public int from = 100, to = 100;

	protected override void OnUpdate(float factor) { GetComponent<UIWidget>().height = (int)System.Math.Round(Mathf.Lerp(from, to, factor)); }
}
