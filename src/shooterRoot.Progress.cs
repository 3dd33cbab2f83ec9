/*
 * Loads, saves and clamps the player's persistent progress and settings through ObscuredPrefs, and
 * drives the flow between the title screen, normal stages, the Abyss dungeon mode and PvP. Stage
 * selection works in two steps: a Start method (DungeonStart, TestSceneStart) calls
 * Set_stagePhaseSet to fill stagePhaseSet and GameMode, and NextStageName then reads that set to
 * pick the scene handed to the StartStage coroutine. Initialize resets per-stage state, but in
 * Abyss mode it keeps bullets, continues and hit points, so they carry over between dungeon
 * floors. Experience, level and the HUD fill bars all go through SetLevel and GetExperiencePoint,
 * which share theLevel and experiencePoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class shooterRoot : MonoBehaviour
{
    /// <summary>
    /// Reads every saved key, raises or caps out-of-range values, and pushes the results to the HUD
    /// and to Unity's QualitySettings.
    /// </summary>
    public void PlayerPrefsLoad()
    {
        this.maxBullet = ObscuredPrefs.GetInt("bulletsCount");
        this.grenadesCount = ObscuredPrefs.GetInt("grenadesCount");
        // Stored values below these floors, including 0 when a key is missing, are raised to 300
        // bullets and 1 grenade.
        if (this.maxBullet < 300)
        {
            this.maxBullet = 300;
        }
        if (this.grenadesCount < 1)
        {
            this.grenadesCount = 1;
        }
        this.grenadesCountStringLabel.SetText(this.grenadesCount.ToString(), 0);
        this.experiencePoint = ObscuredPrefs.GetInt("experiencePoint");
        // experiencePoint is loaded before SetLevel runs, and SetLevel clears experience whenever
        // the new level is lower than the current theLevel, so a stored level below the in-memory
        // one drops the experience just loaded.
        this.SetLevel(ObscuredPrefs.GetInt("playerLevel"));
        // The bar uses a flat 500 points per level, while GetExperiencePoint may need more at
        // higher levels, so the ratio is capped at 1. Example: level 4 with 1000 points gives 1000
        // / 2000 = 0.5.
        float ratio = (float)this.experiencePoint / ((float)this.theLevel * 500f);
        if (ratio > 1f)
        {
            ratio = 1f;
        }
        this.LvFilledSprite.fillAmount = ratio;
        // stageLevelLimit must be loaded before SetStageLevel, because SetStageLevel clamps the
        // stage level to it outside Abyss mode.
        this.stageLevelLimit = ObscuredPrefs.GetInt("stageLevelLimit");
        this.SetStageLevel(ObscuredPrefs.GetInt("stageLevel"));
        this.BestAbyssLevel = ObscuredPrefs.GetInt("AbyssLevel");
        this.SavedAbyssLevel = ObscuredPrefs.GetInt("SavedAbyssLevel");
        Debug.Log("Loaded StageLevel = " + RandomStage.stageLevel);
        // Both Abyss levels are raised to AbyssStart at least. A missing key reads as 0, and the
        // level display subtracts AbyssStart, so it would otherwise go negative.
        if (this.BestAbyssLevel < this.AbyssStart)
        {
            this.BestAbyssLevel = this.AbyssStart;
        }
        if (this.SavedAbyssLevel < this.AbyssStart)
        {
            this.SavedAbyssLevel = this.AbyssStart;
        }
        this.AbyssBestScore = ObscuredPrefs.GetInt("AbyssBestScore");
        this.Damage = ObscuredPrefs.GetInt("Damage");
        this.Accuracy = ObscuredPrefs.GetInt("Accuracy");
        this.Armor = ObscuredPrefs.GetInt("Armor");
        this.Speed = ObscuredPrefs.GetInt("Speed");
        this.DemonHeart = ObscuredPrefs.GetInt("DemonHeart");
        this.Continue = ObscuredPrefs.GetInt("Continue");
        // Each of the four upgrade stats is capped at 50 after loading. A stored 73 damage becomes
        // 50.
        this.Damage = Mathf.Min((int)this.Damage, 50);
        this.Accuracy = Mathf.Min((int)this.Accuracy, 50);
        this.Armor = Mathf.Min((int)this.Armor, 50);
        this.Speed = Mathf.Min((int)this.Speed, 50);
        this.SaveIndex = ObscuredPrefs.GetInt("SaveIndex");
        this.LanguageCode = ObscuredPrefs.GetInt("Language");
        this.useVibration = ObscuredPrefs.GetBool("UseVibration", true);
        this.GraphicOption = ObscuredPrefs.GetInt("GraphicOption");
        this.TextureSize = ObscuredPrefs.GetInt("TextureSize");
        this.OnlineService = ObscuredPrefs.GetInt("OnlineService");
        this.UseOnlineSave = ObscuredPrefs.GetBool("UseOnlineSave");
        // Right after loading, the bullet label shows the maximum on both sides (for example
        // "300/300"). The fill uses the live bulletsCount, and maxBullet is at least 300, so the
        // division never has a zero divisor.
        StringBuilder bulletsText = new StringBuilder();
        bulletsText.Append((int)this.maxBullet);
        bulletsText.Append("/");
        bulletsText.Append((int)this.maxBullet);
        this.myBulletsStringLabel.SetText(bulletsText.ToString(), 0);
        this.fragCoolUIFilledSprite.fillAmount = (float)this.bulletsCount / (float)this.maxBullet;
        StringBuilder continueText = new StringBuilder();
        continueText.Append((int)this.Continue);
        continueText.Append("/30");
        this.myCrossLabel.SetText(continueText.ToString(), 0);
        // Continues are shown out of 30. The fill is capped at 1, so 45 continues still shows a
        // full bar while the label reads "45/30".
        ratio = (float)this.Continue / 30f;
        if (ratio > 1f)
        {
            ratio = 1f;
        }
        this.myCrossFill.fillAmount = ratio;
        // minTextureSize is the lowest allowed masterTextureLimit: 1 on mobile, 0 on desktop.
        // Mobile screens narrower than 1000 pixels are forced to 3, and in Unity each step up
        // halves texture resolution.
        int minTextureSize = 1;
        if (Screen.width < 1000 && this.isMobilePlatform)
        {
            this.TextureSize = 3;
        }
        else if (!this.isMobilePlatform)
        {
            minTextureSize = 0;
        }
        // Allowed quality levels are 0–1 on mobile and 0–2 on desktop. Anything outside that range
        // falls back to 0.
        int maxGraphicOption = 1;
        if (!this.isMobilePlatform)
        {
            maxGraphicOption = 2;
        }
        if (this.GraphicOption > maxGraphicOption)
        {
            this.GraphicOption = 0;
        }
        if (this.GraphicOption < 0)
        {
            this.GraphicOption = 0;
        }
        // Texture sizes above 3 reset to the platform minimum rather than to 3.
        if (this.TextureSize > 3)
        {
            this.TextureSize = minTextureSize;
        }
        if (this.TextureSize < minTextureSize)
        {
            this.TextureSize = minTextureSize;
        }
        // Quality and texture limit are written only when they differ from the current values,
        // which avoids needless reconfiguration.
        if (QualitySettings.GetQualityLevel() != (int)this.GraphicOption)
        {
            QualitySettings.SetQualityLevel((int)this.GraphicOption, false);
        }
        if (QualitySettings.masterTextureLimit != (int)this.TextureSize)
        {
            QualitySettings.masterTextureLimit = (int)this.TextureSize;
        }
    }

    /// <summary>
    /// Writes the same keys PlayerPrefsLoad reads, plus karmaPoint, then flushes them with
    /// ObscuredPrefs.Save. When saveOnline is true, SaveGoogle runs after the local flush.
    /// </summary>
    public void PlayerPrefsSave(bool saveOnline)
    {
        // SaveIndex counts saves and wraps back to 1 once it passes 100000000.
        this.SaveIndex++;
        if (this.SaveIndex > 100000000)
        {
            this.SaveIndex = 1;
        }
        ObscuredPrefs.SetInt("bulletsCount", this.maxBullet);
        ObscuredPrefs.SetInt("grenadesCount", this.grenadesCount);
        ObscuredPrefs.SetInt("experiencePoint", this.experiencePoint);
        ObscuredPrefs.SetInt("playerLevel", this.theLevel);
        ObscuredPrefs.SetInt("stageLevelLimit", this.stageLevelLimit);
        ObscuredPrefs.SetInt("stageLevel", RandomStage.stageLevel);
        Debug.Log("Saved StageLevel = " + RandomStage.stageLevel);
        ObscuredPrefs.SetInt("AbyssLevel", this.BestAbyssLevel);
        ObscuredPrefs.SetInt("SavedAbyssLevel", this.SavedAbyssLevel);
        // When isGuilty is set, the stored karma includes an extra 10000. After the write, the
        // in-memory value is lowered by 10000 whenever it is at least 10000, so it only carries
        // that offset in storage. A value already at or above 10000 before the call is lowered as
        // well.
        if (this.isGuilty)
        {
            this.karmaPoint += 10000;
        }
        ObscuredPrefs.SetInt("karmaPoint", this.karmaPoint);
        if (this.karmaPoint >= 10000)
        {
            this.karmaPoint -= 10000;
        }
        ObscuredPrefs.SetInt("Damage", this.Damage);
        ObscuredPrefs.SetInt("Accuracy", this.Accuracy);
        ObscuredPrefs.SetInt("Armor", this.Armor);
        ObscuredPrefs.SetInt("Speed", this.Speed);
        ObscuredPrefs.SetInt("DemonHeart", this.DemonHeart);
        ObscuredPrefs.SetInt("Continue", this.Continue);
        ObscuredPrefs.SetInt("SaveIndex", this.SaveIndex);
        ObscuredPrefs.SetInt("Language", this.LanguageCode);
        ObscuredPrefs.SetBool("UseVibration", this.useVibration);
        ObscuredPrefs.SetInt("GraphicOption", this.GraphicOption);
        ObscuredPrefs.SetInt("TextureSize", this.TextureSize);
        ObscuredPrefs.SetInt("AbyssBestScore", this.AbyssBestScore);
        ObscuredPrefs.SetInt("OnlineService", this.OnlineService);
        ObscuredPrefs.SetBool("UseOnlineSave", (bool)this.UseOnlineSave);
        ObscuredPrefs.Save();
        if (saveOnline)
        {
            this.SaveGoogle();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Returns the scene for the current stagePhaseNumber, or titleSceneName once the phase index
    /// runs past stagePhaseSet. An empty set therefore sends the player back to the title.
    /// </summary>
    private string NextStageName()
    {
        string result = this.titleSceneName;
        // Abyss mode always reads phase 0, so every Abyss floor gets a fresh random scene instead
        // of advancing through the set.
        if (this.GameMode == shooterRoot.ENUMgameMode.Abyss)
        {
            this.stagePhaseNumber = 0;
        }
        if (this.stagePhaseNumber < this.stagePhaseSet.Length)
        {
            Debug.Log("Phase = " + this.stagePhaseNumber + "stage = " + this.stagePhaseSet[this.stagePhaseNumber]);
            // Each Abyss stage unlocks the first Abyss achievement and adds 1 to the second.
            if (this.GameMode == shooterRoot.ENUMgameMode.Abyss)
            {
                result = this.GetRandomStageName();
                this.UnlockAchievementById(Achievement.AbyssCodes[0]);
                this.IncrementAchievementById(Achievement.AbyssCodes[1], 1f);
            }
            else
            {
                result = this.stagePhaseSet[this.stagePhaseNumber];
            }
        }
        return result;
    }

    /// <summary>
    /// Picks an Abyss scene from a 0–99 roll: below 10 gives Shelter (only when the conditions
    /// allow), below 70 gives RandomDungeon, below 90 gives RandomElimination, and the rest gives
    /// BossRoom. Later overrides take priority over the roll.
    /// </summary>
    private string GetRandomStageName()
    {
        string result = string.Empty;
        int roll = UnityEngine.Random.Range(0, 100);
        // The random Shelter is allowed only when AbyssLevel is below SavedAbyssLevel or more than
        // two above it. With SavedAbyssLevel 10, a roll of 5 at level 11 falls through to
        // RandomDungeon.
        if (roll < 10 && ((int)this.AbyssLevel > (int)this.SavedAbyssLevel + 2 || (int)this.AbyssLevel < (int)this.SavedAbyssLevel))
        {
            result = "Shelter";
        }
        else if (roll < 70)
        {
            result = "RandomDungeon";
        }
        else if (roll < 90)
        {
            result = "RandomElimination";
        }
        else
        {
            result = "BossRoom";
        }
        // Reaching exactly the saved level always yields Shelter.
        if ((int)this.AbyssLevel == (int)this.SavedAbyssLevel)
        {
            result = "Shelter";
        }
        // The first Abyss floor is always RandomDungeon. This check comes last, so it wins even
        // when that floor also equals SavedAbyssLevel.
        if ((int)this.AbyssLevel == (int)this.AbyssStart + 1)
        {
            result = "RandomDungeon";
        }
        return result;
    }
    /// <summary>
    /// Builds stagePhaseSet and sets GameMode from a code. Zero or above is a normal stage taken
    /// from JAStruckMng. -2 is the fixed Harbor1 test scene, -1 is Abyss, and any other negative
    /// gives an empty set, which makes NextStageName return the title scene.
    /// </summary>
    private void Set_stagePhaseSet(int number)
    {
        this.StageLimit = JAStruckMng.I.TotalStageCount - 1;
        string[] phaseSet;
        if (number >= 0)
        {
            this.GameMode = shooterRoot.ENUMgameMode.Normal;
            // Stage 30 has a second phase, "Up008", which NextStageName reaches when
            // stagePhaseNumber is 1.
            if (number == 30)
            {
                phaseSet = new string[]
                {
                    JAStruckMng.I.GetStageScene(number),
                    "Up008"
                };
            }
            else
            {
                phaseSet = new string[]
                {
                    JAStruckMng.I.GetStageScene(number)
                };
            }
        }
        else
        {
            switch (number)
            {
                case -2:
                    phaseSet = new string[]
                    {
                        "Harbor1"
                    };
                    this.GameMode = shooterRoot.ENUMgameMode.Normal;
                    break;
                case -1:
                    // GameMode is switched to Abyss before SetStageLevel is called. Otherwise
                    // SetStageLevel would clamp AbyssLevel to stageLevelLimit.
                    this.GameMode = shooterRoot.ENUMgameMode.Abyss;
                    this.SetStageLevel((int)this.AbyssLevel);
                    phaseSet = new string[]
                    {
                        this.GetRandomStageName()
                    };
                    break;
                default:
                    phaseSet = new string[0];
                    this.GameMode = shooterRoot.ENUMgameMode.Normal;
                    break;
            }
        }
        this.stagePhaseSet = phaseSet;
    }

    private void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Resets per-stage flags, counters, HUD, audio, the player model and the camera rig before a
    /// stage starts. stageName picks the title-screen, camera-distance and background-colour
    /// variants.
    /// </summary>
    private void Initialize(string stageName)
    {
        this.MobSpawnQueue = 0;
        this.RotatingCamera = false;
        this.OutOfStage = false;
        this.HitExplosion = 0;
        Time.timeScale = 1f;
        this.KeyEvent = 0;
        this.ImHit = 0;
        this.doSneakTutorial = 0;
        this.GrenadeUsed = 0;
        this.mustHaveKeysCount = 0;
        this.haveKeysCount = 0;
        this.LandMineCount = 0;
        this.LaserCount = 0;
        this.SeenDrone = 0;
        this.OpenDoorCount = 0;
        this.isParalized = false;
        this.isDebuffed = false;
        // Outside Abyss mode, bullets refill to the maximum and the continue count restarts. In
        // Abyss both persist across floors, and so do hit points (see below).
        if (this.GameMode != shooterRoot.ENUMgameMode.Abyss)
        {
            this.bulletsCount = this.maxBullet;
            this.ContinueCount = 0;
        }
        this.GameCleared = false;
        this.isRescueMode = false;
        this.DisableContinue = false;
        this.ClearQuest(0, false);
        StringBuilder bulletsText = new StringBuilder();
        bulletsText.Append((int)this.bulletsCount);
        bulletsText.Append("/");
        bulletsText.Append((int)this.maxBullet);
        this.myBulletsStringLabel.SetText(bulletsText.ToString(), 0);
        this.fragCoolUIFilledSprite.fillAmount = (float)this.bulletsCount / (float)this.maxBullet;
        StringBuilder continueText = new StringBuilder();
        continueText.Append((int)this.Continue);
        continueText.Append("/30");
        this.myCrossLabel.SetText(continueText.ToString(), 0);
        float ratio = (float)this.Continue / 30f;
        if (ratio > 1f)
        {
            ratio = 1f;
        }
        this.myCrossFill.fillAmount = ratio;
        AudioListener.volume = 1f;
        this.myAudio_BGM.Stop();
        this.myAudio_BGM.time = 0f;
        this.kills = 0;
        this.KillCounter = 0;
        this.isFoundOneOfNiceBoat = false;
        this.key0MessageIsDone = false;
        this.key1MessageIsDone = false;

        this.myLifeCount = 3;
        this.MobDropQueue = 0;
        this.isShootDisabledB = false;
        this.isShootDisabledC = false;
        this.isDrown = false;
        this.isImmortal = false;
        this.isDead = false;
        this.OutControl(true);
        this.codeNumberOfAnimator = 0;
        // Only when a player model exists: restores its scale and animator, calls MakeMonster,
        // stops both flame debuffs, and re-enables every MeshRenderer under the Dogma13L and
        // Dogma13R objects.
        if (this.mySBPC != null)
        {
            this.mySBPC.myAnimator.transform.localScale = Vector3.one;
            this.mySBPC.myAnimator.enabled = true;
            this.mySBPC.myRagdollControl.MakeMonster();
            this.StopDebuffFlame();
            this.StopDebuffFlameDestiny();

            var leftRenderers = GameObject.Find("Dogma13L").
                    GetComponentsInChildren<MeshRenderer>();

            var rightRenderers = GameObject.Find("Dogma13R").
                GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < leftRenderers.Length; ++i)
                leftRenderers[i].enabled = true;

            for (int i = 0; i < rightRenderers.Length; ++i)
                rightRenderers[i].enabled = true;
        }
        this.panel__Play.wigets[2].transform.Find("RightRingFrame").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
        this.underTree = false;
        this.StopAllAction();
        this.codeNumberOfAnimator = 0;
        if (this.GameMode != shooterRoot.ENUMgameMode.Abyss)
        {
            this.SetHitPoint((float)this.hitPointMax);
        }
        // Returning to the title leaves dungeon mode and resets currentSBPCNumber to 0.
        if (stageName == this.titleSceneName)
        {
            this.isDungeon = false;
            this.currentSBPCNumber = 0;
        }
        this.ring_noiseRange.gameObject.SetActive(true);
        this.ring_moveDirection.gameObject.SetActive(true);
        this.ring_shootDirection.gameObject.SetActive(true);
        this.cameraPivot.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.cameraPivot.eulerAngles = new Vector3(315f, 180f, 0f);
        Camera.main.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        Camera.main.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        // The camera rig is first moved to a fixed pose with its children detached while it is
        // flagged as out of control. It is then retargeted and handed back by clearing
        // cameraPivotisOutControlled.
        this.cameraCenter.transform.Find("Camera").DetachChildren();
        this.cameraPivotisOutControlled = true;
        this.followingCameraRootIsOutControlled = true;
        this.followingCameraRoot.smoothFollow = 0f;
        // With a player model the camera follows its chest bone. Otherwise it follows this
        // transform, and the rapvH follower tracks the shoot pivot.
        if (this.mySBPC != null)
        {
            this.followingCameraRoot.theTarget = this.mySBPC.chestBoneTransform;
            this.rapvH.transform.parent.GetComponent<SimpleFollow>().theTarget = this.mySBPC.chestBoneTransform;
        }
        else
        {
            this.followingCameraRoot.theTarget = this.myTransform;
            this.rapvH.transform.parent.GetComponent<SimpleFollow>().theTarget = this.transform_ShootPivot;
        }
        this.followingCameraRoot.offset = Vector3.zero;
        this.cameraPivot.gameObject.SetActive(true);
        this.cameraPivotisOutControlled = false;
        this.cameraPivot.eulerAngles = new Vector3(315f, 180f, 0f);
        // The three Stage1 scenes use a closer camera distance (19.8) than every other scene (23).
        if (stageName == "Stage1-1" || stageName == "Stage1-2" || stageName == "Stage1-3")
        {
            this.cameraCenterDistance = 19.8f;
        }
        else
        {
            this.cameraCenterDistance = 23f;
        }
        this.cameraCenter.localPosition = Vector3.forward * this.cameraCenterDistance;
        Camera.main.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        this.panel_GameOverMenu.wigets[7].GetComponent<MenuButton>().SetEnable(true);
        this.canContinue = true;
        this.panel_GameOverMenu.wigets[2].SetActive(true);

        // Background colour changes only on non-mobile platforms. Stage1-3 uses its own colour.
        if (stageName == "Stage1-3")
        {
            if (!this.isMobilePlatform)
            {
                Camera.main.backgroundColor = new Color32(63, 96, 84, 255);
            }
        }
        else
        {
            if (!this.isMobilePlatform)
            {
                Camera.main.backgroundColor = new Color32(48, 76, 96, 255);
            }
        }
        this.moveSpeed = 0f;
        this.myTransform.position = Vector3.zero + Vector3.up;
    }

    /// <summary>
    /// Revives the player after a death. It restores the music position, spends one Continue, adds
    /// one to ContinueCount, and grants 3 seconds of immortality.
    /// </summary>
    private void Resurrect()
    {
        AudioListener.volume = 1f;
        this.codeNumberOfAnimator = 0;
        base.StartCoroutine(this.BGMFadeIn(this.previousBGM, 2f, 1f));
        this.myAudio_BGM.time = this.previousBGMTime;
        // In the Up002 scene both camera controllers stay out of control after revival.
        if (Application.loadedLevelName != "Up002")
        {
            this.cameraPivotisOutControlled = false;
        }
        this.mySBPC.myAnimator.enabled = true;
        this.mySBPC.myRagdollControl.MakeMonster();
        this.isOnStage = true;
        this.GameCleared = false;
        this.isDrown = false;
        this.isDead = false;
        this.OutControl(false);
        this.ContinueCount++;
        this.Continue--;
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append((int)this.Continue);
        stringBuilder.Append("/30");
        this.myCrossLabel.SetText(stringBuilder.ToString(), 0);
        float ratio = (float)this.Continue / 30f;
        if (ratio > 1f)
        {
            ratio = 1f;
        }
        this.myCrossFill.fillAmount = ratio;
        // Revived hit points halve once for each continue used on this stage, with a floor of 10.
        // Example with hitPointMax 100: the 1st continue gives 50, the 3rd gives 12.5, and the 4th
        // gives 6.25, raised to 10.
        float currenthp = (float)this.hitPointMax;
        for (int i = 0; i < this.ContinueCount; i++ )
            currenthp /= 2f;
        if( currenthp < 10 )
            currenthp = 10;
        this.SetHitPoint(currenthp);
        
        // The continue achievement unlocks on the sixth or later continue within one stage,
        // because ContinueCount is reset only by Initialize outside Abyss mode.
        if (this.ContinueCount > 5)
        {
            this.UnlockAchievementById(Achievement.ContinueCodes[0]);
        }
        if (Application.loadedLevelName != "Up002")
        {
            this.followingCameraRootIsOutControlled = false;
        }
        // A player who fell below y = -5 is lifted back to y = 0.2, keeping x and z.
        if (base.transform.position.y < -5f)
        {
            Vector3 position = new Vector3(base.transform.position.x, 0.2f, base.transform.position.z);
            base.transform.position = position;
        }
        this.ring_noiseRange.gameObject.SetActive(true);
        this.ring_moveDirection.gameObject.SetActive(true);
        this.ring_shootDirection.gameObject.SetActive(true);
        base.StartCoroutine(this.BeImmortal(3f));
    }

    /// <summary>
    /// Keeps isImmortal set for the given duration while toggling the distortion effect every 0.1
    /// seconds. A 3-second call toggles about 30 times, then always finishes with distortion off.
    /// </summary>
    private IEnumerator BeImmortal(float duration)
    {
        this.isImmortal = true;
        float t = 0f;
        while (t < duration)
        {
            if (!this.isDistorted)
            {
                this.Distortion(true);
            }
            else
            {
                this.Distortion(false);
            }
            yield return new WaitForSeconds(0.1f);
            t += 0.1f;
        }
        this.Distortion(false);
        this.isImmortal = false;
        yield break;
    }

    /// <summary>
    /// Stores opponent names and levels for the PvP scene, then starts that scene.
    /// </summary>
    public void PvPStart(string[] names, int[] levels)
    {
        this.pvpNames = names;
        this.pvpLevels = levels;
        this.SetSomethingsOffWhenExitTitleScene();
        base.StartCoroutine(this.StartStage("PvP"));
    }

    public void StartPvPEnd(bool isWin)
    {
        base.StartCoroutine(this.PvPEnd(isWin));
    }

    /// <summary>
    /// Ends a PvP match. After a 2-second wait it shows the win message (index 1) or loss message
    /// (index 0) for 2 seconds, then fades the music and loads the title scene.
    /// </summary>
    private IEnumerator PvPEnd(bool isWin)
    {
        this.isOnStage = false;
        base.StartCoroutine(this.BGMFadeIn(1, 1f, 1f));
        yield return new WaitForSeconds(2f);
        string comment;
        if (isWin)
        {
            comment = this.one.transform.Find("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[1];
        }
        else
        {
            comment = this.one.transform.Find("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[0];
        }
        this.StartPopUpMessage(comment, 2f, 2);
        yield return new WaitForSeconds(2f);
        base.StartCoroutine(this.BGMFadeOut(1f));
        base.StartCoroutine(this.StartStage(this.titleSceneName));
        yield break;
    }

    /// <summary>
    /// Enters Abyss mode at the first floor (AbyssStart + 1). If saved progress lies beyond that
    /// floor, it asks the player whether to resume. Otherwise it builds the phase set and starts
    /// the stage at once.
    /// </summary>
    public void DungeonStart()
    {
        this.SetSomethingsOffWhenExitTitleScene();
        this.GameMode = shooterRoot.ENUMgameMode.Abyss;
        this.isDungeon = true;
        this.AbyssLevel = (int)this.AbyssStart + 1;
        this.AbyssScore = 0;
        string[] mainTexts = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>().strings();
        StringBuilder askText = new StringBuilder();
        askText.Append(mainTexts[60]);
        // Levels shown to the player are relative to AbyssStart. With AbyssStart 100 and
        // SavedAbyssLevel 105, the text shows 5.
        askText.Append((int)this.SavedAbyssLevel - (int)this.AbyssStart);
        askText.Append(")");
        GameObject mainLabel = this.AskAbyssStart.transform.FindChild("Window").FindChild("TextLabels").FindChild("MainText").FindChild("MainLabel").gameObject;
        mainLabel.GetComponent<UILabel>().text = askText.ToString();
        if (this.SavedAbyssLevel > (int)this.AbyssStart + 1)
        {
            StringBuilder savedLevelText = new StringBuilder();
            savedLevelText.Append("Level ");
            savedLevelText.Append((int)this.SavedAbyssLevel - (int)this.AbyssStart);
            // In the resume dialog, "No" restarts at Level 1 and "Yes" shows the saved relative
            // level. This path returns without starting a stage.
            this.AskAbyssStart.transform.FindChild("Window").FindChild("Buttons").FindChild("No").FindChild("Label").GetComponent<UILabel>().text = "Level 1";
            this.AskAbyssStart.transform.FindChild("Window").FindChild("Buttons").FindChild("Yes").FindChild("Label").GetComponent<UILabel>().text = savedLevelText.ToString();
            this.AskAbyssStart.SetActive(true);
        }
        else
        {
            // ContinueCount is reset here because Initialize does not reset it in Abyss mode.
            this.SetStageLevel((int)this.AbyssLevel);
            this.ContinueCount = 0;
            this.Set_stagePhaseSet(-1);
            base.StartCoroutine(this.StartStage(this.NextStageName()));
        }
    }

    public void TestSceneStart()
    {
        this.SetSomethingsOffWhenExitTitleScene();
        this.SetStageLevel(1);
        this.Set_stagePhaseSet(-2);
        base.StartCoroutine(this.StartStage(this.NextStageName()));
    }

    /// <summary>
    /// Sets the global RandomStage.stageLevel. Outside Abyss mode the value is capped at
    /// stageLevelLimit, so 12 with a limit of 8 becomes 8. The title-menu label is refreshed when
    /// that panel exists.
    /// </summary>
    public void SetStageLevel(int thisLevel)
    {
        if (this.GameMode != shooterRoot.ENUMgameMode.Abyss)
        {
            if (thisLevel > this.stageLevelLimit)
            {
                thisLevel = this.stageLevelLimit;
            }
        }
        RandomStage.stageLevel = thisLevel;
        if (this.panel_TitleMenuB != null)
        {
            this.panel_TitleMenuB.wigets[0].GetComponent<UILabel>().text = RandomStage.stageLevel.ToString();
        }
        Debug.Log("isHardmode = " + this.HardMode);
    }
	
    /// <summary>
    /// Sets the stage level for the dungeon with no clamping and also records it in NowStageLevel.
    /// </summary>
    public void SetStageLevelDungeon(int thisLevel)
    {
        RandomStage.stageLevel = thisLevel;
        NowStageLevel = thisLevel;
    }

    public int GetExperinecePointInt()
    {
        return this.experiencePoint;
    }

    /// <summary>
    /// Adds points to the Abyss score and ignores calls in every other mode. The label adds 10000
    /// per floor above AbyssStart: 350 points on floor AbyssStart + 3 shows "Score: 30350".
    /// </summary>
    public void GetAbyssScore(ObscuredInt Point)
    {
        if (this.GameMode != shooterRoot.ENUMgameMode.Abyss)
        {
            return;
        }
        this.AbyssScore = (int)this.AbyssScore + (int)Point;
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Score: ");
        stringBuilder.Append((int)this.AbyssScore + ((int)this.AbyssLevel - (int)this.AbyssStart) * 10000);
        this.myScoreLabel.SetText(stringBuilder.ToString(), 0);
    }

    /// <summary>
    /// Adds experience and levels up as many times as the total allows. Each level costs theLevel ×
    /// pointsPerLevel.
    /// </summary>
    public void GetExperiencePoint(int point)
    {
        this.experiencePoint = (int)this.experiencePoint + point;
        int levelUps = 0;
        // pointsPerLevel is 500 up to level 30, grows by 10 per level above 30, and from level 70
        // uses a cubic term. Level 40 gives 600, so the level costs 24000. Level 70 gives 500 +
        // 13³/5 = 939, so it costs 65730. The rate is computed once per call, so chained level-ups
        // reuse the starting level's rate.
        int pointsPerLevel = 500;
        if (this.theLevel >= 70)
        {
            pointsPerLevel += ((int)this.theLevel - 57) * ((int)this.theLevel - 57) * ((int)this.theLevel - 57) / 5;
        }
        else if (this.theLevel > 30)
        {
            pointsPerLevel += ((int)this.theLevel - 30) * 10;
        }
        while (this.experiencePoint >= (int)this.theLevel * pointsPerLevel)
        {
            this.experiencePoint = (int)this.experiencePoint - (int)this.theLevel * pointsPerLevel;
            this.SetLevel((int)this.theLevel + 1);
            levelUps++;
        }
        // Any number of level-ups in one call produces one effect, one message, a full heal, and
        // one random item out of 10, 1 or 9.
        if (levelUps > 0)
        {
            GameObject effectInstance = UnityEngine.Object.Instantiate(this.LevelUpEffect, base.transform.position, base.transform.rotation) as GameObject;
            effectInstance.SetActive(true);
            base.StartCoroutine(this.LevelUpMessege());
            this.SetHitPoint((float)this.hitPointMax);
            int itemRoll = UnityEngine.Random.Range(0, 3);
            if (itemRoll == 0)
            {
                this.GetItem(10);
            }
            else if (itemRoll == 1)
            {
                this.GetItem(1);
            }
            else
            {
                this.GetItem(9);
            }
        }
        // The bar uses the flat 500-point base, so above level 30 it can show full before the next
        // level is reached.
        float ratio = (float)this.experiencePoint / ((float)this.theLevel * 500f);
        if (ratio > 1f)
        {
            ratio = 1f;
        }
        this.LvFilledSprite.fillAmount = ratio;
    }

    /// <summary>
    /// Shows the level-up widget with a scale tween, fades it out after 2 seconds, then rewinds
    /// both tweens and hides it 1 second later so it can play again.
    /// </summary>
    private IEnumerator LevelUpMessege()
    {
        this.panel__Public.wigets[11].SetActive(true);
        this.panel__Public.wigets[11].GetComponent<TweenScale>().enabled = true;
        this.panel__Public.wigets[11].GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(2f);
        this.panel__Public.wigets[11].GetComponent<TweenAlpha>().enabled = true;
        this.panel__Public.wigets[11].GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1f);
        this.panel__Public.wigets[11].GetComponent<TweenScale>().ResetToBeginning();
        this.panel__Public.wigets[11].GetComponent<TweenAlpha>().ResetToBeginning();
        this.panel__Public.wigets[11].SetActive(false);
        yield break;
    }

    /// <summary>
    /// Clamps the level to 1–99, updates the label and recomputes stats through SetParameters.
    /// Moving to a lower level than the current one clears experience.
    /// </summary>
    private void SetLevel(int thisLevel)
    {
        if (thisLevel < this.theLevel)
        {
            this.experiencePoint = 0;
        }
        this.theLevel = Mathf.Clamp(thisLevel, 1, 99);
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Level");
        stringBuilder.Append((int)this.theLevel);
        this.LvStringLabel.SetText(stringBuilder.ToString(), 0);
        this.SetParameters();
    }

    /// <summary>
    /// Writes four stat lines to the title menu: damage, accuracy as a whole percent, max hit
    /// points, and speed as a percent with two decimals. A RealSpeed of 1.05 shows "105.00%".
    /// </summary>
    public void DispParameters()
    {
        float accuracyPercent = (float)this.RealAccuracy * 100f;
        float speedPercent = (float)this.RealSpeed * 100f;
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append((float)this.RealDamage);
        stringBuilder.Append("\r\n");
        stringBuilder.Append(accuracyPercent.ToString("0"));
        stringBuilder.Append("\r\n");
        stringBuilder.Append((float)this.hitPointMax);
        stringBuilder.Append("\r\n");
        stringBuilder.Append(speedPercent.ToString("0.00"));
        stringBuilder.Append("%");
        this.panel_TitleMenuA.wigets[1].transform.Find("Group/Label_Stat").GetComponent<UILabel>().text = stringBuilder.ToString();
    }
}
