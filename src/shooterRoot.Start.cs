using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public partial class shooterRoot : MonoBehaviour
{
	void Start () 
	{
		// Caches the shared instance first, because every UI lookup below goes through
		// one.oneUIRoot and OnLevelWasLoaded skips SetMySBPC while one is still null.
		one = theOne.oneThis;
		// Data is loaded only when the JAManager instance exists; otherwise this step is skipped
		// without error.
		if (JAManager.I != null)
		{
			JAManager.I.LoadData();
		}

		// isMobilePlatform is set for Android and iPhone only, and the texture check below depends
		// on it.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isMobilePlatform = true;
		}
		if(Application.platform == RuntimePlatform.Android) {
			Application.targetFrameRate = 30;
		}

		// The current quality level and texture limit are copied into obscured fields, so they
		// start from whatever QualitySettings holds now.
		GraphicOption = (ObscuredInt)QualitySettings.GetQualityLevel();
		TextureSize = (ObscuredInt)QualitySettings.masterTextureLimit;
		// On a mobile screen narrower than 1000 pixels, for example 800 wide, the texture limit
		// becomes 3 and is applied at once, so Unity drops the top three mip levels of every
		// texture.
		if(Screen.width < 1000 && isMobilePlatform) {
			TextureSize = (ObscuredInt)3;
			QualitySettings.masterTextureLimit = TextureSize;
		}

		#region GooglePlay
		// The string-named connection events are registered here, and typed static actions follow
		// below.
		SA_Singleton<GooglePlayConnection>.instance.addEventListener(
			"player_connected", OnPlayerConnected);

		//when a player disconnects from Google Play, this event will be dispatched
		SA_Singleton<GooglePlayConnection>.instance.addEventListener(
			"player_disconnected", OnPlayerDisconnected);

		SA_Singleton<GooglePlayConnection>.instance.addEventListener(
			"connection_result_received", OnConnectionResult);

		// These are static events, so each handler stays subscribed until removed; the leaderboard
		// and score handlers remove themselves on their first call.
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

		#endregion GooglePlay

		// The screen size is captured once here, and the flash overlay below is sized from these
		// values.
		Valid = true;
		wi = Screen.width;
		hei = Screen.height;
		MeleeEvent = 0;

		#region GetHeroComponent	
		// ShootPivot must be a direct child of this object: the aim point lookups below call Find
		// on it and would throw if it were missing.
		charaCon = GetComponent<CharacterController>();
		myLineRenderer = GetComponent<LineRenderer>();
		transform_ShootPivot = transform.Find("ShootPivot");
		#endregion

		#region GetAimPoint
		apH = transform_ShootPivot.Find("AimPoint(H)").GetComponent<AimPoint>();
		apL = transform_ShootPivot.Find("AimPoint(L)").GetComponent<AimPoint>();
		apR = transform_ShootPivot.Find("AimPoint(R)").GetComponent<AimPoint>();
		#endregion

		#region GetAudio
		// FindChild and .audio are Unity's older shortcuts for finding a child transform and
		// getting its AudioSource.
		myAudio_effect = transform.FindChild("audio_effect").audio;
		myAudio_BGM = transform.FindChild("audio_BGM").audio;
		#endregion

		#region GetUI
		// These paths are relative to the UI root, so renaming or moving any panel in the
		// hierarchy breaks the lookup.
		panel__Public = one.oneUIRoot.transform.Find("UICamera(2D)/GameUI/Panel__Public").GetComponent<NGUIPanel>();
		panel__Play = one.oneUIRoot.transform.Find("UICamera(2D)/GameUI/Panel__Play").GetComponent<NGUIPanel>();
		panel_GameOverMenu = one.oneUIRoot.transform.Find("UICamera(2D)/GameUI/Panel_GameOverMenu").GetComponent<NGUIPanel>();
		panel_PauseMenu = one.oneUIRoot.transform.Find("UICamera(2D)/GameUI/Panel_PauseMenu").GetComponent<NGUIPanel>();
		// GameObject.Find searches only active objects in the whole scene, so this label must be
		// active when Start runs.
		FalseLabel = GameObject.Find("Label_talkShadow").GetComponent<UILabel>();
		#endregion

		#region InstantiateUI
		// Each title menu is loaded from Resources only when no panel is assigned yet, which keeps
		// a second copy from being created.
		if(panel_TitleMenuA == null) {
			Object titleMenuAPrefab = Resources.Load("Prefabs/UI/Panel_TitleMenuA");
			GameObject titleMenuAObject = Instantiate(titleMenuAPrefab) as GameObject;
			// Instantiate adds "(Clone)" to the object's name; this call removes it so the name
			// matches the prefab.
			titleMenuAObject.name = ReplaceString(titleMenuAObject.name, "(Clone)", string.Empty);
			// Setting the parent keeps the world transform, so scale and position are reset
			// afterwards to sit at the origin of the first UI root child.
			titleMenuAObject.transform.parent = one.oneUIRoot.transform.GetChild(0);
			titleMenuAObject.transform.localScale = Vector3.one;
			titleMenuAObject.transform.localPosition = Vector3.zero;
			panel_TitleMenuA = titleMenuAObject.GetComponent<NGUIPanel>();
		}
		if(panel_TitleMenuB == null) {
			Object titleMenuBPrefab = Resources.Load("Prefabs/UI/Panel_TitleMenuB");
			GameObject titleMenuBObject = Instantiate(titleMenuBPrefab) as GameObject;
			titleMenuBObject.name = ReplaceString(titleMenuBObject.name, "(Clone)", string.Empty);
			titleMenuBObject.transform.parent = one.oneUIRoot.transform.GetChild(0);
			titleMenuBObject.transform.localScale = Vector3.one;
			titleMenuBObject.transform.localPosition = Vector3.zero;
			panel_TitleMenuB = titleMenuBObject.GetComponent<NGUIPanel>();
		}
		jtjPanel = one.oneUIRoot.transform.Find("UICamera(2D)/GameUI/jtj/Panel").GetComponent<NGUIPanel>();

		#endregion

		#region GetPlayUIComponent
		// The wigets indices are fixed slots: 5 holds HP, 6 level, 7 bullets, 9 grenades and 1 the
		// sneak icon. Reordering that array breaks these lookups.
		myHPUIFilledSprite = panel__Play.wigets[5].transform.Find("SpriteFill").GetComponent<UISprite>();
		myHPStringLabel = panel__Play.wigets[5].transform.Find("Label").GetComponent<StringLabel>();
		myAEPUIFilledSprite = GameObject.Find("Icon_Roll").GetComponent<UISprite>();
		myAEPUIFilledSprite2 = GameObject.Find("Icon_Kick").GetComponent<UISprite>();
		sneakCoolUIFilledSprite = GameObject.Find("Icon_Sneak").GetComponent<UISprite>();
		sneakCoolSpotSprite = GameObject.Find("Icon_Sneak").GetComponent<SpotSprite>();
		// The first three play widgets are switched on at start.
		panel__Play.wigets[0].SetActive(true);	
		panel__Play.wigets[1].SetActive(true);
		panel__Play.wigets[2].SetActive(true);
		myAEPSpotSprite = panel__Play.wigets[2].transform.Find("RightRingFrame").GetComponent<SpotSprite>();
		myBulletsStringLabel = panel__Play.wigets[7].GetComponent<StringLabel>();
		grenadesCountStringLabel = panel__Play.wigets[9].transform.Find("Label_count").GetComponent<StringLabel>();
		fragCoolUIFilledSprite = panel__Play.wigets[9].transform.Find("SpriteFill").GetComponent<UISprite>();
		fragCoolSpotSprite = panel__Play.wigets[9].transform.Find("SpriteFrame").GetComponent<SpotSprite>();
		sneakCoolUIFilledSprite = panel__Play.wigets[1].transform.Find("Icon_Sneak").GetComponent<UISprite>();
		sneakCoolSpotSprite = panel__Play.wigets[1].transform.Find("Icon_Sneak").GetComponent<SpotSprite>();
		LvFilledSprite = panel__Play.wigets[6].transform.Find("SpriteFill").GetComponent<UISprite>();
		LvStringLabel = panel__Play.wigets[6].transform.Find("Label").GetComponent<StringLabel>();
		screenCover = GameObject.Find("ScreenCover").GetComponent<UISprite>();
		Quest = GameObject.Find("QuestLabel").GetComponent<StringLabel>();
		#endregion

		#region DebugVariablesInitialize
		// The flash overlay covers the whole screen, using the size read above.
		flashScreen.pixelInset = new Rect(0, 0, wi, hei);
		testGUIStyle.fontSize = CalculateFontSize(4);
		testBGUIStyle.fontSize = CalculateFontSize(4);
		#endregion

		// Holds timestamps for up to ten new touches.
		timesOfLastNewTouches = new float[10];

		ring_noiseRange = transform.Find("ring_noiseRange");
		ring_moveDirection = transform.Find("ring_moveDirection");
		ring_shootDirection = transform.Find("ring_shootDirection");

		// Both coroutines begin before the stage starts and run alongside it from then on.
		StartCoroutine(StartCheckDashTarget());
		StartCoroutine(RightPadUpdate());

		#region ContainerLanguage
		// Korean, Japanese and Russian map to their own codes; any other system language, such as
		// French, falls back to English.
		int defaultLanguage = global::LanguageCode.English;
		switch(Application.systemLanguage) {
		case SystemLanguage.Korean:
			defaultLanguage = global::LanguageCode.Korean;
			break;
		case SystemLanguage.Japanese:
			defaultLanguage = global::LanguageCode.Japaness;
			break;
		case SystemLanguage.English:
			defaultLanguage = global::LanguageCode.English;
			break;
		case SystemLanguage.Russian:
			defaultLanguage = global::LanguageCode.Russian;
			break;
		default:
			defaultLanguage = global::LanguageCode.English;
			break;
		}
		#endregion
		#region TempContainerInitialize		
		// Each key is written only when it is missing, so saved progress is never overwritten.
		// PlayerPrefsLoad runs after all of them, so it always finds every key.
		if(!ObscuredPrefs.HasKey("bulletsCount")) {
			ObscuredPrefs.SetInt("bulletsCount",1997997997);
		}
		if(!ObscuredPrefs.HasKey("maxBullet")) {
			ObscuredPrefs.SetInt("maxBullet",1997997997);
		}
		if(!ObscuredPrefs.HasKey("grenadesCount")) {
			ObscuredPrefs.SetInt("grenadesCount",1997997997);
		}
		if(!ObscuredPrefs.HasKey("experiencePoint")) {
			ObscuredPrefs.SetInt("experiencePoint",0);
		}
		if(!ObscuredPrefs.HasKey("playerLevel")) {
			ObscuredPrefs.SetInt("playerLevel",1);
		}
		if(!ObscuredPrefs.HasKey("stageLevelLimit")) {
			ObscuredPrefs.SetInt("stageLevelLimit",0);
		}
		if(!ObscuredPrefs.HasKey("stageLevel")) {
			ObscuredPrefs.SetInt("stageLevel",1);
		}
		if(!ObscuredPrefs.HasKey("karmaPoint")) {
			ObscuredPrefs.SetInt("karmaPoint",1997997997);
		}
		if(!ObscuredPrefs.HasKey("lastStageIndex")) {
			ObscuredPrefs.SetInt("lastStageIndex",0);
		}

		if(!ObscuredPrefs.HasKey("Damage")) {
			ObscuredPrefs.SetInt("Damage",0);
		}
		if(!ObscuredPrefs.HasKey("Accuracy")) {
			ObscuredPrefs.SetInt("Accuracy",0);
		}
		if(!ObscuredPrefs.HasKey("Armor")) {
			ObscuredPrefs.SetInt("Armor",1997997997);
		}
		if(!ObscuredPrefs.HasKey("Speed")) {
			ObscuredPrefs.SetInt("Speed",0);
		}
		if(!ObscuredPrefs.HasKey("DemonHeart")) {
			ObscuredPrefs.SetInt("DemonHeart",1997997997);
		}
		if(!ObscuredPrefs.HasKey("Continue")) {
			ObscuredPrefs.SetInt("Continue",5);
		}
		if(!ObscuredPrefs.HasKey("AbyssLevel")) {
			ObscuredPrefs.SetInt("AbyssLevel",30);
		}
		// This default relies on the language chosen in the switch above, so that block must stay
		// ahead of this one.
		if(!ObscuredPrefs.HasKey("Language")) {
			ObscuredPrefs.SetInt("Language",defaultLanguage);
		}
		if(!ObscuredPrefs.HasKey("GraphicOption")) {
			ObscuredPrefs.SetInt("GraphicOption",1);
		}
		if(!ObscuredPrefs.HasKey("TextureSize")) {
			ObscuredPrefs.SetInt("TextureSize",2);
		}
		if(!ObscuredPrefs.HasKey("AbyssBestScore")) {
			ObscuredPrefs.SetInt("AbyssBestScore",0);
		}
		if(!ObscuredPrefs.HasKey("OnlineService")) {
			ObscuredPrefs.SetInt("OnlineService",1);
		}
		if(!ObscuredPrefs.HasKey("UseOnlineSave")) {
			// Unlike the other keys, this one is stored as a bool.
			ObscuredPrefs.SetBool("UseOnlineSave",true);
		}
		PlayerPrefsLoad();
		#endregion

		mustCloseCoroutine = false;

		// Test buttons are enabled only when running in the Windows or macOS editor.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			isTestButton = true;
		}

		// The first stage starts last, after the UI references are cached and the saved values are
		// loaded.
		StartCoroutine(StartStage("First"));

	}

	#region GooglePlayAction
	private void ActionConnectionResultReceived (GooglePlayConnectionResult result) 
	{
		if(result.IsSuccess) {
		} else {
			StringBuilder finalDialogMessageBuilder = new StringBuilder();
			finalDialogMessageBuilder.Append("Connection failed with code: ");
			finalDialogMessageBuilder.Append(result.code.ToString());
		}
	}

	/// <summary>
	/// Builds a two-line message with the achievement id and response status and shows it through
	/// ScreenDebug.
	/// </summary>
	private void OnAchievementUpdated(GP_GamesResult result) {

		string status = result.response.ToString();
		string achievementId = result.achievementId;
		StringBuilder finalDialogMessageBuilder = new StringBuilder();
		finalDialogMessageBuilder.Append("Achievement Updated: Id: ");
		finalDialogMessageBuilder.Append(achievementId);
		finalDialogMessageBuilder.Append("\n status: ");
		finalDialogMessageBuilder.Append(status);
		ScreenDebug(finalDialogMessageBuilder.ToString());
	}

	private void OnLeaderBoardsLoaded(GooglePlayResult result) {
		
		// The handler unsubscribes before doing anything else, so it handles only one leaderboard
		// load per subscription.
		GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
		
		if(result.isSuccess) {
			
			// Returns early when the Abyss leaderboard is not among the loaded boards.
			if (SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard (Achievement.AbyssLeaderboard) == null) {
				return;
			}
			GPLeaderBoard board = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard (Achievement.AbyssLeaderboard);
			long MyScore = board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL ).score;
		} else {
			// On failure, an Android dialog shows the message from the result.
			AndroidMessage.Create ("Leader-Boards Loaded error: ", result.message);
			
		}
	}

	#region Submit
	private void OnScoreSubmited(GP_GamesResult result) {

		// Like the leaderboard handler, this removes itself after one callback.
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
		string leaderboradId = result.leaderboardId;
		string msg = result.message;
	}
	#endregion

	public void UnlockAchievementById (string ID)
	{
		// An empty id, or a user not signed in, skips the call to Google Play.
		if (ID == string.Empty) return;
		
		if (!GoogleLoggedIn) return;
		SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById (ID);
	}
	
	public void IncrementAchievementById (string ID, float value)
	{
		// Does nothing unless the user is signed in to Google Play.
		if (!GoogleLoggedIn) return;
		SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById (ID, 1);
	}
	#endregion

	/// <summary>
	/// Unity calls this after each scene load. Unused assets are unloaded and a garbage collection
	/// is forced, which frees memory held by the previous scene.
	/// </summary>
	private void OnLevelWasLoaded() {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// Only Stage1-3 has the Leviathan. The warning fish is found as its sibling through the
		// parent transform, and both are initialized here.
		if(Application.loadedLevelName == "Stage1-3") {
			goLeviathan = GameObject.Find("Stage1-3").transform.Find("Leviathan").gameObject;
			goLeviathan.GetComponent<Leviathan>().Initialize();
			goLeviathanWarningFish = goLeviathan.transform.parent.Find("LeviathanWarningFish").gameObject;
			goLeviathanWarningFish.GetComponent<LeviathanWarningFish>().Initialize();
		}
		// Each child of cameraCenter that has a SelfOffInScene component receives the new scene
		// name. Children without one are skipped.
		for(int i=0;i<cameraCenter.childCount;i++) {
			SelfOffInScene sosOffInScene = cameraCenter.GetChild(i).GetComponent<SelfOffInScene>();
			if(sosOffInScene!=null) {
				sosOffInScene.Do(Application.loadedLevelName);
			}
		}
		followingCameraRootIsOutControlled = false;
		// The camera tilt is reset only while the pivot is active. GetComponentInChildren would
		// not find a component on an inactive object.
		if(cameraPivot.gameObject.activeSelf) {
			cameraPivot.GetComponentInChildren<CameraTilt>().StartResetASecond();
		}

		// SetMySBPC is skipped on the title scene and before Start has assigned one.
		if(one != null && Application.loadedLevelName != titleSceneName) {
			SetMySBPC(currentSBPCNumber);
		}
	}

}
