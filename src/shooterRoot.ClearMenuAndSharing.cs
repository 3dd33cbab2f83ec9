/*
 * Runs the stage-clear sequence, screenshot sharing and the Google Play achievement and
 * leaderboard calls. ClearMenuWait runs as a coroutine: it awards experience, sends an analytics
 * event, unlocks an achievement, raises the unlocked-stage limit, saves, fills in and slides in
 * the clear menu, and then polls ClearMenuEnd until ClearMenuButton sets it. The share buttons
 * start screenshot coroutines. Each one hides UI, waits for the end of the frame, reads the screen
 * into a texture, passes it to an Android share intent and restores the UI after five real-time
 * seconds. When the player is not logged in, the Google Play calls connect first and then wait up
 * to five seconds for login.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.Cloud.Analytics;  
using CodeStage.AntiCheat.ObscuredTypes;

public partial class shooterRoot : MonoBehaviour
{
	/// <summary>
	/// A plain holder for progress and settings values. It has no behavior of its own.
	/// </summary>
	private class cSaveData
	{
		public string User;
		public int Level;
		public int exp;
		public int StageLimit;
		public int NowStage;
		public int MaxBullet;
		public int AbyssLevel;
		public int NowGrenade;
		public int NowContinue;
		public int Damage;
		public int Accuracy;
		public int Armor;
		public int Speed;
		public int DemonHeart;
		public int Index;
		public int Language;
		public int AbyssBestScore;
		public int SavedAbyssLevel;
	}
	
	/// <summary>
	/// Groups an on/off flag with two delays so they can be passed as one value.
	/// </summary>
	public struct StructForSetShootMode {
		public bool onOff;
		public float delayA;
		public float delayB;
		
		public StructForSetShootMode (bool _onOff, float _delayA, float _delayB) {
			onOff = _onOff;
			delayA = _delayA;
			delayB = _delayB;
		}
	}
	
	public enum ENUMgameMode {
		MainMenu,
		Normal,
		Abyss,
		PvP
	}
	
	/// <summary>
	/// The action is chosen by the name of the button's parent. Any name that matches none of the
	/// cases still closes the menu, because closesMenu starts out true. Only the two share buttons
	/// leave the menu open.
	/// </summary>
	private void ClearMenuButton(GameObject button)
	{
		DisableShootAWhile();
		bool closesMenu = true;
		switch(button.transform.parent.name)
		{
		case "ButtonSet_Next":
			isQuickNext = true;
			break;
		case "ButtonSet_Restart":
			isPlayAgain = true;
			break;
		case "ButtonSet_exit":		// reset all & send to intro
			isQuickNext = false;
			isPlayAgain = false;
			mustCloseCoroutine = true;
			break;
		case "ButtonSet_facebook":
			// The stage number is shown one-based with no space after "Stage", so nowStageNumber 4
			// gives "SilverBullet: Stage5 Clear!!".
			StartCoroutine(ScreenShotClearToSNS(1,"SilverBullet: Stage"+(nowStageNumber+1)+ " Clear!!"));
			closesMenu = false;
			break;
		case "ButtonSet_twitter":
			StartCoroutine(ScreenShotClearToSNS(2,"SilverBullet: Stage"+(nowStageNumber+1)+ " Clear!!"));
			closesMenu = false;
			break;
		}
		// Slides all five buttons back and fades the preview panel out over 2 seconds. Setting
		// ClearMenuEnd ends the polling loop in ClearMenuWait.
		if (closesMenu) {
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Next").GetComponent<TweenPosition>().PlayReverse();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Restart").GetComponent<TweenPosition>().PlayReverse();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_exit").GetComponent<TweenPosition>().PlayReverse();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_facebook").GetComponent<TweenPosition>().PlayReverse();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_twitter").GetComponent<TweenPosition>().PlayReverse();
			SetTweenAlpha(jtjPanel.wigets[5].GetComponent<TweenAlpha>(), 1.0f, 0.0f, 2.0f);
			ClearMenuEnd = true;
		}
	}
	
	/// <summary>
	/// ChapterClear picks the longer path, which shows the stage banner before the menu and fades
	/// it out afterwards. ClearMenuEnd is reset at the start and at the end, so a flag left over
	/// from an earlier run cannot skip the wait.
	/// </summary>
	public IEnumerator ClearMenuWait(bool ChapterClear)
	{
		isOnStage = false;
		GameCleared = true;
		ClearMenuEnd = false;
		// Experience scales with the stage level. NowStageLevel 3 grants 300.
		GetExperiencePoint(100 * NowStageLevel);
		// Yielding on StartCoroutine waits until the BGM fade-out coroutine has finished before
		// the play panel starts fading.
		yield return StartCoroutine("BGMFadeOut", 0.4f);
		panel__Play.StartFadeNGUIPanel(0f, 2f, false);
		
		StringBuilder eventNameBuilder = new StringBuilder();
		// D3 pads the index to three digits, so stage 7 gives "Clear_Mission_007".
		eventNameBuilder.AppendFormat("Clear_Mission_{0:D3}", nowStageNumber);
		Debug.Log(eventNameBuilder.ToString());
		
		string clearEventName = eventNameBuilder.ToString();
		Dictionary<string, object> stageParameters = new Dictionary<string, object>();
		stageParameters.Add("StageLevel", (int)nowStageNumber);
		stageParameters.Add("PlayerLevel", (int)theLevel);
		stageParameters.Add("BulletCount", (int)maxBullet);
		stageParameters.Add("Used Continue", (int)ContinueCount);
		UnityAnalytics.CustomEvent(clearEventName, stageParameters);
		
		// Stages past the end of StageClearCode unlock no achievement.
		if (nowStageNumber < Achievement.StageClearCode.Length) {
			UnlockAchievementById(Achievement.StageClearCode[nowStageNumber]);
		}
		// The limit rises to the next stage only when it is below that stage and below the total
		// stage count. For example, with a limit of 4, stage 4 cleared and 30 stages, the limit
		// becomes 5. Once the limit reaches TotalStageCount, it no longer rises.
		if (stageLevelLimit < nowStageNumber+1 && stageLevelLimit < JAStruckMng.I.TotalStageCount) {
			stageLevelLimit = nowStageNumber+1;
		}
		// The next stage index becomes -1 when it lies beyond the limit. The labels and slide-in
		// tweens below then run only when a next stage exists.
		int NextStageLebel = nowStageNumber+1;
		if (NextStageLebel > stageLevelLimit) {
			NextStageLebel = -1;
		}
		// Progress, including a raised limit, is saved before the menu is shown.
		PlayerPrefsSave(true);
		if (NextStageLebel > 0) {
			StringBuilder nextStageLabel = new StringBuilder();
			nextStageLabel.Append("Stage ");
			// Labels are one-based, so NextStageLebel 5 shows "Stage 6".
			nextStageLabel.Append(NextStageLebel + 1);
			StringBuilder thisStageLabel = new StringBuilder();
			thisStageLabel.Append("Stage ");
			thisStageLabel.Append(nowStageNumber + 1);
			
			string nextStageName = JAStruckMng.I.GetStageName(NextStageLebel);
			string stageDescription = JAStruckMng.I.GetStageDescription(NextStageLebel);
			string stagePreview = JAStruckMng.I.GetStagePreview(NextStageLebel);
			
			string[] mainTexts = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>().strings();
			jtjPanel.wigets[5].transform.FindChild("Preview_StageNum").GetComponent<UILabel>().text = nextStageLabel.ToString();
			jtjPanel.wigets[5].transform.FindChild("Preview_Label").GetComponent<UILabel>().text = nextStageName;
			jtjPanel.wigets[5].transform.FindChild("Description").GetComponent<UILabel>().text = stageDescription;
			jtjPanel.wigets[5].GetComponent<UISprite>().spriteName = stagePreview;
			jtjPanel.wigets[5].GetComponent<UISprite>().MarkAsChanged();
			
			// The mainTexts indexes point at localized strings in the MainText store, and their order
			// must stay in step with it.
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Next").transform.FindChild("Stage_Name_Next").GetComponent<UILabel>().text = mainTexts[35];
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Next").transform.FindChild("Stage_Next").GetComponent<UILabel>().text = nextStageLabel.ToString();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Restart").transform.FindChild("Stage_Name_Restart").GetComponent<UILabel>().text = mainTexts[33];
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Restart").transform.FindChild("Stage_Restart").GetComponent<UILabel>().text = thisStageLabel.ToString();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_exit").transform.FindChild("Exit_Label").GetComponent<UILabel>().text = mainTexts[34];
			
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Next").GetComponent<TweenPosition>().PlayForward();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_Restart").GetComponent<TweenPosition>().PlayForward();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_exit").GetComponent<TweenPosition>().PlayForward();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_facebook").GetComponent<TweenPosition>().PlayForward();
			jtjPanel.wigets[4].transform.FindChild("ButtonSet_twitter").GetComponent<TweenPosition>().PlayForward();
		}
		// Both paths play the same clip. The chapter path waits 1.6 s, shows the banner with
		// StageInfoText, waits 1 s more and then opens the menu while the banner fades.
		if (ChapterClear) {
			myAudio_BGM.PlayOneShot(audioClips[20], 1f);

			yield return new WaitForSeconds(1.6f);
			panel__Public.wigets[3].SetActive(true);
			panel__Public.wigets[3].transform.FindChild("Label_stage").GetComponent<UILabel>().text = StageInfoText();
			SpotSprite spotSprite = panel__Public.wigets[3].GetComponent<SpotSprite>();
			spotSprite.StartChangeFunction("ChangeColor", 1f, 1f, 1f, 1f, 1f, false);

			yield return new WaitForSeconds(1f);
			jtjPanel.wigets[4].SetActive(true);
			jtjPanel.wigets[5].SetActive(true);
			spotSprite.StartChangeFunction("ChangeColor", 1f, 1f, 1f, 0f, 2f, false);
			SetTweenAlpha(jtjPanel.wigets[5].GetComponent<TweenAlpha>(), 0.0f, 1.0f, 2.0f);
			// Polls every 0.4 s until ClearMenuButton sets ClearMenuEnd from a non-share button.
			while (!ClearMenuEnd) {
				yield return new WaitForSeconds(0.4f);
			}
			// After the menu closes, the banner fades to transparent black over 0.4 s. After 1 s
			// the public panel fades and the banner is hidden.
			spotSprite.StartChangeFunction("ChangeColor", 0f, 0f, 0f, 0f, 0.4f, false);
			yield return new WaitForSeconds(1f);
			panel__Public.StartFadeNGUIPanel(0f, 1f, false);
			panel__Public.wigets[3].SetActive(false);
		} else {
			myAudio_BGM.PlayOneShot(audioClips[20], 1f);

			yield return new WaitForSeconds(1f);
			jtjPanel.wigets[4].SetActive(true);
			jtjPanel.wigets[5].SetActive(true);
			SetTweenAlpha(jtjPanel.wigets[5].GetComponent<TweenAlpha>(), 0.0f, 1.0f, 2.0f);
			while (!ClearMenuEnd) {
				yield return new WaitForSeconds(0.4f);
			}
		}
		ClearMenuEnd = false;
	}
	
	/// <summary>
	/// When not logged in, this starts a connection and then defers to waitShowAchievements instead
	/// of opening the UI at once.
	/// </summary>
	public void ShowAchievements() {
		if (!GoogleLoggedIn) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
			GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;
			StartCoroutine(waitShowAchievements(1.0f));
		} else {
			SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
		}
	}
	
	/// <summary>
	/// Waits the initial delay, then checks login every 0.1 s for up to 5 s. The achievements UI is
	/// requested whether or not login succeeded.
	/// </summary>
	IEnumerator waitShowAchievements(float delay) 
	{
		yield return new WaitForSeconds(delay);
		float waitTime = Time.time + 5.0f;
		while (Time.time < waitTime) {
			if (GoogleLoggedIn) break;
			yield return new WaitForSeconds(0.1f);
		}
		SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Follows the same connect-then-wait pattern as ShowAchievements, for the Abyss leaderboard.
	/// </summary>
	public void ShowLeaderboard () {
		if (!GoogleLoggedIn) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
			GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;
			StartCoroutine(waitShowLeaderboard(1.0f));
		} else {
			SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(Achievement.AbyssLeaderboard);
		}
	}
	
	IEnumerator waitShowLeaderboard(float delay)
	{
		yield return new WaitForSeconds(delay);
		float waitTime = Time.time + 5.0f;
		while (Time.time < waitTime) {
			if (GoogleLoggedIn) break;
			yield return new WaitForSeconds(0.1f);
		}
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(Achievement.AbyssLeaderboard);
	}
	
	/// <summary>
	/// Shows the opaque stage banner and hides the preview and all five buttons, so the screenshot
	/// holds only the banner over the scene. Everything is restored five real seconds after the
	/// share intent starts.
	/// </summary>
	public IEnumerator ScreenShotClearToSNS(int type, string Message)
	{
		panel__Public.wigets[3].SetActive(true);
		panel__Public.wigets[3].GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
		panel__Public.wigets[3].transform.FindChild("Label_stage").GetComponent<UILabel>().text = StageInfoText();
		jtjPanel.wigets[5].SetActive(false);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_Next").gameObject.SetActive(false);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_Restart").gameObject.SetActive(false);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_exit").gameObject.SetActive(false);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_facebook").gameObject.SetActive(false);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_twitter").gameObject.SetActive(false);
		
		// The wait uses realtimeSinceStartup, so it is not slowed when Time.timeScale is near
		// zero.
		float timer = Time.realtimeSinceStartup + 0.2f;
		while (Time.realtimeSinceStartup < timer) {
			yield return null;
		}
		
		string target = "twi";
		// Type 1 targets "facebook.katana". Every other type uses "twi".
		switch(type) {
		case 1:
			target = "facebook.katana";
			break;
		case 2:
			target = "twi";
			break;
		default:
			target = "twi";
			break;
		}
		
		// ReadPixels has to run after the frame has rendered. Reading earlier could capture an
		// incomplete image.
		yield return new WaitForEndOfFrame();
		
		// The full-screen texture is RGB24 with no alpha and no mipmaps.
		Texture2D Screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		Screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		Screenshot.Apply();
		
		// A type of 0 or below passes an empty target instead of a package name.
		if (type > 0) {
			AndroidSocialGate.StartShareIntent("Share", Message, Screenshot, target);
		} else {
			AndroidSocialGate.StartShareIntent("Share", Message, Screenshot, string.Empty);
		}
		// The texture is destroyed right after StartShareIntent returns.
		Destroy(Screenshot);
		
		yield return null;
		
		timer = Time.realtimeSinceStartup + 5f;
		while (Time.realtimeSinceStartup < timer) {
			yield return null;
		}
		panel__Public.wigets[3].SetActive(false);
		// Alpha goes back to 0 so the banner starts hidden the next time ClearMenuWait shows it.
		panel__Public.wigets[3].GetComponent<UISprite>().color = new Color(1f,1f,1f,0f);
		jtjPanel.wigets[5].SetActive(true);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_Next").gameObject.SetActive(true);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_Restart").gameObject.SetActive(true);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_exit").gameObject.SetActive(true);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_facebook").gameObject.SetActive(true);
		jtjPanel.wigets[4].transform.FindChild("ButtonSet_twitter").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Takes the same capture for the pause and game-over screens. It hides only ScreenShotObject
	/// and shows it again after 5 real seconds.
	/// </summary>
	public IEnumerator ScreenShotToSNS(int type, string Message)
	{
		MenuDepth = 1;
		ScreenShotObject.SetActive(false);
		
		yield return null;
		
		float timer = Time.realtimeSinceStartup + 0.2f;
		while (Time.realtimeSinceStartup < timer) {
			yield return null;
		}
		
		string target = "twi";
		switch(type) {
		case 1:
			target = "facebook.katana";
			break;
		case 2:
			target = "twi";
			break;
		default:
			target = "twi";
			break;
		}
		
		yield return new WaitForEndOfFrame();
		
		Texture2D Screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		Screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		Screenshot.Apply();
		
		if (type > 0) {
			AndroidSocialGate.StartShareIntent("Share", Message, Screenshot, target);
		} else {
			AndroidSocialGate.StartShareIntent("Share", Message, Screenshot, string.Empty);
		}
		Destroy(Screenshot);
		
		yield return null;
		
		timer = Time.realtimeSinceStartup + 5f;
		while (Time.realtimeSinceStartup < timer) {
			yield return null;
		}
		ScreenShotObject.SetActive(true);
		
		yield return null;
	}
	
	/// <summary>
	/// With a UI object, only that object is hidden. With null, the game is nearly frozen through a
	/// tiny timeScale instead. This coroutine does not restore timeScale. The Cancel case of
	/// ScreenShotMenuButton sets it back to 1 when no pause or game-over menu is active.
	/// </summary>
	public IEnumerator ScreenShotToPNG(GameObject UI)
	{
		MenuDepth = 0;
		if (UI != null) {
			UI.SetActive(false);
		} else {
			Time.timeScale = 0.00001f;
		}
		
		yield return null;
		
		// This is a real-time wait, because scaled time barely advances at timeScale 0.00001.
		float timer = Time.realtimeSinceStartup + 0.2f;
		while (Time.realtimeSinceStartup < timer) {
			yield return null;
		}
		
		yield return new WaitForEndOfFrame();
		
		Texture2D Screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		Screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		Screenshot.Apply();
		
		// FindObjectOfType returns the first active CaptureAndSave in the scene, which then saves
		// the texture to the gallery.
		CaptureAndSave snapShot = GameObject.FindObjectOfType(typeof(CaptureAndSave)) as CaptureAndSave;
		snapShot.SaveTextureToGallery (Screenshot);
		
		Destroy(Screenshot);
		
		yield return null;
		// ScreenShotObject is reactivated here, not the UI object passed in.
		ScreenShotObject.SetActive(true);
		
		yield return null;
	}
	
	/// <summary>
	/// gameOverMenuState above 0 selects the "Failed" wording; otherwise the "Playing" wording is
	/// used. Abyss levels are counted from AbyssStart, so AbyssStart 100 and AbyssLevel 112 give
	/// "#SilverBullet Failed Abyss Level 12".
	/// </summary>
	void ScreenShotMenuButton(GameObject thisButton)
	{
		StringBuilder sb = new StringBuilder();
		if (gameOverMenuState > 0) {	// Failed
			sb.Append("#SilverBullet Failed ");
			if (GameMode == ENUMgameMode.Abyss) {
				sb.Append("Abyss Level ");
				sb.Append((int)AbyssLevel - (int)AbyssStart); 
			} else {
				sb.Append("Stage ");
				sb.Append(nowStageNumber + 1);
			}
		} else {						// pause
			if (GameMode == ENUMgameMode.Abyss) {
				sb.Append("#SilverBullet Playing Abyss Level ");
			} else {
				sb.Append("#SilverBullet Playing Stage ");
			}
			sb.Append(GameMode == ENUMgameMode.Abyss ? (int)AbyssLevel - (int)AbyssStart : nowStageNumber + 1);
		}
		switch(thisButton.gameObject.name)
		{
		case "FaceBook":
			StartCoroutine(ScreenShotToSNS(1, sb.ToString()));
			break;
		case "Twitter":
			StartCoroutine(ScreenShotToSNS(2, sb.ToString()));
			break;
		// The pause menu takes priority over the game-over panel. When neither is active, normal
		// time is resumed.
		case "Cancel":
			ScreenShotObject.SetActive(false);
			if (pauseMenuState > 0) {
				panel_PauseMenu.gameObject.SetActive(true);
			} else if (gameOverMenuState > 0) {
				panel_GameOverMenu.wigets[3].gameObject.SetActive(true);
			} else {
				Time.timeScale = 1f;
			}
			break;
		}
		// StartCoroutine runs the share coroutine up to its first yield before returning. The
		// MenuDepth = 1 it sets is therefore replaced by this 0.
		MenuDepth = 0;
	}
	
	/// <summary>
	/// Scores are silently dropped unless the player is logged in and OnlineService is above 0.
	/// </summary>
	public void SubmitScore(int score) {
		if (!GoogleLoggedIn) return;
		if (OnlineService > 0) {
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(Achievement.AbyssLeaderboard, score);
		}
	}
	
	/// <summary>
	/// "Yes" resumes at SavedAbyssLevel and "No" starts at AbyssStart + 1, each sending an
	/// analytics event. Any other name starts at AbyssStart + 1 without one. The stage level is set
	/// and continues are reset before StartStage runs.
	/// </summary>
	void AbyssMenuButton(GameObject thisButton)
	{
		switch(thisButton.gameObject.name)
		{
		case "Yes":
			AbyssLevel = SavedAbyssLevel;
			string YesStart = "Abyss_Start_Best";
			Dictionary<string, object> sParameter = new Dictionary<string, object>();
			sParameter.Add("StartLevel", (int)SavedAbyssLevel);
			sParameter.Add("PlayerLevel", (int)theLevel);
			UnityAnalytics.CustomEvent(YesStart, sParameter);
			break;
		case "No":
			AbyssLevel = AbyssStart + 1;
			string NoStart = "Abyss_Start_Zero";
			sParameter = new Dictionary<string, object>();
			sParameter.Add("StartLevel", (int)(AbyssStart + 1));
			sParameter.Add("PlayerLevel", (int)theLevel);
			UnityAnalytics.CustomEvent(NoStart, sParameter);
			break;
		default:
			AbyssLevel = AbyssStart + 1;
			break;
		}
		AskAbyssStart.SetActive(false);

		SetStageLevel(AbyssLevel);
		ContinueCount = 0;
		Set_stagePhaseSet(-1);
		StartCoroutine(StartStage(NextStageName()));
	}
	
	/// <summary>
	/// Only sets StartPatch. This method does no patching itself.
	/// </summary>
	public void PatchData()
	{
		StartPatch = true;
	}
	
	public void StartCheckLicense()
	{
		LicenseCheck = true;
	}
}
