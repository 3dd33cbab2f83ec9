// Android Native plug-in stand-in (Google+ is not rebuilt): GooglePlusAPI.
using UnityEngine;

public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
{
	public void ClearDefaultAccount() { Debug.Log("Google Plus: default account cleared"); }
}
