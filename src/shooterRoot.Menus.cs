/*
 * Runs the menus and on-screen text for the shooter: title-screen fade-out, sub-menu highlight and
 * preview, game-over and pause menus, option settings, tween setup, the boss bar, tutorial
 * messages and the talk box. The game-over and pause menus open and close in coroutines. While a
 * panel fades, a state field (gameOverMenuState, pauseMenuState) holds a non-1 value, and the
 * button handlers ignore clicks until it becomes 1. Pausing sets Time.timeScale near zero, so the
 * fade waits go through WaitForRealSeconds, which counts unscaled time. Most setting and progress
 * changes end with PlayerPrefsSave.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Cloud.Analytics;

public partial class shooterRoot : MonoBehaviour
{
	/// <summary>
	/// Fades title-scene labels from alpha 1 to 0 over 0.1s. If an OpeningNemo exists but its
	/// m_pRockOnRoot_Src is null, the method returns before the panel_TitleMenuA labels are faded.
	/// The weapon-label lines need at least four m_pRockOn_Src entries.
	/// </summary>
	void SetSomethingsOffWhenExitTitleScene()
	{
		OpeningNemo openingNemo = FindObjectOfType<OpeningNemo>();
		if (openingNemo != null)
		{
			if (openingNemo.m_pRockOnRoot_Src == null)
			{
				return;
			}
			openingNemo.m_pRockOnRoot_Src.Destroy();
			SetTweenAlpha(openingNemo.m_pRockOnRoot_Src.m_pRockOn_Src[0].transform.FindChild("Label_weaponA").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
			SetTweenAlpha(openingNemo.m_pRockOnRoot_Src.m_pRockOn_Src[1].transform.FindChild("Label_weaponB").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
			SetTweenAlpha(openingNemo.m_pRockOnRoot_Src.m_pRockOn_Src[2].transform.FindChild("Label_weaponC").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
			SetTweenAlpha(openingNemo.m_pRockOnRoot_Src.m_pRockOn_Src[3].transform.FindChild("Label_weaponD").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
		}
		// These panel labels also fade when no OpeningNemo exists at all.
		SetTweenAlpha(panel_TitleMenuA.wigets[1].transform.Find("Group/Label_level").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
		SetTweenAlpha(panel_TitleMenuA.wigets[1].transform.Find("Group/Label_levelClass").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
		SetTweenAlpha(panel_TitleMenuA.wigets[1].transform.Find("Group/Label_name").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
		SetTweenAlpha(panel_TitleMenuA.wigets[1].transform.Find("Group/Label_rank").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
		SetTweenAlpha(panel_TitleMenuA.wigets[1].transform.Find("Group/Label_StatName").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
		SetTweenAlpha(panel_TitleMenuA.wigets[1].transform.Find("Group/Label_Stat").GetComponent<TweenAlpha>(), 1, 0, 0.1f);
	}

	/// <summary>
	/// currentSubMenuButton holds the "Sprite" child, so its parent's name identifies the selected
	/// button. Clicking the already selected button does nothing. Otherwise the old one goes back
	/// to "Stage_Box" with ChangeColor at 0.5, and the new one gets "Selected_StageBox" at 1.
	/// </summary>
	public void SubMenuChangeButton(GameObject thisButton)
	{
		if (thisButton == null)
		{
			return;
		}

		if (currentSubMenuButton != null)
		{
			if (thisButton.name == currentSubMenuButton.transform.parent.name)
			{
				return;
			}
			currentSubMenuButton.GetComponent<UISprite>().spriteName = "Stage_Box";
			currentSubMenuButton.StartChangeFunction("ChangeColor", 1, 1, 1, 0.5f, 0.4f, false);
		}

		currentSubMenuButton = thisButton.transform.Find("Sprite").GetComponent<SpotSprite>();
		currentSubMenuButton.GetComponent<UISprite>().spriteName = "Selected_StageBox";
		currentSubMenuButton.StartChangeFunction("ChangeColor", 1, 1, 1, 1, 0.4f, false);
	}

	/// <summary>
	/// The SpotSprite on Preview_Box is looked up once and cached. If the box already shows
	/// previewName, nothing restarts. Otherwise ChangeColor runs toward 0, the sprite is swapped,
	/// then ChangeColor runs toward 1.
	/// </summary>
	public void SubMenuChangePreview(string previewName)
	{
		if (currentSubMenuPreview == null)
		{
			currentSubMenuPreview = panel_TitleMenuB.wigets[2].transform.Find("Preview_Box").GetComponent<SpotSprite>();
		}

		if (string.Equals(panel_TitleMenuB.wigets[2].transform.Find("Preview_Box").GetComponent<UISprite>().spriteName, previewName))
		{
			return;
		}

		currentSubMenuPreview.StartChangeFunction("ChangeColor", 1, 1, 1, 0, 0.4f, false);
		panel_TitleMenuB.wigets[2].transform.Find("Preview_Box").GetComponent<UISprite>().spriteName = previewName;
		currentSubMenuPreview.StartChangeFunction("ChangeColor", 1, 1, 1, 1, 0.4f, false);
	}
	
	//////GameOver && Continue
	IEnumerator SetGameOverMenu(bool onOff, bool isPause)
	{
		// Clears the fainting flag on any open or close, since the game-over menu replaces that
		// state.
		inFaint = false;
		if (GameMode != ENUMgameMode.Abyss)
		{
			// Abyss runs send no GameOver analytics event.
			Dictionary<string, object> eventData = new Dictionary<string, object>() { { "StageLevel", (int)nowStageNumber}, { "PlayerLevel", (int)theLevel} , { "BulletCount", (int)maxBullet} };
			UnityAnalytics.CustomEvent("GameOver", eventData);
		}

		// This method only ever clears canContinue, here once Continue drops below 1. The continue
		// button (widget 7) is then enabled or disabled to match.
		if (canContinue)
		{
			if ((int)Continue < 1)
			{
				canContinue = false;
			}
		}
		if (canContinue)
		{
			panel_GameOverMenu.wigets[7].GetComponent<MenuButton>().SetEnable(true);
		}
		else
		{
			panel_GameOverMenu.wigets[7].GetComponent<MenuButton>().SetEnable(false);
		}

		// Abyss with a saved level past AbyssStart+1 shows widget 6 instead of widget 5. With
		// AbyssStart 10, SavedAbyssLevel 12 shows widget 6, while 11 shows widget 5.
		if (GameMode == ENUMgameMode.Abyss && SavedAbyssLevel > AbyssStart + 1)
		{
			panel_GameOverMenu.wigets[5].SetActive(false);
			panel_GameOverMenu.wigets[6].SetActive(true);
		}
		else
		{
			panel_GameOverMenu.wigets[5].SetActive(true);
			panel_GameOverMenu.wigets[6].SetActive(false);
		}

		// A state of 0 blocks GameOverMenuButton until the fade-in below finishes and sets it to
		// 1.
		gameOverMenuState = 0;

		if (onOff)
		{
			isInputable = false;
			panel_GameOverMenu.StartFadeNGUIPanel(1, 200, false);
			panel__Public.StartFadeNGUIPanel(0, 2f, false);
			if (isPause)
			{
				// The near-zero timescale freezes gameplay; the waits here use real time, so they
				// still complete.
				Time.timeScale = 0.00001f;
			}
			string text = StageInfoText();
			panel_GameOverMenu.wigets[0].GetComponent<UILabel>().text = text;

            panel_GameOverMenu.gameObject.SetActive(true);
            // Waits 0.6 real seconds for the panel fade, because scaled time is almost stopped.
            yield return StartCoroutine(WaitForRealSeconds(0.6f));
            panel_GameOverMenu.gameObject.SetActive(true);

            gameOverMenuState = 1;
		}
		else
		{
			panel_GameOverMenu.StartFadeNGUIPanel(0, 200, true);
			panel__Play.StartFadeNGUIPanel(1, 2f, false);
			panel__Public.StartFadeNGUIPanel(1, 2f, false);
            yield return StartCoroutine(WaitForRealSeconds(0.6f));
			// When isPause is true, as on exit, timeScale is left near zero.
			if (!isPause)
			{
				Time.timeScale = 1;
			}
			isInputable = true;

            // -1 marks the menu closed; the panel object is then deactivated.
            gameOverMenuState = -1;

            panel_GameOverMenu.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Dispatches on the clicked button's parent name. Clicks are only accepted once the menu is
	/// fully shown (state 1).
	/// </summary>
	void GameOverMenuButton(GameObject thisButton)
	{
        if (gameOverMenuState != 1)
        {
            return;
        }

		switch (thisButton.transform.parent.name)
		{
			case "ButtonSet_continue":
				StartCoroutine(CheckContinue());
				break;
			case "ButtonSet_restart":
				// Restart closes the menu with isPause false, so timeScale returns to 1. HP is
				// then refilled and progress saved.
				StartCoroutine(SetGameOverMenu(false, false));
				SetHitPoint(hitPointMax);
				StartOffScreenOn(2);
				PlayerPrefsSave(true);
				// The HP bar's root is the grandparent of hpUILabel. It is destroyed only when
				// both HP UI references are set.
				if (hpUIFill != null && hpUILabel != null)
				{
					Destroy(hpUILabel.transform.parent.parent.gameObject);
				}
				// Abyss restarts resume at SavedAbyssLevel if it is past AbyssStart+1, otherwise
				// at AbyssStart+1. With AbyssStart 10, a saved 15 gives 15 and a saved 11 gives
				// 11. The score is reset either way.
				if (GameMode == ENUMgameMode.Abyss)
				{
					if (SavedAbyssLevel > AbyssStart + 1)
					{
						AbyssLevel = SavedAbyssLevel;
					}
					else
					{
						AbyssLevel = AbyssStart + 1;
					}
					AbyssScore = 0;
					SetStageLevel(AbyssLevel);
				}
				break;
			case "ButtonSet_exit":
                if (GameMode == ENUMgameMode.Abyss)
                {
                    // The Abyss total is AbyssScore plus 10000 per level past AbyssStart. For
                    // example, 2500 + (13-10)*10000 = 32500, which is stored and submitted only if
                    // it beats AbyssBestScore.
                    if ((AbyssScore+(AbyssLevel - AbyssStart)*10000) > AbyssBestScore)
                    {
                        AbyssBestScore = AbyssScore + (AbyssLevel - AbyssStart)*10000;
                        SubmitScore(AbyssBestScore);
                    }
                }
				PlayerPrefsSave(true);
				if (hpUIFill != null && hpUILabel != null)
				{
					Destroy(hpUILabel.transform.parent.parent.gameObject);
				}
				// mustCloseCoroutine ends running TutorialMessageOn loops. The menu is closed with
				// isPause true, so timeScale is left as is while StartStage loads the title scene.
				mustCloseCoroutine = true;
				StartCoroutine(SetGameOverMenu(false, true));
				isOnStage = false;
				StartCoroutine(StartStage(titleSceneName));
				break;
			case "ButtonSet_ScreenShot":
				StartCoroutine(ScreenShotToPNG(panel_GameOverMenu.wigets[3].gameObject));
				break;
		}
	}

	/// <summary>
	/// Runs only if widget 2 of the game-over panel is active. It hides the game-over panel, resets
	/// and shows the check box, and polls GetResult once per frame until it is non-zero. A result
	/// of 1 resurrects the player; any other non-zero result reopens the game-over menu paused.
	/// </summary>
	IEnumerator CheckContinue()
	{
		if (!panel_GameOverMenu.wigets[2].activeSelf)
		{
			yield break;
		}
		panel_GameOverMenu.gameObject.SetActive(false);
		CheckBoxObject.GetComponent<UICheckBoxPanel>().Reset();
		CheckBoxObject.SetActive(true);
		int myResult = 0;
		// Skips one frame before the first poll, so the reset check box is up before its result is
		// read.
		yield return null;
		while (myResult == 0)
		{
			myResult = CheckBoxObject.GetComponent<UICheckBoxPanel>().GetResult();
			yield return null;
		}
		if (myResult == 1)
		{
			MenuDepth = 0;
			StartCoroutine(SetGameOverMenu(false, false));
			Resurrect();
			// The camera is pointed back at the chest bone only in the RescueBot branch, and only
			// when mySBPC exists.
			if (RescueBot.oneThis != null)
			{
				if (mySBPC != null)
				{
					followingCameraRoot.theTarget = mySBPC.chestBoneTransform;
				}
				RescueBot.oneThis.Resurrect();
			}
			// Marks the continue as used and persists it right away.
			DisableContinue = true;
			PlayerPrefsSave(true);
			if (GameMode != ENUMgameMode.Abyss)
			{
				Dictionary<string, object> eventData = new Dictionary<string, object>() { { "StageLevel", (int)nowStageNumber}, { "PlayerLevel", (int)theLevel}, { "ContinueCount", (int)ContinueCount}, { "CrossCount", (int)Continue} };
				UnityAnalytics.CustomEvent("GameOver_Continue", eventData);
			}
		}
		else
		{
			MenuDepth = 0;
			StartCoroutine(SetGameOverMenu(true, true));
		}
	}

	/// <summary>
	/// Builds "Stage-" + (nowStageNumber+1) + nowStageName with no separator, so stage index 2
	/// named "X" gives "Stage-3X". In Abyss mode this is replaced by the second RandomStage string,
	/// with "??" swapped for AbyssLevel-AbyssStart (13-10 gives "3").
	/// </summary>
	string StageInfoText()
	{
		StringBuilder text = new StringBuilder();
		text.Append("Stage-");
		text.Append(nowStageNumber + 1);
		text.Append(nowStageName);
		string stageInfoText = text.ToString();

		if (GameMode == ENUMgameMode.Abyss)
		{
			string[] randomStageTexts = GameObject.Find("TextDatas/RandomStage").GetComponent<StringStore_Google>().strings();
			stageInfoText = randomStageTexts[1].Replace("??", (AbyssLevel-AbyssStart).ToString());
		}
		return stageInfoText;
	}
	
	//////PauseMenu
	public void SetPauseMenuOnOff(bool onOff, bool isPause)
	{
		// Lets callers that are not coroutines open or close the pause menu.
		StartCoroutine(SetPauseMenu(onOff, isPause));
	}
	IEnumerator SetPauseMenu(bool onOff, bool isPause)
	{
		// Resets every MenuButton under the pause panel before each open or close.
		MenuButton[] Buttons = panel_PauseMenu.gameObject.GetComponentsInChildren<MenuButton>();
		if (Buttons.Length > 0)
		{
			for (int i = 0; i < Buttons.Length; i++)
			{
				Buttons[i].ButtonReset();
			}
		}

		if (onOff)
		{
			if (isPause)
			{
				Time.timeScale = 0.00001f;
			}
			isInputable = false;

			// The pause state is 11 while opening, 1 once open, -11 while closing and -1 when
			// closed. Only 1 accepts button clicks.
			pauseMenuState = 11;
            if (GameMode == ENUMgameMode.Abyss)
            {
                // In Abyss, widget 3 shows when the current level has reached a saved level past
                // AbyssStart, otherwise widget 4. Outside Abyss, only widget 2 shows.
                if (AbyssLevel >= SavedAbyssLevel && SavedAbyssLevel > AbyssStart)
                {
                    panel_PauseMenu.wigets[2].SetActive(false);
                    panel_PauseMenu.wigets[4].SetActive(false);
                    panel_PauseMenu.wigets[3].SetActive(true);
                }
                else
                {
                    panel_PauseMenu.wigets[2].SetActive(false);
                    panel_PauseMenu.wigets[4].SetActive(true);
                    panel_PauseMenu.wigets[3].SetActive(false);
                }
            }
            else
            {
                panel_PauseMenu.wigets[2].SetActive(true);
                panel_PauseMenu.wigets[4].SetActive(false);
                panel_PauseMenu.wigets[3].SetActive(false);
            }

			panel_PauseMenu.StartFadeNGUIPanel(1, 2f, false);
			panel__Public.StartFadeNGUIPanel(0, 2f, false);
			string text = StageInfoText();
			panel_PauseMenu.wigets[0].GetComponent<UILabel>().text = text;

			yield return StartCoroutine(WaitForRealSeconds(0.6f));
			// If the player died during the 0.6s open wait, the menu closes itself with isPause
			// false, restoring timeScale to 1. State 1 is never reached.
			if (isDead)
			{
				StartCoroutine(SetPauseMenu(false, false));
				yield break;
			}

			pauseMenuState = 1;
		}
		else
		{
			pauseMenuState = -11;
			panel_PauseMenu.StartFadeNGUIPanel(0, 2f, true);
			// During auto play the play panel is not faded back in, and OutControl(false) is
			// skipped below.
			if (!isAutoPlaying)
			{
				panel__Play.StartFadeNGUIPanel(1, 2f, false);
			}
			panel__Public.StartFadeNGUIPanel(1, 2f, false);
            yield return StartCoroutine(WaitForRealSeconds(0.6f));
			isInputable = true;
			if (!isPause)
			{
				Time.timeScale = 1;
				// The camera tilt reset runs only when gameplay actually resumes, not when the
				// menu closes into another paused step.
				cameraPivot.GetComponentInChildren<CameraTilt>().StartResetASecond();
			}
			if (!isAutoPlaying)
			{
				OutControl(false);
			}

			pauseMenuState = -1;
		}
	}

	/// <summary>
	/// Accepts clicks only while the pause menu is fully open.
	/// </summary>
	void PauseMenuButton(GameObject thisButton)
	{
        if (pauseMenuState != 1)
        {
            return;
        }

		switch (thisButton.transform.parent.name)
		{
			// Supply closes the menu, clears debuffs, refills HP, sets isDead and saves. In Abyss
			// it resumes at SavedAbyssLevel only if that is past AbyssStart+1 and AbyssLevel has
			// reached it; otherwise it uses AbyssStart+1. With start 10, saved 15 and current 12,
			// the result is 11.
			case "ButtonSet_supply":
				StartCoroutine(SetPauseMenu(false, false));
				StopAllDebuff();
				SetHitPoint(hitPointMax);
				isDead = true;
				StartOffScreenOn(2);
				PlayerPrefsSave(true);
				if (GameMode == ENUMgameMode.Abyss)
				{
					if (SavedAbyssLevel > AbyssStart + 1 && AbyssLevel >= SavedAbyssLevel)
					{
						AbyssLevel = SavedAbyssLevel;
					}
					else
					{
						AbyssLevel = AbyssStart + 1;
					}
					AbyssScore = 0;
					SetStageLevel(AbyssLevel);
				}
				break;
			case "ButtonSet_resume":
				StartCoroutine(SetPauseMenu(false, false));
				break;
			case "ButtonSet_exit":
				// Exit sets mustCloseCoroutine first so tutorial loops stop. It then saves, halts
				// actions and debuffs, and closes the menu with isPause true, leaving timeScale
				// untouched. Finally it removes the HP bar, leaves the stage and loads the title
				// scene.
				mustCloseCoroutine = true;
				PlayerPrefsSave(true);

				StopAllAction();
				StopAllDebuff();
				QuitHideInObject();
				StartCoroutine(SetPauseMenu(false, true));
				if (hpUIFill != null && hpUILabel != null)
				{
					Destroy(hpUILabel.transform.parent.parent.gameObject);
				}
				isOnStage = false;
				StartCoroutine(StartStage(titleSceneName));
				break;
			case "ButtonSet_ScreenShot":
				StartCoroutine(ScreenShotToPNG(panel_PauseMenu.gameObject));
				break;
		}
	}

	void OptionMenuButton(GameObject thisButton)
	{
		// The texture limit is kept between minTextureLimit (1 on mobile, 0 elsewhere) and 3; a
		// lower masterTextureLimit means higher-resolution textures, so "Up" decrements it.
		int minTextureLimit = 1;
		switch (thisButton.transform.parent.name)
		{
			case "Button_Texture_Up":
				minTextureLimit = 1;
				if (!isMobilePlatform)
				{
					minTextureLimit = 0;
				}
				// Starts from the current masterTextureLimit. Values above 3 or below the minimum
				// are reset to the minimum, then decremented and clamped again. Off mobile, 2
				// becomes 1 and 0 stays 0. On mobile, 1 stays 1.
				TextureSize = QualitySettings.masterTextureLimit;
				if ((int)TextureSize > 3)
				{
					TextureSize = minTextureLimit;
				}
				if ((int)TextureSize < minTextureLimit)
				{
					TextureSize = minTextureLimit;
				}
				TextureSize--;
				if ((int)TextureSize < minTextureLimit)
				{
					TextureSize = minTextureLimit;
				}
				PlayerPrefsSave(false);
				// QualitySettings is written only when the value actually changed.
				if ((int)TextureSize != QualitySettings.masterTextureLimit)
				{
					QualitySettings.masterTextureLimit = TextureSize;
				}
				ResetCheck.SetActive(false);
				break;
			case "Button_Texture_Down":
				minTextureLimit = 1;
				if (!isMobilePlatform)
				{
					minTextureLimit = 0;
				}
				// Values below the minimum are raised to it, then incremented and capped at 3.
				// Here 3 stays 3, and on mobile 0 becomes 2.
				TextureSize = QualitySettings.masterTextureLimit;
				if ((int)TextureSize < minTextureLimit)
				{
					TextureSize = minTextureLimit;
				}
				TextureSize++;
				if ((int)TextureSize > 3)
				{
					TextureSize = 3;
				}
				PlayerPrefsSave(false);
				if ((int)TextureSize != QualitySettings.masterTextureLimit)
				{
					QualitySettings.masterTextureLimit = TextureSize;
				}
				ResetCheck.SetActive(false);
				break;
			case "Button_Language":
				// Cycles the language code through 0..5, wrapping 5 back to 0.
				LanguageCode++;
				if ((int)LanguageCode > 5)
				{
					LanguageCode = 0;
				}
				PlayerPrefsSave(false);
				break;
			case "Button_UseVibration":
				useVibration = !useVibration;
				PlayerPrefsSave(false);
				break;
			case "Button_UseGoogle":
				// Toggles the Google service. Going from 0 to 1 turns on online save and connects.
				// Any other value returns to 0, turns online save off, disconnects and clears the
				// default account.
				if ((int)OnlineService == 0)
				{
					OnlineService = 1;
					UseOnlineSave = true;
					SA_Singleton<GooglePlayConnection>.instance.connect();
					GooglePlayerTemplate p = SA_Singleton<GooglePlayManager>.instance.player;
					PlayerPrefsSave(false);
				}
				else
				{
					OnlineService = 0;
					UseOnlineSave = false;
					SA_Singleton<GooglePlayConnection>.instance.disconnect();
					SA_Singleton<GooglePlusAPI>.instance.ClearDefaultAccount();
					PlayerPrefsSave(false);
				}
				ResetCheck.SetActive(false);
				break;
			case "Button_OnlineSave":
				// Online save can only be turned on while a service is active; otherwise it is
				// forced off.
				if ((int)OnlineService > 0)
				{
					UseOnlineSave = !UseOnlineSave;
				}
				else
				{
					UseOnlineSave = false;
				}
				PlayerPrefsSave(false);
				ResetCheck.SetActive(false);
				break;
			case "Button_Reset_Save":
				// The first click shows the reset confirmation and a second click hides it. The
				// other option buttons also hide it.
				if (!ResetCheck.activeSelf)
				{
					ResetCheck.SetActive(true);
				}
				else
				{
					ResetCheck.SetActive(false);
				}
				break;
			case "Button_Reset_OK":
				// Resets level and stats to their starting values, refreshes the title stat labels
				// through SetOpeningNemoB, then saves.
				theLevel = 1;
				experiencePoint = 0;
				Damage = 0;
				Accuracy = 0;
				Armor = 0;
				Speed = 0;
				maxBullet = 300;
				SetOpeningNemoB();
				PlayerPrefsSave(true);
				ResetCheck.SetActive(false);
				break;
			case "Button_OK":
				OptionMenuObject.SetActive(false);
				PlayerPrefsSave(true);
				ResetCheck.SetActive(false);
				MenuDepth = 0;
				break;
		}
	}

	/// <summary>
	/// Counts realtimeSinceStartup, so it keeps running while timeScale is near zero. The elapsed
	/// time is checked after each frame, so it can overrun by up to one frame. A duration of 0 or
	/// less ends without yielding.
	/// </summary>
	public IEnumerator WaitForRealSeconds(float duration)
	{
		float realTime = Time.realtimeSinceStartup;
		float gap = 0;
		while (gap < duration)
		{
			gap = Time.realtimeSinceStartup - realTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Setting tweenFactor to 0 restarts the tween from "from", and enabling it starts playback.
	/// The Height, Width and Scale helpers below follow the same pattern.
	/// </summary>
	public void SetTweenAlpha(TweenAlpha tweenAlpha, float from, float to, float duration)
	{
		tweenAlpha.from = from;
		tweenAlpha.to = to;
		tweenAlpha.duration = duration;
		tweenAlpha.tweenFactor = 0;
		tweenAlpha.enabled = true;
	}

	public void SetTweenHeight(TweenHeight tweenHeight, int from, int to, float duration)
	{
		tweenHeight.from = from;
		tweenHeight.to = to;
		tweenHeight.duration = duration;
		tweenHeight.tweenFactor = 0;
		tweenHeight.enabled = true;
	}

	public void SetTweenWidth(TweenWidth tweenWidth, int from, int to, float duration)
	{
		tweenWidth.from = from;
		tweenWidth.to = to;
		tweenWidth.duration = duration;
		tweenWidth.tweenFactor = 0;
		tweenWidth.enabled = true;
	}

	public void SetTweenScale(TweenScale tweenScale, Vector3 from, Vector3 to, float duration)
	{
		tweenScale.from = from;
		tweenScale.to = to;
		tweenScale.duration = duration;
		tweenScale.tweenFactor = 0;
		tweenScale.enabled = true;
	}

	
	public GameObject SetUISet_Boss(string bossName)
	{
		// Clones testGOs[0] under the play panel. Scale is reset to one because assigning
		// transform.parent keeps the world scale.
		GameObject UISet_Boss = Instantiate(testGOs[0]) as GameObject;
		UISet_Boss.transform.parent = panel__Play.transform;
		UISet_Boss.transform.localScale = Vector3.one;
		UISet_Boss.transform.Find("Top/Label_name").GetComponent<UILabel>().text = bossName;
		UISet_Boss.SetActive(true);
		return UISet_Boss;
	}

	public void DeleteUISet_Boss()
	{
		Debug.Log("DeleteUISet_Boss");
		// Finds the boss bar by its clone name, which matches only if the source object is named
		// UISet_Boss. GameObject.Find returns a single active object, so each call removes at most
		// one bar.
		GameObject UISet_Boss = GameObject.Find("UISet_Boss(Clone)");
		if (UISet_Boss != null)
		{
			Destroy(UISet_Boss);
			Debug.Log("UISet Found");
		}
		else
		{
			Debug.Log("UISet is Null");
		}
	}
	
	/// <summary>
	/// The text is set before startDelay, and the label is shown after it plus a fixed 0.4s. It
	/// then waits up to waitDelay scaled seconds, ending early on a tap (when allowed), on the skip
	/// flag or on mustCloseCoroutine. These waits use scaled time, so they stall while timeScale is
	/// near zero.
	/// </summary>
	public IEnumerator TutorialMessageOn(string message, float startDelay, float waitDelay, bool mustBreakWhenInput, bool mustOffWhenEnd)
	{
		panel__Public.wigets[0].transform.Find("Label").GetComponent<UILabel>().text = message;
		if (startDelay > 0)
		{
			yield return new WaitForSeconds(startDelay);
		}
		panel__Public.wigets[0].transform.Find("Label").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		for (float deltaTime = 0; deltaTime < waitDelay; deltaTime += Time.deltaTime)
		{
			if (mustBreakWhenInput)
			{
				if (IsTapForAutoPlay())
				{
					break;
				}
			}

			if (isSkipTutorialMessage)
			{
				break;
			}
			if (mustCloseCoroutine)
			{
				break;
			}

			yield return null;
		}
		// The label is hidden only when mustOffWhenEnd is set, including after an early break.
		if (mustOffWhenEnd)
		{
			panel__Public.wigets[0].transform.Find("Label").gameObject.SetActive(false);
		}
	}

	void SetTalkBox(string text, bool onOff)
	{
		// Korean text uses size 36 and every other language uses 30.
		if (LanguageCode == global::LanguageCode.Korean)
		{
			panel__Public.wigets[2].transform.Find("Label_talk").GetComponent<UILabel>().fontSize = 36;
		}
		else
		{
			panel__Public.wigets[2].transform.Find("Label_talk").GetComponent<UILabel>().fontSize = 30;
		}

		if (onOff)
		{
			panel__Public.wigets[2].transform.Find("Label_talk").GetComponent<UILabel>().text = text;
		}
		else
		{
			panel__Public.wigets[2].transform.Find("Label_talk").GetComponent<UILabel>().text = string.Empty;
		}

		UILabel labelTalkerName = panel__Public.wigets[2].transform.Find("Label_talkerName").GetComponent<UILabel>();
		string[] chatNames = GameObject.Find("TextDatas/ChatName").GetComponent<StringStore_Google>().strings();
		// chatterNumber 0 means no speaker name; any other value indexes the ChatName strings. The
		// name label's visibility follows onOff.
		if (chatterNumber == 0)
		{
			labelTalkerName.text = string.Empty;
		}
		else
		{
			labelTalkerName.text = chatNames[chatterNumber];
		}
		labelTalkerName.gameObject.SetActive(onOff);
	}

	/// <summary>
	/// Applies the same font-size rule as SetTalkBox to any label, then yields one frame.
	/// </summary>
	IEnumerator PresetTalkBox(UILabel Label, string text)
	{
		if (LanguageCode == global::LanguageCode.Korean)
		{
			Label.fontSize = 36;
		}
		else
		{
			Label.fontSize = 30;
		}
		Label.text = text;
		yield return null;
	}
	
	public void SetOpeningNemoB()
	{
		// Recomputes stats through SetParameters before any label reads them.
		SetParameters();
		panel_TitleMenuA.wigets[1].transform.Find("Group/Label_level").GetComponent<UILabel>().text = theLevel.ToString();
		string space = "      ";
		// Two-digit levels (above 9) get a wider gap between texts[16] and texts[17].
		if ((int)theLevel > 9)
		{
			space = "          ";
		}
		StringBuilder text_Level = new StringBuilder();
		text_Level.Append(texts[16]);
		text_Level.Append(space);
		text_Level.Append(texts[17]);
		panel_TitleMenuA.wigets[1].transform.Find("Group/Label_levelClass").GetComponent<UILabel>().text = text_Level.ToString();
		// Accuracy and speed are shown as percentages: RealAccuracy 0.85 gives "85", and RealSpeed
		// 0.1234 gives "12.34%". The four CRLF-separated lines are damage, accuracy, max HP and
		// speed.
		float accuracy = (float)RealAccuracy * 100;
		float speed = (float)RealSpeed * 100;
		StringBuilder text = new StringBuilder();
		text.Append((float)RealDamage);
		text.Append("\r\n");
		text.Append(accuracy.ToString("0"));
		text.Append("\r\n");
		text.Append((float)hitPointMax);
		text.Append("\r\n");
		text.Append(speed.ToString("0.00"));
		text.Append("%");
		panel_TitleMenuA.wigets[1].transform.Find("Group/Label_Stat").GetComponent<UILabel>().text = text.ToString();
	}

	public void StopChat()
	{
		// The stored handle is not cleared, so calling this again is harmless.
		if (chat != null) StopCoroutine(chat);
	}

	public void StartChat(string text, float delay)
	{
		// Replaces the stored handle without stopping an earlier chat, so StopChat can only stop
		// the most recent one.
		chat = StartCoroutine(Chat(text, delay));
	}
}
