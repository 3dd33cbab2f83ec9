using UnityEngine;

/// <summary>
/// The game's panel: its widgets by fixed index, whether its buttons take input, and a fade of
/// every widget under it. A fade shows the panel at once and runs on real time, so it also runs
/// while the game is paused; at its end the panel takes input when visible.
/// </summary>
public class NGUIPanel : MonoBehaviour
{
	public GameObject[] wigets;
	public bool isInputable;

	float alpha = 1f;
	float toAlpha = 1f;
	float fadeSpeed;
	bool isFading;
	bool isDeactivatedAtEnd;

	public void StartFadeNGUIPanel(float _alpha, float _speed, bool _deactivateAtEnd = false)
	{
		toAlpha = _alpha;
		fadeSpeed = _speed;
		isDeactivatedAtEnd = _deactivateAtEnd;
		isFading = true;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (!isFading)
		{
			return;
		}
		alpha = Mathf.MoveTowards(alpha, toAlpha, fadeSpeed * Time.unscaledDeltaTime);
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = alpha;
		}
		if (alpha == toAlpha)
		{
			isFading = false;
			isInputable = alpha > 0f;
			if (isDeactivatedAtEnd)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
