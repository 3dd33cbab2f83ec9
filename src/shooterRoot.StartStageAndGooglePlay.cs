/*
 * Moves the game between the startup splash, the title menu and a playable stage, and handles the
 * Google Play license result, sign-in, achievements and cloud-save callbacks. StartStage picks one
 * of three paths by stage name: "First" runs the startup code check, the splash and the first
 * title load; the current title scene name returns to the menu; any other name loads that stage.
 * Both title paths choose the title scene from the abyss level and RandomStage.stageLevel just
 * before loading it. Saves flow SaveGoogle → MakeScreenshotAndSaveGameData → ActionGameSaveResult,
 * and loads flow OnPlayerConnected → LoadGoogle → ActionAvailableGameSavesLoaded →
 * LoadSpanshotByName. Valid is shared: the startup path waits on it and LicenseRequestResult sets
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using UnionAssets.FLE;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public partial class shooterRoot : MonoBehaviour
{
    #region StartStage
    /// <summary>
    /// Coroutine, so callers must start it with StartCoroutine. Each branch blacks out the screen
    /// and resets MenuDepth to 0 before it loads a scene.
    /// </summary>
    private System.Collections.IEnumerator StartStage(string stageName)
    {
        this.ResetAllStageMessege();
        this.DontStopEnding = false;
        // "First" is the startup request; otherwise the name is compared against titleSceneName,
        // which the title branches themselves reassign, so a menu return must pass the name
        // currently stored.
        if (stageName == "First")
        {
            yield return null;
            // From here on stageName holds the title scene name, so Initialize below receives that
            // name rather than "First".
            stageName = this.titleSceneName;
            this.GameMode = shooterRoot.ENUMgameMode.MainMenu;
            SpotSprite spotSprite = null;
            SpotSprite[] spotSprites = new SpotSprite[3];
            this.StartBlackScreen(1, 1f, 1f);
            this.MenuDepth = 0;
            // On iPhone both the remote run-code check and the app license flag are switched off,
            // so the polling block below is skipped.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                this.useGoogleDocsCheck = false;
                this.useAppLicense = false;
            }
            if (this.useGoogleDocsCheck)
            {
                this.CenterRing.GetComponent<UICenterRing>().MainText.text = "[connecting to server]";
                this.CenterRing.SetActive(true);
                // The store may still be empty while its data arrives, so it is polled once a
                // second until it holds an entry or 20 seconds pass; if it arrives after about 3
                // seconds, the loop ends after roughly three polls.
                string[] Codes = GameObject.Find("TextDatas/RunCode").GetComponent<StringStore_Google>().strings();
                float waitUntil = Time.time + 20f;
                while (Codes.Length < 1)
                {
                    Codes = GameObject.Find("TextDatas/RunCode").GetComponent<StringStore_Google>().strings();
                    if (Time.time > waitUntil)
                    {
                        break;
                    }
                    yield return new WaitForSeconds(1f);
                }
                // Valid is cleared before matching, so an empty list after the timeout leaves it
                // false.
                this.Valid = false;
                if (Codes.Length > 0)
                {
                    for (int i = 0; i < Codes.Length; i++)
                    {
                        // Each entry is compared with RunCode as an ObscuredString, and the first
                        // match is enough to accept.
                        if ((ObscuredString)Codes[i] == this.RunCode)
                        {
                            this.Valid = true;
                            break;
                        }
                    }
                }
                this.CenterRing.SetActive(false);
            }
            // With the check in use, a failed match calls QuitGame. In every case the coroutine
            // then waits in 0.1 s steps until Valid turns true, for example when
            // LicenseRequestResult reports LICENSED.
            if (!this.Valid)
            {
                if (this.useGoogleDocsCheck)
                {
                    Debug.Log("Not Valid!!");
                    if (!this.Valid)
                    {
                        this.QuitGame();
                    }
                }
                while (!this.Valid)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            // Frees memory before the splash and the title load start.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            this.SplashScreen.CreatedBy.SetActive(true);
            this.SplashScreen.CreatedBy.GetComponent<TweenAlpha>().enabled = true;
            this.SplashScreen.CreatedBy.GetComponent<TweenScale>().enabled = true;
            yield return new WaitForSeconds(2f);
            // Initialize runs only after the two-second "created by" tween.
            this.Initialize(stageName);
            this.myTransform.position = new Vector3(-3.9f, 0f, 5.8f);
            // Picks the title scene. An abyss level above AbyssStart + 1 forces _00 and clamps
            // AbyssLevel back to AbyssStart + 1. Otherwise stageLevel 0–2 gives _01, 3–8 gives
            // _02, 9–15 gives _03, 16–23 gives _04, 24–30 gives _05, 31–32 gives _02, 33–35 gives
            // _06, 36–41 gives _03, 42–44 gives _07, and 45 or more gives _00. For example,
            // stageLevel 20 gives _04 and 32 gives _02.
            if (this.AbyssLevel > this.AbyssStart + 1)
            {
                this.titleSceneName = "TitleSceneNemo_00";
                this.AbyssLevel = this.AbyssStart + 1;
            }
            else if (RandomStage.stageLevel < 3)
            {
                this.titleSceneName = "TitleSceneNemo_01";
            }
            else if (RandomStage.stageLevel < 9)
            {
                this.titleSceneName = "TitleSceneNemo_02";
            }
            else if (RandomStage.stageLevel < 16)
            {
                this.titleSceneName = "TitleSceneNemo_03";
            }
            else if (RandomStage.stageLevel < 24)
            {
                this.titleSceneName = "TitleSceneNemo_04";
            }
            else if (RandomStage.stageLevel < 31)
            {
                this.titleSceneName = "TitleSceneNemo_05";
            }
            else if (RandomStage.stageLevel < 33)
            {
                this.titleSceneName = "TitleSceneNemo_02";
            }
            else if (RandomStage.stageLevel < 36)
            {
                this.titleSceneName = "TitleSceneNemo_06";
            }
            else if (RandomStage.stageLevel < 42)
            {
                this.titleSceneName = "TitleSceneNemo_03";
            }
            else if (RandomStage.stageLevel < 45)
            {
                this.titleSceneName = "TitleSceneNemo_07";
            }
            else
            {
                this.titleSceneName = "TitleSceneNemo_00";
            }
            // The camera pivot is flagged as externally controlled and hidden before the title
            // scene loads.
            this.cameraPivotisOutControlled = true;
            this.cameraPivot.gameObject.SetActive(false);
            // The load is asynchronous, so the logo sequence below plays while the title scene
            // streams in.
            Application.LoadLevelAsync(this.titleSceneName);
            yield return new WaitForSeconds(1f);
            this.SplashScreen.CreatedBy.GetComponent<TweenAlpha>().PlayReverse();
            spotSprite = this.SplashScreen.BBR_Logo.GetComponent<SpotSprite>();
            // Each logo's colour is driven toward all ones and later toward all zeros over one
            // second, fading it in and then out one after another.
            spotSprite.StartChangeFunction("ChangeColor", 1f, 1f, 1f, 1f, 1f, false);
            yield return new WaitForSeconds(1f);
            // With OnlineService 1, the Google Play connection is started during the splash, so
            // sign-in runs alongside the logos.
            if (this.OnlineService == 1)
            {
                SA_Singleton<GooglePlayConnection>.instance.connect();
                GooglePlayerTemplate currentPlayer = SA_Singleton<GooglePlayManager>.instance.player;
            }
            yield return new WaitForSeconds(1f);
            spotSprite.StartChangeFunction("ChangeColor", 0f, 0f, 0f, 0f, 1f, false);
            spotSprite = this.SplashScreen.CK_Logo.GetComponent<SpotSprite>();
            spotSprite.StartChangeFunction("ChangeColor", 1f, 1f, 1f, 1f, 1f, false);
            yield return new WaitForSeconds(1.2f);
            yield return new WaitForSeconds(0.4f);
            spotSprite.StartChangeFunction("ChangeColor", 0f, 0f, 0f, 0f, 1f, false);
            // The title panel may not exist yet while the scene is still loading, so every use of
            // it here is null-checked.
            if (this.panel_TitleMenuA != null)
            {
                this.panel_TitleMenuA.isInputable = true;
            }
            // Widget 4 appears only when the player holds DemonHeart but has put none into the
            // four stats. For example, DemonHeart 3 with all stats at 0 shows it, while Damage 1
            // hides it.
            if (this.panel_TitleMenuA != null && this.DemonHeart > 0 && this.Damage == 0 && this.Accuracy == 0 && this.Armor == 0 && this.Speed == 0)
            {
                this.panel_TitleMenuA.wigets[4].SetActive(true);
            }
            yield return new WaitForSeconds(3.2f);
            // Removes the parent of the last logo sprite, then the splash component itself.
            UnityEngine.Object.Destroy(spotSprite.transform.parent.gameObject);
            if (this.SplashScreen != null)
            {
                UnityEngine.Object.Destroy(this.SplashScreen);
            }
            // Input is enabled again after the splash is gone, in case the panel only came into
            // existence during the later waits.
            if (this.panel_TitleMenuA != null)
            {
                this.panel_TitleMenuA.isInputable = true;
            }
        }
        else if (stageName == this.titleSceneName)
        {
            // Return-to-title path: the player is made immortal and marked off stage, and
            // autoplay, music and the play panels are faded out before anything is torn down.
            this.MenuDepth = 0;
            this.mustCloseCoroutine = true;
            this.GameMode = shooterRoot.ENUMgameMode.MainMenu;
            this.isImmortal = true;
            this.OutOfStage = true;
            this.isOnStage = false;
            this.StopAutoPlay();
            base.StartCoroutine("BGMFadeOut", 1);
            this.panel__Play.StartFadeNGUIPanel(0f, 2f, false);
            this.panel__Public.StartFadeNGUIPanel(0f, 2f, false);
            this.StartBlackScreen(1, 1f, 1f);
            this.haveKeysCount = 0;
            yield return base.StartCoroutine(WaitForRealSeconds(1f));
            this.Initialize(stageName);
            // Per-stage objects are destroyed before the title scene loads.
            if (mySBPC != null)
            {
                RemoveMySBPC();
            }
            if (JAManager.I != null)
            {
                Destroy(JAManager.I.gameObject);
            }
            if (JAPrefabMng.I != null)
            {
                Destroy(JAPrefabMng.I.gameObject);
            }
            this.stagePhaseNumber = 0;
            // The stage path destroys both title panels, so they are rebuilt here from Resources.
            // The "(Clone)" suffix is stripped so the object name matches the prefab, and the
            // panel is parented under the UI root's first child with unit scale and zero position.
            if (this.panel_TitleMenuA == null)
            {
                Object prefab = Resources.Load("Prefabs/UI/Panel_TitleMenuA");
                GameObject go = Instantiate(prefab) as GameObject;
                go.name = this.ReplaceString(go.name, "(Clone)", string.Empty);
                go.transform.parent = this.one.oneUIRoot.transform.GetChild(0);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                this.panel_TitleMenuA = go.GetComponent<NGUIPanel>();
            }
            if (this.panel_TitleMenuB == null)
            {
                Object prefab = Resources.Load("Prefabs/UI/Panel_TitleMenuB");
                GameObject go = Instantiate(prefab) as GameObject;
                go.name = this.ReplaceString(go.name, "(Clone)", string.Empty);
                go.transform.parent = this.one.oneUIRoot.transform.GetChild(0);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                this.panel_TitleMenuB = go.GetComponent<NGUIPanel>();
            }
            if (stageName == this.titleSceneName)
            {
                this.myTransform.position = new Vector3(-3.9f, 0f, 5.8f);
            }
            this.cameraPivotisOutControlled = true;
            this.cameraPivot.gameObject.SetActive(false);
            // Progress is saved before the title scene is chosen and loaded.
            this.PlayerPrefsSave(true);
            // Same selection as the startup path. It reassigns titleSceneName, so later
            // menu-return calls must pass the new value to reach this branch.
            if (this.AbyssLevel > this.AbyssStart + 1)
            {
                this.titleSceneName = "TitleSceneNemo_00";
                this.AbyssLevel = this.AbyssStart + 1;
            }
            else if (RandomStage.stageLevel < 3)
            {
                this.titleSceneName = "TitleSceneNemo_01";
            }
            else if (RandomStage.stageLevel < 9)
            {
                this.titleSceneName = "TitleSceneNemo_02";
            }
            else if (RandomStage.stageLevel < 16)
            {
                this.titleSceneName = "TitleSceneNemo_03";
            }
            else if (RandomStage.stageLevel < 24)
            {
                this.titleSceneName = "TitleSceneNemo_04";
            }
            else if (RandomStage.stageLevel < 31)
            {
                this.titleSceneName = "TitleSceneNemo_05";
            }
            else if (RandomStage.stageLevel < 33)
            {
                this.titleSceneName = "TitleSceneNemo_02";
            }
            else if (RandomStage.stageLevel < 36)
            {
                this.titleSceneName = "TitleSceneNemo_06";
            }
            else if (RandomStage.stageLevel < 42)
            {
                this.titleSceneName = "TitleSceneNemo_03";
            }
            else if (RandomStage.stageLevel < 45)
            {
                this.titleSceneName = "TitleSceneNemo_07";
            }
            else
            {
                this.titleSceneName = "TitleSceneNemo_00";
            }
            this.panel__Play.StartFadeNGUIPanel(0f, 2f, false);
            this.panel__Public.StartFadeNGUIPanel(0f, 2f, false);
            // Not null-checked here, because the block above recreates the panel when it is
            // missing.
            this.panel_TitleMenuA.isInputable = true;
            if (this.panel_TitleMenuA != null && this.DemonHeart > 0 && this.Damage == 0 && this.Accuracy == 0 && this.Armor == 0 && this.Speed == 0)
            {
                this.panel_TitleMenuA.wigets[4].SetActive(true);
            }
            Resources.UnloadUnusedAssets();
            // Unlike startup, the title scene is loaded synchronously.
            Application.LoadLevel(this.titleSceneName);
        }
        else
        {
            this.isImmortal = true;
            this.DeleteUISet_Boss();
            this.MenuDepth = 0;
            // The main camera's field of view is set to 20 before the stage loads, and again just
            // before the load request.
            theOne.oneThis.MainCamera.fieldOfView = 20f;
            // Random.Range with ints excludes its upper bound, so with 5 tips the index is 0 to 4.
            string[] tips = GameObject.Find("TextDatas/Tips").GetComponent<StringStore_Google>().strings();
            int tipIndex = UnityEngine.Random.Range(0, tips.Length);
            StringBuilder sb = new StringBuilder();
            sb.Append("Tip: ");
            sb.Append(tips[tipIndex]);
            this.StopAutoPlay();
            this.StartBlackScreen(1, 1f, 1f);
            yield return new WaitForSeconds(0.5f);
            this.CenterRing.GetComponent<UICenterRing>().MainText.text = sb.ToString();
            this.CenterRing.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Both title panels are destroyed and every reference to them is cleared, including
            // the matching fields reached through JAManager.I, so the title path knows to rebuild
            // them.
            if (this.panel_TitleMenuA != null)
            {
                UnityEngine.Object.Destroy(this.panel_TitleMenuA.gameObject);
                this.panel_TitleMenuA = null;
                JAManager.I.m_pItemRockOnPanel = null;
            }
            if (this.panel_TitleMenuB != null)
            {
                UnityEngine.Object.Destroy(this.panel_TitleMenuB.gameObject);
                this.panel_TitleMenuB = null;
                this.currentSubMenuPreview = null;
                JAManager.I.m_pTitleBMenu = null;
            }
            this.haveKeysCount = 0;
            // GameMode is read after Initialize runs with the stage name.
            this.Initialize(stageName);
            this.PlayerPrefsSave(true);
            // Sends an analytics event with the abyss level or the mission number, plus the player
            // level, all cast to int.
            if (this.GameMode == shooterRoot.ENUMgameMode.Abyss)
            {
                string eventName = "Start_Abyss";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("StageLevel", (int)this.AbyssLevel);
                eventData.Add("PlayerLevel", (int)this.theLevel);
                UnityAnalytics.CustomEvent(eventName, eventData);
            }
            else
            {
                string eventName = "Start_Mission";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("StageLevel", (int)this.nowStageNumber);
                eventData.Add("PlayerLevel", (int)this.theLevel);
                UnityAnalytics.CustomEvent(eventName, eventData);
                if (this.GameMode == shooterRoot.ENUMgameMode.Abyss)
                {
                    this.HardMode = false;
                }
                // Hard mode is switched off once the current stage number reaches stageLevelLimit;
                // with a limit of 10, stage 10 plays normally.
                if (this.stageLevelLimit <= this.nowStageNumber)
                {
                    this.HardMode = false;
                }
                // In hard mode the stage level is the larger of the player level and stageLevel +
                // 10. For example, stageLevel 12 with player level 25 gives 25, and with player
                // level 20 gives 22.
                if (this.HardMode)
                {
                    Debug.Log("HardMode!!!!!!!!!!");
                    if (this.theLevel > RandomStage.stageLevel + 10)
                    {
                        this.NowStageLevel = this.theLevel;
                    }
                    else
                    {
                        this.NowStageLevel = RandomStage.stageLevel + 10;
                    }
                }
                else
                {
                    this.NowStageLevel = RandomStage.stageLevel;
                }
            }
            this.panel__Public.StartFadeNGUIPanel(1f, 1.0f, false);
            this.mustCloseCoroutine = false;
            Camera.main.camera.fieldOfView = 20f;
            // MissionPlayTime and StartTime are taken when the load is requested, not when it
            // finishes.
            Application.LoadLevelAsync(stageName);
            this.MissionPlayTime = Time.time;
            this.StartTime = Time.time;
            this.GetAbyssScore(0);
            // The score label is shown only in Abyss mode and hidden for missions.
            if (this.GameMode == shooterRoot.ENUMgameMode.Abyss)
            {
                this.myScoreLabel.gameObject.SetActive(true);
            }
            else
            {
                this.myScoreLabel.gameObject.SetActive(false);
            }

            Resources.UnloadUnusedAssets();
        }
    }
    #endregion
    #region GooglePlayService
    /// <summary>
    /// A LICENSED result sets Valid, which releases the startup wait. Any other result shows a
    /// dialog built from MainText entries 66 and 57 and quits when that dialog completes.
    /// LicenseCheck is set for every result.
    /// </summary>
    public void LicenseRequestResult(AN_LicenseRequestResult result)
    {
        if (result == AN_LicenseRequestResult.LICENSED)
        {
            this.Valid = true;
        }
        else
        {
            string[] except = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>().strings();
            AndroidMessage ExceptMessage = AndroidMessage.Create("License Failed", except[66], except[57]);
            ExceptMessage.OnComplete += this.QuitGame;
        }
        this.LicenseCheck = true;
    }

    /// <summary>
    /// Resolves a saved-game conflict by keeping whichever snapshot has the later
    /// LastModifiedTimestamp. If the timestamps are equal, the primary snapshot is kept.
    /// </summary>
    private void ActionConflict(GP_SnapshotConflict result)
    {
        GP_Snapshot snapshot = result.Snapshot;
        GP_Snapshot conflicting = result.ConflictingSnapshot;
        GP_Snapshot newer = snapshot;
        if (snapshot.meta.LastModifiedTimestamp < conflicting.meta.LastModifiedTimestamp)
        {
            newer = conflicting;
        }
        result.Resolve(newer);
    }

    private void OnPlayerDisconnected()
    {
        this.ScreenDebug("DisConnected");
        this.GoogleLoggedIn = false;
    }

    /// <summary>
    /// The cloud save is loaded only until one load succeeds, because ActionGameSaveLoaded sets
    /// SaveLoaded. The achievements handler removes itself on its first call, so it must be
    /// re-added each time.
    /// </summary>
    private void OnPlayerConnected()
    {
        this.ScreenDebug("Connected");
        this.GoogleLoggedIn = true;
        if (!this.SaveLoaded)
        {
            this.LoadGoogle();
        }
        GooglePlayManager.ActionAchievementsLoaded += this.OnAchivmentsLoaded;
        SA_Singleton<GooglePlayManager>.instance.LoadAchievements();
    }

    private void OnAchivmentsLoaded(GooglePlayResult result)
    {
        GooglePlayManager.ActionAchievementsLoaded -= this.OnAchivmentsLoaded;
        if (result.isSuccess)
        {
            foreach (string id in SA_Singleton<GooglePlayManager>.instance.achievements.Keys)
            {
                GPAchievement achievement = SA_Singleton<GooglePlayManager>.instance.GetAchievement(id);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("Total Achievements:");
            sb.Append(SA_Singleton<GooglePlayManager>.instance.achievements.Count.ToString());
        }
        else
        {
            // Only a failed achievements load is shown on the debug label.
            StringBuilder sb = new StringBuilder();
            sb.Append("Achievements Loaded error: ");
            sb.Append(result.message);
            this.ScreenDebug(sb.ToString());
        }
    }

    private void OnConnectionResult(CEvent e)
    {
        GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
    }

    /// <summary>
    /// Looks up the label by name on every call and does nothing when it is absent.
    /// </summary>
    public void ScreenDebug(string text)
    {
        GameObject DebugObj = GameObject.Find("DebugMessege");
        if (DebugObj != null)
        {
            DebugObj.GetComponent<UILabel>().text = text;
        }
    }

    /// <summary>
    /// Saves only when the online service is on, the player is signed in and online saving is
    /// enabled.
    /// </summary>
    public void SaveGoogle()
    {
        if (this.OnlineService == 0)
        {
            return;
        }
        if (!this.GoogleLoggedIn)
        {
            return;
        }
        if (!this.UseOnlineSave)
        {
            return;
        }
        this.ScreenDebug("SaveGoogle");
        base.StartCoroutine(this.MakeScreenshotAndSaveGameData());
    }

    private void ActionNewGameSaveRequest()
    {
        base.StartCoroutine(this.MakeScreenshotAndSaveGameData());
    }

    /// <summary>
    /// Waits for the end of the frame because ReadPixels copies from the rendered frame. Only the
    /// bottom-left 256×256 pixels are captured as the snapshot image.
    /// </summary>
    private IEnumerator MakeScreenshotAndSaveGameData()
    {
        yield return new WaitForEndOfFrame();
        this.ScreenDebug("Start Set SaveData");
        cSaveData SaveData = new cSaveData();
        SaveData.Level = this.theLevel;
        SaveData.exp = this.experiencePoint;
        SaveData.StageLimit = this.stageLevelLimit;
        SaveData.NowStage = RandomStage.stageLevel;
        SaveData.AbyssLevel = this.BestAbyssLevel;
        SaveData.MaxBullet = this.maxBullet;
        SaveData.NowGrenade = this.grenadesCount;
        SaveData.NowContinue = this.Continue;
        SaveData.Damage = this.Damage;
        SaveData.Accuracy = this.Accuracy;
        SaveData.Armor = this.Armor;
        SaveData.Speed = this.Speed;
        SaveData.DemonHeart = this.DemonHeart;
        SaveData.Index = this.SaveIndex;
        SaveData.Language = this.LanguageCode;
        SaveData.AbyssBestScore = this.AbyssBestScore;
        this.ScreenDebug("End Set SaveData");
        int width = Screen.width;
        int height = Screen.height;
        Texture2D Screenshot = new Texture2D(256, 256, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0f, 0f, 256f, 256f), 0, 0);
        Screenshot.Apply();
        this.ScreenDebug("End Get SnapShot");
        // Every save uses the same snapshot name; the description carries the local time.
        string currentSaveName = "SilverBullet_SaveData";
        string description = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
        this.ScreenDebug("Start Map Json");
        string json = JsonMapper.ToJson(SaveData);
        // The result handler is added before the request and removes itself when it is called.
        GooglePlaySavedGamesManager.ActionGameSaveResult += this.ActionGameSaveResult;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, json, 0);
        UnityEngine.Object.Destroy(Screenshot);
        this.ScreenDebug("SaveData tried =" + json);
        yield break;
    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= this.ActionGameSaveResult;
        if (result.isSuccess)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Games Saved: ");
            sb.Append(result.Snapshot.meta.Title);
            this.ScreenDebug(sb.ToString());
        }
        else
        {
            this.ScreenDebug("Games Save FAILED!!");
        }
    }

    /// <summary>
    /// Applies a cloud save only when its Index is at least the local SaveIndex; for example, a
    /// cloud save at 4 is ignored when the local value is 5 and applied when it is 5.
    /// </summary>
    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        if (result.isSuccess)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Loaded Data : ");
            sb.Append(result.Snapshot.stringData);
            this.ScreenDebug(sb.ToString());
            cSaveData loadData = JsonMapper.ToObject<cSaveData>(result.Snapshot.stringData);
            if (loadData.Index < this.SaveIndex)
            {
                return;
            }
            this.SaveIndex = loadData.Index;
            this.theLevel = loadData.Level;
            this.SetLevel((int)this.theLevel);
            // Fills the level bar as exp / (level × 500), capped at 1. For example, level 4 with
            // 1500 exp gives 1500 / 2000 = 0.75.
            float ratio = loadData.exp / ((int)this.theLevel * 500f);
            if (ratio > 1f)
            {
                ratio = 1f;
            }
            this.LvFilledSprite.fillAmount = ratio;
            this.LanguageCode = loadData.Language;
            this.experiencePoint = loadData.exp;
            this.stageLevelLimit = loadData.StageLimit;
            this.SetStageLevel(loadData.NowStage);
            this.BestAbyssLevel = loadData.AbyssLevel;
            // Loaded values are kept within bounds: BestAbyssLevel is at least 30, maxBullet at
            // least 300, grenades at least 0, and each of the four stats at most 50.
            if (this.BestAbyssLevel < 30)
            {
                this.BestAbyssLevel = 30;
            }
            this.AbyssBestScore = loadData.AbyssBestScore;
            this.maxBullet = loadData.MaxBullet;
            this.grenadesCount = loadData.NowGrenade;
            if (this.maxBullet < 300)
            {
                this.maxBullet = 300;
            }
            if (this.grenadesCount < 0)
            {
                this.grenadesCount = 0;
            }
            this.Damage = loadData.Damage;
            this.Accuracy = loadData.Accuracy;
            this.Armor = loadData.Armor;
            this.Speed = loadData.Speed;
            this.DemonHeart = loadData.DemonHeart;
            this.Continue = loadData.NowContinue;
            Damage = Damage > 50 ? 50 : (int)Damage;
            Accuracy = Accuracy > 50 ? 50 : (int)Accuracy;
            Armor = Armor > 50 ? 50 : (int)Armor;
            Speed = Speed > 50 ? 50 : (int)Speed;

            // Marks the save as loaded so later connections skip LoadGoogle, then refreshes the
            // opening scene.
            SaveLoaded = true;
            SetOpeningNemoB();
        }
    }

    /// <summary>
    /// Runs only when the online service is on, online saving is enabled and the player is signed
    /// in. The handler is added before the request so the result is caught.
    /// </summary>
    public void LoadGoogle()
    {
        if (this.OnlineService == 0)
        {
            return;
        }
        if (!this.UseOnlineSave)
        {
            return;
        }
        if (!this.GoogleLoggedIn)
        {
            return;
        }
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += this.ActionAvailableGameSavesLoaded;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadAvailableSavedGames();
        this.ScreenDebug("LoadGoogle");
    }

    private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        // Unsubscribes first, making this a one-shot handler for the LoadGoogle request. On
        // success only the first listed save is loaded, by its title; an account with no save
        // yet lists none, and nothing is loaded.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= this.ActionAvailableGameSavesLoaded;
        if (res.isSuccess)
        {
            if (SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count == 0)
            {
                return;
            }
            GP_SnapshotMeta meta = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[0];
            SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName(meta.Title);
        }
        else
        {
            this.ScreenDebug("Available Game Saves Load failed");
        }
    }

    /// <summary>
    /// On YES, the first listed save is loaded by its title.
    /// </summary>
    private void OnSpanshotLoadDialogComplete(AndroidDialogResult res)
    {
        if (res == AndroidDialogResult.YES)
        {
            GP_SnapshotMeta meta = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[0];
            SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName(meta.Title);
        }
    }
    #endregion
}
