using UnityEngine;

/// <summary>
/// Puts entry TextNumber of the current language's string list into the UILabel, refreshed every
/// updateTime seconds.
/// </summary>
public class GetLabelText : MonoBehaviour {
	public int TextNumber = 0;
	public float updateTime = 1.0f;
	private float checkTime;
	
	private StringStore_Google mainText;
	// Use this for initialization
	void Start () {
		// The object path and component must exist at start, or Find or GetComponent returns null
		// and SetLabel fails.
		mainText = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>();
		
		SetLabel();
		
		checkTime = Time.time + updateTime;
	}
	
	// Update is called once per frame
	void Update () {
		// Periodic refresh lets labels pick up spreadsheet text that arrives after Start, or a
		// changed language.
		if(Time.time > checkTime) {
			checkTime = Time.time + updateTime;
		
			SetLabel();
		}
	}
	
	void SetLabel() {
		// The list is null until the download finishes, and the label keeps its text until a refresh
		// finds it; TextNumber must lie inside its length.
		string[] TextList = mainText.strings();
		if(TextList == null) return;
		GetComponent<UILabel>().text = TextList[TextNumber];
	}
}
