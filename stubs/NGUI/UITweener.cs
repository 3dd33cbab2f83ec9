// NGUI stand-in: UITweener, the base of the tweens: while enabled it moves tweenFactor 0→1 (or 1→0 when reversed) over duration in unscaled time, applies it and disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;
	int direction = 1;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected void Update()
	{
		mFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * direction;
		if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }
	public void ResetToBeginning() { mFactor = direction < 0 ? 1f : 0f; OnUpdate(mFactor); }

	protected abstract void OnUpdate(float factor);
}
