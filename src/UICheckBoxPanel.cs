/*
 * A yes/no popup whose answer is read by polling: PopResult stays 0 until a button sets 1 for yes
 * or 2 for no, and MenuDepth is 1 while the popup is shown and 0 once it is answered or hidden.
 */
using UnityEngine;

public class UICheckBoxPanel : MonoBehaviour 
{
	
	public UILabel Title;
	public UILabel MainText;
	public UILabel ButtonYes;
	public UILabel ButtonNo;
	
	int PopResult;

	protected shooterRoot shrt;

	// Use this for initialization
	void Start () 
	{
		shrt = theOne.oneThis.oneShooterRoot;
		PopResult = 0;
	}

	void OnEnable()
	{
		theOne.oneThis.oneShooterRoot.MenuDepth = 1;
	}
	
	public void SetUp(string title, string text, bool Active)
	{
		Title.text = title;
		MainText.text = text;
		PopResult = 0;
		gameObject.SetActive(Active);
	}
	
	public void Button_Yes() 
	{
		Debug.Log("Button Yes");
		PopResult = 1;
		shrt.MenuDepth = 0;
	}
	
	public void Button_No() 
	{
		Debug.Log("Button No");
		PopResult = 2;
		theOne.oneThis.oneShooterRoot.MenuDepth = 0;
	}

	public void Reset()
	{
		PopResult = 0;
		theOne.oneThis.oneShooterRoot.MenuDepth = 0;
	}
	
	/// <summary>
	/// Once an answer exists, reading it also hides the panel; a 0 result leaves it open for the
	/// next poll.
	/// </summary>
	public int GetResult() 
	{
		int result = PopResult;
		Debug.Log("Check Result = " + PopResult);
		if(result > 0)
			gameObject.SetActive(false);

		return result;
	}

	public void Show()
	{
		theOne.oneThis.oneShooterRoot.MenuDepth = 1;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		theOne.oneThis.oneShooterRoot.MenuDepth = 0;
		gameObject.SetActive(false);
	}
}
