using UnityEngine;
using System.Collections;
// Make sure to import this library
using LitJson;

/// <summary>
/// Downloads one worksheet as JSON rows and keeps one string array per language column, indexed by
/// row.
/// </summary>
public class StringStore_Google : MonoBehaviour {
	//Your Google WebService
	public string webServiceUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
	// Your spreadsheet Id
	public string spreadsheetId = string.Empty;

	public string[] LanguageCodeString;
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
	public string[] Ostrings1;
	public string[] Ostrings2;
	public string[] Ostrings3;
	public string[] Ostrings4;
	public string[] Ostrings5;
	public string[] Ostrings6;
	
	// Use this for initialization
	void Start () {		LanguageCodeString = new string[6];		LanguageCodeString[0] = "Korean";		LanguageCodeString[1] = "English";		LanguageCodeString[2] = "Japanese";		LanguageCodeString[3] = "Russian";		LanguageCodeString[4] = "ChineseK";		LanguageCodeString[5] = "ChineseB";				if(autoUpdate) {
			updating = false;
			currentStatus = "Offline";
			ConnectGoogle();
		}
	}

	
	void ConnectGoogle() {
		// The flag stops a second download from starting while one is still running.
		if(updating) return;
		
		updating = true;
		StartCoroutine(GetDataGoogle());
	}
	
	IEnumerator GetDataGoogle() {
		// Parameters are URL-escaped, so ids or passwords with reserved characters keep the query.
		string connectionString = webServiceUrl + "?ssid=" + WWW.EscapeURL(spreadsheetId) + "&sheet=" + WWW.EscapeURL(worksheetName) + "&pass=" + WWW.EscapeURL(password) + "&action=GetData";
		
		Debug.Log("Connecting to webservice on " + webServiceUrl);
		
		WWW www = new WWW(connectionString);
		
		float elapsedTime = 0.0f;
		
		currentStatus = "Stablishing Connection... ";
		
		//We wait till the URL is fully loaded
		while (!www.isDone) {
			// Unscaled frame time, so the limit still counts while the game is paused.
			elapsedTime += Time.unscaledDeltaTime;
			
			if(elapsedTime >= maxWaitTime) ///we have been waiting too much
			{
				currentStatus = "Max wait time reached, connection aborted.";
				Debug.Log(currentStatus);
				updating = false;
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
		currentStatus = "Connection stablished, parsing data...";
		
		//If the response is this, the user has written the password wrong, and we show an error msg.
		if(response == "\"Incorrect Password.\"") {
			currentStatus = "Connection error: Incorrect Password.";
			Debug.Log(currentStatus);
			updating = false;
			yield break;
		}
		
		try {
			//We populate the array of objects and we are done
			ssObjects = JsonMapper.ToObject<JsonData[]>(response);
		} catch{
            currentStatus = "Data error: could not parse retrieved data as json.";
            Debug.Log(currentStatus);
            // Stop the coroutine here
            updating = false;
	        yield break;
        }
		// All arrays are replaced together, so readers see either the old set or a full new one of
		// equal length.
		currentStatus = "Data Successfully Retrieved!";
		updating = false;
		Ostrings1 = new string[ssObjects.Length];
		Ostrings2 = new string[ssObjects.Length];
		Ostrings3 = new string[ssObjects.Length];
		Ostrings4 = new string[ssObjects.Length];
		Ostrings5 = new string[ssObjects.Length];
		Ostrings6 = new string[ssObjects.Length];
		
		for(var i = 0; i < ssObjects.Length; i++) {
			// Rows missing a column leave null at that index, which keeps indexes aligned across
			// languages.
			if(ssObjects[i].Keys.Contains(LanguageCodeString[0])) {
				Ostrings1[i] = ssObjects[i][LanguageCodeString[0]].ToString();
			}			if(ssObjects[i].Keys.Contains(LanguageCodeString[1])) {
				Ostrings2[i] = ssObjects[i][LanguageCodeString[1]].ToString();
			}
			if(ssObjects[i].Keys.Contains(LanguageCodeString[2])) {
				Ostrings3[i] = ssObjects[i][LanguageCodeString[2]].ToString();
			}				if(ssObjects[i].Keys.Contains(LanguageCodeString[3])) {
				Ostrings4[i] = ssObjects[i][LanguageCodeString[3]].ToString();
			}
			
			if(ssObjects[i].Keys.Contains(LanguageCodeString[4])) {
				Ostrings5[i] = ssObjects[i][LanguageCodeString[4]].ToString();
			}
			
			if(ssObjects[i].Keys.Contains(LanguageCodeString[5])) {
				Ostrings6[i] = ssObjects[i][LanguageCodeString[5]].ToString();
			}
		}

	}
	
	/// <summary>
	/// Picks the array for the current game language; any other value falls back to English.
	/// </summary>
	public string[] strings() {
		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Korean){			return Ostrings1;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.English){
			return Ostrings2;
		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Japaness){
			return Ostrings3;
		}				if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.Russian){			return Ostrings4;		}					if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.ChineseK){			return Ostrings5;		}		if(theOne.oneThis.oneShooterRoot.LanguageCode == LanguageCode.ChineseB){
			return Ostrings6;
		}		return Ostrings2;
	}
	
	public string[] strings_Load() {
		// The language is fixed at 1, so this always returns the English array.
		int tempLanguageCode = 1;
		
		if(tempLanguageCode == LanguageCode.Korean){
			return Ostrings1;
		}		if(tempLanguageCode == LanguageCode.English){
			return Ostrings2;
		}
		if(tempLanguageCode == LanguageCode.Japaness){
			return Ostrings3;
		}		
		if(tempLanguageCode == LanguageCode.Russian){
			return Ostrings4;
		}					if(tempLanguageCode == LanguageCode.ChineseK){
			return Ostrings5;
		}		if(tempLanguageCode == LanguageCode.ChineseB){
			return Ostrings6;
		}		return Ostrings2;
	}
	
	/// <summary>
	/// Copies only the Korean array; it throws if no data has been loaded yet.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredString[] ObscuredStrings() {
		CodeStage.AntiCheat.ObscuredTypes.ObscuredString[] tempString = new CodeStage.AntiCheat.ObscuredTypes.ObscuredString[Ostrings1.Length];
		for(int i=0; i<tempString.Length; ++i) {
			tempString[i] = Ostrings1[i];
		}
		return tempString;
	}
	
}
