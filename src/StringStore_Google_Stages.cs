/*
 * Downloads a table of stages from a spreadsheet web service and keeps it as per-language title
 * and description arrays plus scene, preview and enabled columns. When autoUpdate is set, Start
 * starts the GetDataGoogle coroutine through ConnectGoogle. That coroutine sends the query, polls
 * until the request is done or timed out, parses the reply as a JSON array of rows and fills every
 * array at one row per index. Title and Description then return the arrays for the current
 * language.
 */
using UnityEngine;
using System.Collections;
// Make sure to import this library
using LitJson;

public class StringStore_Google_Stages : MonoBehaviour {
	//Your Google WebService
	public string webServiceUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
	// Your spreadsheet Id
	public string spreadsheetId = string.Empty;

	public string Language = "Korean";
	/// <summary>
	/// Column names for titles (suffix 1) and descriptions (suffix 2). Position k maps to the
	/// arrays numbered k+1, so index 1, English, feeds Title2 and Description2.
	/// </summary>
	public string[] LanguageCodeString1;	public string[] LanguageCodeString2;
	/// <summary>
	/// When this is false, Start fetches nothing and every array keeps what it already held.
	/// </summary>
	public bool autoUpdate = false;
	// Your worksheet name
	public string worksheetName = "TextData";
	// Your worksheet password
	public string password = "YOUR_WORKSHEET_PASSWORD";
	//wait time until data is retrieved:
	public float maxWaitTime = 30f;
	//Control vars
	private bool updating;
	private string currentStatus;
	
	private JsonData[] ssObjects; //Array which will host our objects
	/// <summary>
	/// Title1 to Title6 and Description1 to Description6 follow the language order of the column
	/// arrays. Each has one entry per row, null where that row lacks the column.
	/// </summary>
	public string[] Title1;
	public string[] Description1;
	public string[] Title2;
	public string[] Description2;
	public string[] Title3;
	public string[] Description3;
	public string[] Title4;
	public string[] Description4;
	public string[] Title5;
	public string[] Description5;
	public string[] Title6;
	public string[] Description6;
	public string[] Scene;
	public string[] Preview;
	/// <summary>
	/// isOn[i] becomes true only when row i's Enable column reads exactly "1".
	/// </summary>
	public bool[] isOn;	// Use this for initialization
	/// <summary>
	/// Both name arrays are built here before the fetch starts, so the parsing loop finds six
	/// entries in each.
	/// </summary>
	void Start () {		LanguageCodeString1 = new string[6];		LanguageCodeString1[0] = "Korean1";		LanguageCodeString1[1] = "English1";		LanguageCodeString1[2] = "Japanese1";		LanguageCodeString1[3] = "Russian1";		LanguageCodeString1[4] = "ChineseK1";		LanguageCodeString1[5] = "ChineseB1";				LanguageCodeString2 = new string[6];		LanguageCodeString2[0] = "Korean2";		LanguageCodeString2[1] = "English2";		LanguageCodeString2[2] = "Japanese2";		LanguageCodeString2[3] = "Russian2";		LanguageCodeString2[4] = "ChineseK2";		LanguageCodeString2[5] = "ChineseB2";				if(autoUpdate) {
			updating = false;
			currentStatus = "Offline";
			ConnectGoogle();
		}
	}
	
	void ConnectGoogle() {
		// The updating flag stops a second request from starting while one is in flight. Each
		// return path of GetDataGoogle clears it again.
		if(updating) return;
		
		updating = true;
		StartCoroutine(GetDataGoogle());
	}
	
	IEnumerator GetDataGoogle() {
		// Each parameter is URL-escaped, so reserved characters in the id, sheet name or password
		// cannot break the query.
		string connectionString = webServiceUrl + "?ssid=" + WWW.EscapeURL(spreadsheetId) + "&sheet=" + WWW.EscapeURL(worksheetName) + "&pass=" + WWW.EscapeURL(password) + "&action=GetData";
		
		Debug.Log("Connecting to webservice on " + webServiceUrl);
		
		WWW www = new WWW(connectionString);
		
		float elapsedTime = 0.0f;
		
		currentStatus = "Stablishing Connection... ";
		
		//We wait till the URL is fully loaded
		while (!www.isDone) {
			// Unscaled time keeps the timeout counting while timeScale is zero. With maxWaitTime
			// at 30, the loop gives up after about 30 seconds of frames.
			elapsedTime += Time.unscaledDeltaTime;
			
			if(elapsedTime >= maxWaitTime) ///we have been waiting too much
			{
				currentStatus = "Max wait time reached, connection aborted.";
				Debug.Log(currentStatus);
				updating = false;
				// This uses break, not yield break: the request is still not done, so the check
				// below reports it and disposes it.
				break;
			}
			yield return null;
		}
		
		//In case there is an error in the download, we show it.
		if(!www.isDone || !string.IsNullOrEmpty(www.error)) {
            currentStatus = "Connection error after" + elapsedTime.ToString() + "seconds: " + www.error;
            Debug.Log(currentStatus);
            // Stop the coroutine here
            www.Dispose();
            updating = false;
            yield break;
        }
		
		//We store the result, and try to parse it
		string response = www.text;		
		www.Dispose();
		Debug.Log(elapsedTime + " : " + response);
		currentStatus = "Connection stablished, parsing data...";
		
		//If the response is this, the user has written the password wrong, and we show an error msg.
		if(response == "\"Incorrect Password.\"") {
			currentStatus = "Connection error: Incorrect Password.";
			Debug.Log(currentStatus);
			updating = false;
			yield break;
		}
		
		// A reply that cannot be read as a JSON array throws here, which leaves ssObjects and all
		// the arrays from an earlier run untouched.
		try {
			//We populate the array of objects and we are done
			ssObjects = JsonMapper.ToObject<JsonData[]>(response);
		} catch {
			currentStatus = "Data error: could not parse retrieved data as json.";
			Debug.Log(currentStatus);
			// Stop the coroutine here
			updating = false;
			yield break;
		}
		currentStatus = "Data Successfully Retrieved!";
		updating = false;
		// All fifteen arrays are replaced with fresh ones sized to the row count. A row missing a
		// column therefore leaves null there, or false in isOn.
		Title1 = new string[ssObjects.Length];
		Title2 = new string[ssObjects.Length];
		Title3 = new string[ssObjects.Length];
		Title4 = new string[ssObjects.Length];
		Title5 = new string[ssObjects.Length];
		Title6 = new string[ssObjects.Length];
		Description1 = new string[ssObjects.Length];
		Description2 = new string[ssObjects.Length];
		Description3 = new string[ssObjects.Length];
		Description4 = new string[ssObjects.Length];
		Description5 = new string[ssObjects.Length];
		Description6 = new string[ssObjects.Length];
		
		isOn = new bool[ssObjects.Length];
		Scene = new string[ssObjects.Length];
		Preview = new string[ssObjects.Length];
		
		// Each row is read column by column. For example, a row
		// {"English1":"Forest","English2":"Clear the path","Scene":"Stage02","Enable":"1"} gives
		// Title2[i] "Forest", Description2[i] "Clear the path", Scene[i] "Stage02" and isOn[i]
		// true, and leaves null in the other language arrays.
		for(var i = 0; i < ssObjects.Length; i++) {			isOn[i] = false;						if(ssObjects[i].Keys.Contains(LanguageCodeString1[0])) {				Title1[i] = ssObjects[i][LanguageCodeString1[0]].ToString();			}
			if(ssObjects[i].Keys.Contains(LanguageCodeString2[0])) {
				Description1[i] = ssObjects[i][LanguageCodeString2[0]].ToString();
			}
			if(ssObjects[i].Keys.Contains(LanguageCodeString1[1])) {
				Title2[i] = ssObjects[i][LanguageCodeString1[1]].ToString();
			}
			if(ssObjects[i].Keys.Contains(LanguageCodeString2[1])) {
				Description2[i] = ssObjects[i][LanguageCodeString2[1]].ToString();
			}			if(ssObjects[i].Keys.Contains(LanguageCodeString1[2])) {				Title3[i] = ssObjects[i][LanguageCodeString1[2]].ToString();			}			if(ssObjects[i].Keys.Contains(LanguageCodeString2[2])) {				Description3[i] = ssObjects[i][LanguageCodeString2[2]].ToString();			}			if(ssObjects[i].Keys.Contains(LanguageCodeString1[3])) {				Title4[i] = ssObjects[i][LanguageCodeString1[3]].ToString();			}						if(ssObjects[i].Keys.Contains(LanguageCodeString2[3])) {				Description4[i] = ssObjects[i][LanguageCodeString2[3]].ToString();			}						if(ssObjects[i].Keys.Contains(LanguageCodeString1[4])) {				Title5[i] = ssObjects[i][LanguageCodeString1[4]].ToString();			}						if(ssObjects[i].Keys.Contains(LanguageCodeString2[4])) {				Description5[i] = ssObjects[i][LanguageCodeString2[4]].ToString();			}						if(ssObjects[i].Keys.Contains(LanguageCodeString1[5])) {				Title6[i] = ssObjects[i][LanguageCodeString1[5]].ToString();			}						if(ssObjects[i].Keys.Contains(LanguageCodeString2[5])) {				Description6[i] = ssObjects[i][LanguageCodeString2[5]].ToString();			}						if(ssObjects[i].Keys.Contains("Scene")) {				Scene[i] = ssObjects[i]["Scene"].ToString();			}						if(ssObjects[i].Keys.Contains("Preview")) {				Preview[i] = ssObjects[i]["Preview"].ToString();			}						if(ssObjects[i].Keys.Contains("Enable")) {				if(ssObjects[i]["Enable"].ToString() == "1"){					isOn[i] = true;				}			}
		}
	}
	
	/// <summary>
	/// Picks the title array for the current language code. A code that matches none of the six
	/// comparisons falls back to Title2, the English column.
	/// </summary>
	public string[] Title() {
		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Korean){			return Title1;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.English){
			return Title2;
		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Japaness){
			return Title3;
		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Russian){			return Title4;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.ChineseK){			return Title5;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.ChineseB){
			return Title6;
		}		return Title2;
	}
	/// <summary>
	/// Makes the same choice as Title, but over the description arrays, with Description2 as the
	/// fallback.
	/// </summary>
	public string[] Description() {		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Korean){			return Description1;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.English){
			return Description2;
		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Japaness){
			return Description3;
		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Russian){			return Description4;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.ChineseK){			return Description5;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.ChineseB){
			return Description6;
		}		return Description2;
	}
}
