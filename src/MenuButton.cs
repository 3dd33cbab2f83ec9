using UnityEngine;

/// <summary>
/// A menu button. While disabled (SetEnable(false)) a press on it does nothing; ButtonReset
/// makes it usable again when its menu opens or closes.
/// </summary>
public class MenuButton : MonoBehaviour
{
	public void SetEnable(bool isOn)
	{
		enabled = isOn;
	}

	public void ButtonReset()
	{
		enabled = true;
	}
}
