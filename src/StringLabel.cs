using UnityEngine;

/// <summary>
/// A bitmap-font label: it keeps the text it shows. The second argument of SetText is always 0
/// in the callers and is not used.
/// </summary>
public class StringLabel : MonoBehaviour
{
	public string text = "";

	public void SetText(string _text, int option)
	{
		text = _text;
	}
}
