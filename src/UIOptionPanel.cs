/*
 * Keeps the option screen's labels in step with game state, rebuilding them on Start and on every
 * frame. Each pass reads the app's version code from Android, copies the current texture limit
 * into shooterRoot, and picks label text from the shared string table by index for texture
 * quality, Google login, online save and vibration.
 */
using UnityEngine;
using System;

public class UIOptionPanel : MonoBehaviour
{
	public UILabel OptionTitle;

	// Upper
	public UILabel Version;

	// Texture Quality
	public UILabel TextureTitle;   
	public UILabel Texture;

	// Language
	public UILabel LanguageTitle;  
	public UILabel Language;
	
	// Vibration
	public UILabel VibrationTitle;  
	public UILabel Vibration;

	//Google 로그인
	public UILabel UseGoogleTitle;  
	public UILabel UseGoogle;

	// Online Save
	public UILabel OnlineSaveTitle;  
	public UILabel OnlineSave;
	public UISprite OnlineSaveBox;
	
	// Reset
	public UILabel ResetTitle;  
	public UILabel Reset;
	public UILabel OK;

	// Cheat
	public UILabel Cheat;

	public GameObject ResetCheck;

	protected shooterRoot shrt;
	
	StringStore_Google mainText;

	void Start()
	{
		shrt = theOne.oneThis.oneShooterRoot;
		mainText = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>();

		UpdateTextures();
	}

	void Update()
	{
		UpdateTextures();	
	}

	void UpdateTextures()
	{
		// Goes through the Android activity and package manager by JNI to get the installed
		// package's versionCode; the Java objects are disposed by hand and the class by the using
		// block.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			string packageName = jo.Call<string>("getPackageName");  
			AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");  
			AndroidJavaObject pi = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);  
			int versionCode = pi.Get<int>("versionCode");
			pi.Dispose(); pm.Dispose(); jo.Dispose();

			Version.text = string.Format("Silver Bullet Android Build {0}", versionCode );
		}

		shrt.TextureSize = QualitySettings.masterTextureLimit;
		string[] texts = mainText.strings();

		// Higher limits pick lower indexes, e.g. a limit of 2 shows texts[44].
		if(shrt.TextureSize == 0 ) {Texture.text = texts[46];}
		else if(shrt.TextureSize == 1 ) {Texture.text = texts[45];}
		else if(shrt.TextureSize == 2 ) {Texture.text = texts[44];}
		else if(shrt.TextureSize == 3 ) {Texture.text = texts[43];}
		else Texture.text = "Error";

		// Any language code not listed here falls through to a placeholder name.
		if(shrt.LanguageCode == LanguageCode.Korean) {Language.text = "Korean";}
		else if(shrt.LanguageCode == LanguageCode.English) {Language.text = "English";}
		else if(shrt.LanguageCode == LanguageCode.Japaness) {Language.text = "Japanese";}
		else if(shrt.LanguageCode == LanguageCode.Russian) {Language.text = "Russian";}
		else if(shrt.LanguageCode == LanguageCode.ChineseK) {Language.text = "Chinese(Simple)";}
		else if(shrt.LanguageCode == LanguageCode.ChineseB) {Language.text = "Chinese(Trad)";}
		else Language.text = "Klingon";

		// Google Service and the Google Login
		if(shrt.OnlineService == 1)
		{
			// Login state only matters when the online service value is 1; the online save row
			// below is drawn opaque here and at 0.2 alpha in the other branch.
			if(shrt.GoogleLoggedIn == true) UseGoogle.text = texts[49];
			else UseGoogle.text = texts[50];

			OnlineSaveTitle.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);	
			OnlineSaveBox.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);	
		}
		else
		{
			UseGoogle.text = texts[51];

			OnlineSaveTitle.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);	
			OnlineSaveBox.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);	
		}

		// Online save and vibration share the same two on/off strings, 53 and 54.
		if(shrt.UseOnlineSave == true)	OnlineSave.text = texts[53];
		else	OnlineSave.text = texts[54];

		// Vibration
		if(shrt.useVibration == true)	Vibration.text = texts[53];
		else	Vibration.text = texts[54];
	}
}
