/*
 * Drives the game's menus and progression end to end through the running host: game over and
 * continue, pause, options, experience, karma and items, the stage clear menu, and the Abyss. Each
 * test starts from Play.Stage or Play.Title, sends input as text commands through Play.Do, and
 * advances time with Host.RunFrames or Host.RunSeconds before asserting on shooterRoot's state,
 * its NGUI panels, ObscuredPrefs and the recorded analytics events. Waits are long enough for
 * fades and scene loads, so the order of Do, Run and Assert calls within a test matters. Small
 * helpers read private fields by reflection and fetch labels by widget index.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

// Jobs J39–J44: game over, pause, options, experience and items, stage clear and the Abyss, played through the start.
public class MenuJobsTests
{
	/// <summary>
	/// Reads an instance field, public or not, by name. When no such field exists, GetField returns
	/// null and the GetValue call throws a NullReferenceException, so a renamed field fails the
	/// test here.
	/// </summary>
	static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	/// <summary>
	/// Presses a key for exactly one frame, so code that checks for a key going down sees one press
	/// rather than a held key.
	/// </summary>
	static void Tap(string key)
	{
		Play.Do("key " + key + " down");
		Host.RunFrames(1);
		Play.Do("key " + key + " up");
	}

	/// <summary>
	/// With no path, reads the UILabel on widget i itself. With a path, reads the label on that
	/// child under the widget. A missing child makes Find return null and the call throws.
	/// </summary>
	static string Label(NGUIPanel panel, int i, string path = null)
	{
		return (path == null ? panel.wigets[i].transform : panel.wigets[i].transform.Find(path)).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Counts every recorded analytics event with this key, so a scene that starts twice shows up
	/// as 2.
	/// </summary>
	static int Events(string name)
	{
		return UnityAnalytics.events.Count(e => e.Key == name);
	}

	/// <summary>
	/// The chat box is public widget 2, and its spoken line sits on the child Label_talk.
	/// </summary>
	static UILabel Talk(shooterRoot p)
	{
		return p.panel__Public.wigets[2].transform.Find("Label_talk").GetComponent<UILabel>();
	}

	// Walks ahead until the room's exit trigger starts the player's autoplay.
	static void WalkIntoTheExit(shooterRoot p)
	{
		Play.Do("stick L 0 1");
		// Gives up after 640 frames, so a blocked path fails the assertion below instead of
		// hanging the test.
		for (int i = 0; i < 640 && !p.isAutoPlaying; i++) Host.RunFrames(1);
		Play.Do("stick L 0 0");
		Assert.True(p.isAutoPlaying);
	}

	// What a stage's end script does: the clear menu, then leaving the stage.
	static IEnumerator StageEnd(shooterRoot p)
	{
		// The clear menu coroutine has to finish before the off-screen transition starts, and
		// yielding on it keeps that order.
		yield return p.StartCoroutine(p.ClearMenuWait(false));
		p.StartOffScreenOn(1f);
	}

	[Fact]
	public void J39_FatalHitOpensGameOverAfterTheJingleAndContinueRevivesAtHalfHitPoints()
	{
		shooterRoot p = Play.Stage(0);
		NGUIPanel over = p.panel_GameOverMenu;
		// Damage this large is expected to kill from full health in one hit, whatever the player's
		// level.
		p.StartHit(p.transform.position + Vector3.forward, 1, 0f, 99999f);
		// About 3 s in, the player is already dead and off the stage, but the game-over menu is
		// still hidden. It appears only by 4 s, once the music has changed.
		Host.RunSeconds(3f);
		Assert.True(p.isDead && !p.isOnStage && !over.gameObject.activeSelf);
		Host.RunSeconds(1f);
		Assert.Equal("clip10", p.transform.Find("audio_BGM").GetComponent<AudioSource>().clip.name);
		Assert.True(over.gameObject.activeSelf && Time.timeScale < 0.001f);
		Assert.Equal("Stage-1 Landing", Label(over, 0));
		// Continue opens a confirmation box first. No closes it and returns to the game-over menu
		// without spending a continue, so the count stays at 5.
		Play.Do("press ButtonSet_continue");
		Host.RunFrames(2);
		Assert.True(p.CheckBoxObject.activeSelf && !over.gameObject.activeSelf);
		Play.Do("press No");
		Host.RunSeconds(1f);
		Assert.True(over.gameObject.activeSelf && p.isDead && (int)p.Continue == 5);
		// Each accepted continue revives the player with a shorter spell of immortality and half
		// the health of the last revival. The player is then killed again so the loop can repeat.
		for (int used = 1; used <= 2; used++)
		{
			Play.Do("press ButtonSet_continue");
			Host.RunFrames(2);
			Play.Do("press Yes");
			Host.RunFrames(2);
			Assert.True(!p.isDead && p.isOnStage && p.isImmortal && (int)p.Continue == 5 - used);
			// With used = 1 the target is hitPointMax / 2; with used = 2 it is hitPointMax / 4.
			Assert.Equal((float)p.hitPointMax / (1 << used), (float)p.hitPoint);
			Host.RunSeconds(4.5f);
			Assert.True(!p.isImmortal && !over.gameObject.activeSelf && Time.timeScale == 1f);
			p.StartHit(p.transform.position + Vector3.forward, 1, 0f, 99999f);
			Host.RunSeconds(4f);
		}
		// Two continues spent from 5 leave 3. The cross label shows it against the cap of 30.
		Assert.Equal("3/30", p.myCrossLabel.text);
	}

	[Fact]
	public void J39_DespairWithoutContinuesRestartsAndTheRescueBotsDeathExitsToTheTitle()
	{
		shooterRoot p = Play.Stage(0);
		NGUIPanel over = p.panel_GameOverMenu;
		// With no continues left, Despair ends the run the same way a fatal hit does.
		p.Continue = 0;
		p.StartCoroutine("Despair");
		Host.RunSeconds(4f);
		Assert.True(p.isDead && over.gameObject.activeSelf);
		// The continue button reports that it is disabled, and below no confirmation box opens.
		Assert.Contains("disabled", Play.Log(() => Play.Do("press ButtonSet_continue")));
		Host.RunFrames(2);
		Assert.False(p.CheckBoxObject.activeSelf);
		Play.Do("press ButtonSet_restart");
		Host.RunSeconds(10f);
		// Restart reloads the first stage, which records a second Start_Mission event, and the
		// player returns at full health.
		Assert.Equal(2, Events("Start_Mission"));
		Assert.True(Application.loadedLevelName == "Stage1-1" && p.isOnStage && !p.isDead && !over.gameObject.activeSelf);
		Assert.Equal((float)p.hitPointMax, (float)p.hitPoint);
		// The rescue bot is created first so that its death has an object to act on. Its death
		// ends the run as well.
		new GameObject("RescueBot").AddComponent<RescueBot>();
		p.StartRescueBotDie();
		Host.RunSeconds(4f);
		Assert.True(over.gameObject.activeSelf && !p.isOnStage);
		// The experience must already be saved when Exit is pressed, before any frame runs and
		// before the scene changes.
		p.GetExperiencePoint(123);
		Play.Do("press ButtonSet_exit");
		Assert.Equal(123, ObscuredPrefs.GetInt("experiencePoint"));
		Host.RunSeconds(12f);
		Assert.True(Application.loadedLevelName.StartsWith("TitleSceneNemo") && !over.gameObject.activeSelf);
	}

	[Fact]
	public void J39_AFallOnStage1_3DrownsAndEndsTheRunWithoutContinue()
	{
		shooterRoot p = Play.Stage(2);
		// Dropping far below the floor on stage index 2 counts as drowning, and that death offers
		// no continue.
		p.transform.position = new Vector3(0f, -20f, 0f);
		Host.RunSeconds(4f);
		Assert.True(p.isDead && Get<bool>(p, "isDrown") && p.panel_GameOverMenu.gameObject.activeSelf);
		Assert.Contains("disabled", Play.Log(() => Play.Do("press ButtonSet_continue")));
	}

	[Fact]
	public void J40_EscapeAndThePadPauseAndTheButtonsResumeCaptureSupplyAndExit()
	{
		shooterRoot p = Play.Stage(0);
		// The pause panel is private, so the test reads it by reflection.
		NGUIPanel pause = Get<NGUIPanel>(p, "panel_PauseMenu");
		Tap("Escape");
		Host.RunSeconds(1f);
		Assert.True(pause.gameObject.activeSelf && Time.timeScale < 0.001f);
		Assert.Equal("Stage-1 Landing", Label(pause, 0));
		Tap("Escape");
		Host.RunSeconds(1f);
		Assert.True(!pause.gameObject.activeSelf && Time.timeScale == 1f);
		// The pad's Command control, held for one frame, pauses the game just like Escape.
		InControl.InputManager.ActiveDevice.Command.SetValue(1f);
		Host.RunFrames(1);
		InControl.InputManager.ActiveDevice.Command.SetValue(0f);
		Host.RunSeconds(1f);
		Assert.True(pause.gameObject.activeSelf && Time.timeScale < 0.001f);
		Play.Do("press ButtonSet_resume");
		Host.RunSeconds(1f);
		Assert.True(!pause.gameObject.activeSelf && Time.timeScale == 1f);
		Tap("Escape");
		Host.RunSeconds(1f);
		// The screenshot button hides the pause menu first. The screenshot view appears only after
		// a short delay, and Cancel brings the pause menu back.
		Play.Do("press ButtonSet_ScreenShot");
		Host.RunFrames(2);
		Assert.False(pause.gameObject.activeSelf || p.ScreenShotObject.activeSelf);
		Host.RunSeconds(0.5f);
		Assert.True(p.ScreenShotObject.activeSelf);
		Play.Do("press Cancel");
		Assert.True(pause.gameObject.activeSelf && !p.ScreenShotObject.activeSelf);
		// The player is wounded first so that Supply's full refill can be seen. The refill happens
		// at once, and the stage then restarts.
		p.DamageHitPoint(2000f);
		Play.Do("press ButtonSet_supply");
		Assert.Equal((float)p.hitPointMax, (float)p.hitPoint);
		Host.RunSeconds(10f);
		Assert.True(Events("Start_Mission") == 2 && Application.loadedLevelName == "Stage1-1" && p.isOnStage && !p.isDead);
		p.GetExperiencePoint(123);
		Tap("Escape");
		Host.RunSeconds(1f);
		Play.Do("press ButtonSet_exit");
		// Exit from the pause menu saves experience right away, as it does from the game-over
		// menu.
		Assert.Equal(123, ObscuredPrefs.GetInt("experiencePoint"));
		Host.RunSeconds(12f);
		Assert.True(Application.loadedLevelName.StartsWith("TitleSceneNemo") && !pause.gameObject.activeSelf);
	}

	[Fact]
	public void J40_ButtonMShowsItsArrowAndTheMenuButtonThatPausesAndResumesThenHidesThem()
	{
		shooterRoot p = Play.Stage(0);
		Transform hud = p.panel__Play.transform;
		SpotSprite arrow = hud.Find("Sprite_arrow").GetComponent<SpotSprite>();
		GameObject menuOn = hud.Find("ButtonSet_MenuOn").gameObject;
		// The first press shows the arrow at a non-zero spot and the menu button. The second press
		// below breaks the arrow, puts it back at the origin and hides the button.
		Play.Do("press ButtonSet_M");
		Host.RunSeconds(0.3f);
		Assert.True(arrow.gameObject.activeSelf && menuOn.activeSelf && arrow.transform.position != Vector3.zero);
		// The menu button it shows opens the pause menu, and closes it again.
		GameObject pause = Get<NGUIPanel>(p, "panel_PauseMenu").gameObject;
		Play.Do("press ButtonSet_MenuOn");
		Host.RunSeconds(1f);
		Assert.True(pause.activeSelf && Time.timeScale < 0.001f);
		Play.Do("press ButtonSet_MenuOn");
		Host.RunSeconds(1f);
		Assert.True(!pause.activeSelf && Time.timeScale == 1f);
		Play.Do("press ButtonSet_M");
		Host.RunSeconds(0.2f);
		Assert.True(arrow.isBreaked && arrow.transform.position == Vector3.zero && !menuOn.activeSelf);
	}

	[Fact]
	public void J41_EachOptionButtonChangesItsValueWithinBoundsAndSavesIt()
	{
		shooterRoot p = Play.Title();
		Play.Do("press ButtonSet_option");
		Host.RunFrames(1);
		UIOptionPanel o = p.OptionMenuObject.GetComponent<UIOptionPanel>();
		// Three presses up from the starting texture setting reach 0 ("full"). More presses than
		// that stay at 0.
		for (int i = 0; i < 3; i++) Play.Do("press Button_Texture_Up");
		Host.RunFrames(1);
		Assert.True(QualitySettings.masterTextureLimit == 0 && ObscuredPrefs.GetInt("TextureSize") == 0 && o.Texture.text == "Texture size: full");
		// Four presses down stop at 3, so the limit stays within 0 to 3.
		for (int i = 0; i < 4; i++) Play.Do("press Button_Texture_Down");
		Assert.True(QualitySettings.masterTextureLimit == 3 && ObscuredPrefs.GetInt("TextureSize") == 3);
		// On a mobile platform, raising the texture setting stops at 1, and full size cannot be
		// chosen.
		p.isMobilePlatform = true;
		for (int i = 0; i < 3; i++) Play.Do("press Button_Texture_Up");
		Assert.Equal(1, QualitySettings.masterTextureLimit);
		Play.Do("press Button_UseVibration");
		Assert.True(!p.useVibration && !ObscuredPrefs.GetBool("UseVibration"));
		// Turning off the online service also turns off online save, signs out of Google, and dims
		// the online-save box to alpha 0.2.
		Play.Do("press Button_UseGoogle");
		Play.Do("press Button_OnlineSave");
		Host.RunFrames(2);
		Assert.True((int)p.OnlineService == 0 && !p.UseOnlineSave && !p.GoogleLoggedIn && ObscuredPrefs.GetInt("OnlineService") == 0);
		Assert.True(o.UseGoogle.text == "Google: off" && o.OnlineSave.text == "Off" && o.OnlineSaveBox.color.a == 0.2f);
		// Turning the service back on signs in again and turns online save back on.
		Play.Do("press Button_UseGoogle");
		Host.RunFrames(2);
		Assert.True((int)p.OnlineService == 1 && p.UseOnlineSave && p.GoogleLoggedIn && o.UseGoogle.text == "Google: signed in");
		Play.Do("press Button_OnlineSave");
		Assert.True(!p.UseOnlineSave && !ObscuredPrefs.GetBool("UseOnlineSave"));
		// The language cycle runs English, Japanese, Russian, two Chinese and Korean. Five presses
		// from English therefore land on Korean, code 0.
		for (int i = 0; i < 5; i++) Play.Do("press Button_Language");
		Host.RunFrames(1);
		Assert.True((int)p.LanguageCode == 0 && ObscuredPrefs.GetInt("Language") == 0 && o.Language.text == "Korean");
		p.theLevel = 7;
		p.experiencePoint = 99;
		p.Damage = 3;
		// Each press of Reset_Save toggles the confirmation. After two presses it is closed, and
		// the third press opens it with progress still untouched.
		Play.Do("press Button_Reset_Save");
		Play.Do("press Button_Reset_Save");
		Assert.False(p.ResetCheck.activeSelf);
		Play.Do("press Button_Reset_Save");
		Assert.True(p.ResetCheck.activeSelf && (int)p.theLevel == 7);
		// Confirming restores the defaults both in memory and in the saved prefs.
		Play.Do("press Button_Reset_OK");
		Assert.True((int)p.theLevel == 1 && (int)p.experiencePoint == 0 && (int)p.Damage == 0 && (int)p.maxBullet == 300 && !p.ResetCheck.activeSelf);
		Assert.True(ObscuredPrefs.GetInt("playerLevel") == 1 && ObscuredPrefs.GetInt("Damage") == 0);
		// The title's stat label is rebuilt from the reset values, and its first line is expected
		// to read 62.
		Assert.StartsWith("62\r\n", Label(p.panel_TitleMenuA, 1, "Group/Label_Stat"));
		Play.Do("press Button_OK");
		Assert.False(p.OptionMenuObject.activeSelf);
	}

	[Fact]
	public void J41_EachLanguageShowsItsOptionReadoutsAndTheAbyssPauseItsStageInfo()
	{
		shooterRoot p = Play.Title();
		Play.Do("press ButtonSet_option");
		Host.RunFrames(1);
		UIOptionPanel o = p.OptionMenuObject.GetComponent<UIOptionPanel>();
		// From English, six presses go through Japanese, Russian, both Chinese and Korean back to English, each with its own texts.
		string[] shown = new string[6];
		for (int i = 0; i < 6; i++)
		{
			Play.Do("press Button_Language");
			Host.RunFrames(1);
			UILabel[] readouts = { o.Texture, o.Vibration, o.UseGoogle, o.OnlineSave };
			Assert.DoesNotContain(readouts, l => string.IsNullOrEmpty(l.text));
			shown[i] = string.Join("|", readouts.Select(l => l.text));
		}
		// Six distinct joined strings mean every language gave its own texts for all four
		// readouts.
		Assert.Equal(6, shown.Distinct().Count());
		// Two more presses after the full cycle go from English to Russian, and every readout
		// follows the new language.
		Play.Do("press Button_Language");
		Play.Do("press Button_Language");
		Host.RunFrames(1);
		Assert.Equal(new[] { "Russian", "Размер текстур: средний", "Вкл.", "Google: вход выполнен", "Вкл." }, new[] { o.Language.text, o.Texture.text, o.Vibration.text, o.UseGoogle.text, o.OnlineSave.text });
		Play.Do("press Button_OK");
		// The Abyss started from the title names its stage in the pause menu in the current
		// language.
		Play.Do("press ButtonSet_abyss");
		Host.RunSeconds(8f);
		NGUIPanel pause = Get<NGUIPanel>(p, "panel_PauseMenu");
		Tap("Escape");
		Host.RunSeconds(1f);
		Assert.True(pause.gameObject.activeSelf && Time.timeScale < 0.001f);
		Assert.Equal("Бездна, уровень 1", Label(pause, 0));
	}

	[Fact]
	public void J42_ExperienceLevelsUpAtTheLevelCostWithTheEffectsAndOneReward()
	{
		shooterRoot p = Play.Stage(0);
		// Sets maxBullet and the wound first, so a level-up's health refill and reward can be
		// measured against known values.
		p.maxBullet = 300;
		p.DamageHitPoint(2000f);
		int rewards = (int)p.Continue + (int)p.DemonHeart + (int)p.maxBullet;
		// Level 1 costs 1·500 = 500 experience. At 499 nothing happens, and the next point levels
		// up with the remainder 0.
		p.GetExperiencePoint(499);
		Assert.True((int)p.theLevel == 1 && (int)p.experiencePoint == 499 && !p.panel__Public.wigets[11].activeSelf);
		p.GetExperiencePoint(1);
		Assert.True((int)p.theLevel == 2 && (int)p.experiencePoint == 0 && p.panel__Public.wigets[11].activeSelf);
		Assert.Equal((float)p.hitPointMax, (float)p.hitPoint);
		int gained = (int)p.Continue + (int)p.DemonHeart + (int)p.maxBullet - rewards;
		// The test expects exactly one reward per level-up: either one continue, one heart, or 10
		// more bullets.
		Assert.True(gained == 1 || gained == 10);
		Host.RunSeconds(3.1f);
		Assert.False(p.panel__Public.wigets[11].activeSelf);
		// Cost L·P: P is 500 up to 30, 500 + 10(L − 30) to 69, 500 + (L − 57)³/5 from 70, taken from the level on entry.
		foreach (int[] c in new[] { new[] { 30, 15000 }, new[] { 31, 15810 }, new[] { 70, 65730 } })
		{
			// These are worked costs. At 30 the cost is 30·500 = 15000. At 31 it is 31·(500 + 10)
			// = 15810. At 70 it is 70·(500 + 13³/5) = 70·(500 + 439) = 65730, because the integer
			// division truncates 2197/5 to 439.
			p.theLevel = c[0];
			p.experiencePoint = 0;
			p.GetExperiencePoint(c[1] - 1);
			Assert.Equal(c[0], (int)p.theLevel);
			p.GetExperiencePoint(1);
			Assert.True((int)p.theLevel == c[0] + 1 && (int)p.experiencePoint == 0);
		}
		p.theLevel = 40;
		p.experiencePoint = 0;
		// Entering at level 40 gives P = 500 + 10·10 = 600, and that P is used for both steps.
		// 40·600 takes the player to 41 and 41·600 to 42, which leaves 5 over.
		p.GetExperiencePoint(40 * 600 + 41 * 600 + 5);
		Assert.True((int)p.theLevel == 42 && (int)p.experiencePoint == 5);
		Assert.Equal("Level42", p.panel__Play.wigets[6].transform.Find("Label").GetComponent<StringLabel>().text);
		// The level bar's fill is expected to read exactly 1 after this gain.
		p.GetExperiencePoint(42 * 600 - 10);
		Assert.Equal(1f, p.panel__Play.wigets[6].transform.Find("SpriteFill").GetComponent<UISprite>().fillAmount);
	}

	[Fact]
	public void J42_SetLevelClampsSetParametersFollowsTheStatsAndKarmaPenaltiesEscalate()
	{
		shooterRoot p = Play.Stage(0);
		// A saved level above 99 is clamped to 99 when loaded. A saved 0 loads as 1, and the saved
		// experience is then discarded.
		ObscuredPrefs.SetInt("playerLevel", 150);
		p.PlayerPrefsLoad();
		Assert.Equal(99, (int)p.theLevel);
		ObscuredPrefs.SetInt("experiencePoint", 70);
		ObscuredPrefs.SetInt("playerLevel", 0);
		p.PlayerPrefsLoad();
		Assert.True((int)p.theLevel == 1 && (int)p.experiencePoint == 0);
		ObscuredPrefs.SetInt("playerLevel", 10);
		p.PlayerPrefsLoad();
		p.Damage = 10;
		p.Accuracy = 5;
		p.Armor = 4;
		p.Speed = 20;
		p.SetParameters();
		// The values are rounded to 4 places before comparing, because the derived stats are
		// floats.
		Assert.Equal(new[] { 100f, 0.8f, 1300f, 3f, 73f, 1.1f }, new[] { (float)p.RealDamage, (float)p.RealAccuracy, (float)p.hitPointMax, (float)p.addHP, Get<float>(p, "meleeDamage"), (float)p.RealSpeed }.Select(v => (float)System.Math.Round(v, 4)));
		// Kali's two guns take the player's damage and accuracy.
		foreach (Gun gun in new[] { p.mySBPC.myGun_L, p.mySBPC.myGun_R })
			Assert.True(gun.myShooterRoot == p && new[] { gun.damageMin, gun.damageRandom, gun.shootAccuracy, gun.baseShootDelay * 3f, gun.fineDistance, gun.noiseRange }.Select(v => System.Math.Round(v, 4)).SequenceEqual(new[] { 100, 0, 0.8, 1, 12, 10 }));
		// Karma: +50, then +10 more for each offence within 10 s up to 200, back to 50 after a longer gap; kept within 0–9999.
		int[] seen = Enumerable.Range(0, 18).Select(i => { p.GetKarmaPoint(0); Host.RunSeconds(0.5f); return Get<int>(p, "karmaPoint"); }).ToArray();
		// The penalty grows by 10 per offence inside the window: 50, then 60 to make 110, then 70
		// to make 180.
		Assert.Equal(new[] { 50, 110, 180 }, seen.Take(3));
		// By the 18th offence the step is held at 200.
		Assert.Equal(seen[16] + 200, seen[17]);
		Host.RunSeconds(11f);
		p.GetKarmaPoint(0);
		Assert.Equal(seen[17] + 50, Get<int>(p, "karmaPoint"));
		// Sixty more offences overshoot the top, and the total is clamped to 9999.
		for (int i = 0; i < 60; i++) p.GetKarmaPoint(0);
		Assert.Equal(9999, Get<int>(p, "karmaPoint"));
	}

	[Fact]
	public void J42_ItemsGiveTheirEffectUpToTheirCapWithTheirMessageAndBulletsAndKeysShow()
	{
		shooterRoot p = Play.Stage(0);
		// The item message panel is the first child of the UI root. icon and quantity read it
		// again on each call, so they always show the latest item.
		Transform item = theOne.oneThis.oneUIRoot.transform.GetChild(0).Find("GameUI/Panel_ItemMessage/Center");
		System.Func<string> icon = () => item.Find("Sprite_icon").GetComponent<UISprite>().spriteName;
		System.Func<string> quantity = () => item.Find("Label_quantity").GetComponent<UILabel>().text;
		p.maxBullet = 300;
		p.bulletsCount = 295;
		p.grenadesCount = 29;
		p.Continue = 29;
		p.DemonHeart = 0;
		p.GetItem(2);
		// Bullets are capped at maxBullet: 295 only reaches 300. The message still shows the
		// pickup's full quantity, which is at least 10.
		Assert.True((int)p.bulletsCount == 300 && icon() == "icon_Bullet" && int.Parse(quantity().Substring(1)) >= 10);
		Host.RunSeconds(1f);
		Assert.Equal("Bullets", item.Find("Label_comment").GetComponent<UILabel>().text);
		// Two grenade pickups from 29 stop at the cap of 30.
		p.GetItem(3);
		p.GetItem(3);
		Assert.Equal(30, (int)p.grenadesCount);
		// A magazine raises maxBullet by 10 and fills the player up to the new maximum.
		p.GetItem(9);
		Assert.True((int)p.maxBullet == 310 && (int)p.bulletsCount == 310 && quantity() == "+10");
		// Continues stop at 30, the same cap the cross label shows.
		p.GetItem(10);
		p.GetItem(10);
		Assert.True((int)p.Continue == 30 && p.myCrossLabel.text == "30/30");
		p.GetItem(1);
		Assert.True((int)p.DemonHeart == 1 && icon() == "Item_Heart_03");
		// Outside the Abyss, a credit leaves AbyssScore at 0 but still shows its icon.
		p.GetItem(0);
		Assert.True((int)p.AbyssScore == 0 && icon() == "icon_Credit");
		p.GetItem(6);
		Assert.True(icon() == "icon_Gun" && quantity() == "New");
		p.DamageHitPoint(2000f);
		float hp = p.hitPoint;
		// A health kit adds 500 hit points to the current value.
		p.GetItem(8);
		Assert.True((float)p.hitPoint == hp + 500f && icon() == "Icon_Health");
		Host.RunSeconds(1f);
		Assert.Equal("Health kit", item.Find("Label_comment").GetComponent<UILabel>().text);
		// The first key of three shows "(1/3)" in the message and turns on the key counter widgets
		// 10 and 11.
		p.mustHaveKeysCount = 3;
		p.GetItem(7);
		Assert.True(p.haveKeysCount == 1 && quantity() == "(1/3)" && p.panel__Play.wigets[10].activeSelf);
		Assert.Equal("x 1 / 3", p.panel__Play.wigets[11].GetComponent<UILabel>().text);
		// With no keys required, UpdateKeyUI hides the key counter again.
		p.mustHaveKeysCount = p.haveKeysCount = 0;
		p.UpdateKeyUI();
		Assert.False(p.panel__Play.wigets[10].activeSelf);
		// Each shot takes one bullet, and the counter shows it against the new maximum of 310.
		p.ConsumeBullet();
		Assert.Equal("309/310", p.panel__Play.wigets[7].GetComponent<StringLabel>().text);
		// A mob the level placed with a key is shot down: the key drops above where it stood, and the player walks onto it.
		Mob mob = Program.PlaceMob(p.transform.position + Vector3.forward * 2.5f, 1f, theOne.GOCode.randomKeyA);
		Play.Do("click " + StageJobsTests.At(mob.transform.position + Vector3.up));
		Host.RunSeconds(1f);
		GameObject key = GameObject.Find("randomKeyA(Clone)");
		Assert.True(mob == null && key != null && p.haveKeysCount == 0);
		Play.Do("stick L 0 1");
		Host.RunSeconds(2f);
		Play.Do("stick L 0 0");
		Assert.True(key == null && p.haveKeysCount == 1);
		// Random drops: −1 and −2 roll Random.value against their table (−2 never gives a heart).
		string[] table = { "icon_Bullet", "icon_Grenade", "Item_Heart_03", "Icon_Magazine", "Icon_Cross" };
		for (int s = 0; s < 200; s++)
		{
			int code = s % 2 == 0 ? -1 : -2;
			// Setting the same seed before both draws makes the test's Random.value match the one
			// GetItem rolls. The index is the number of bounds the value reaches.
			Random.seed = s;
			float f = Random.value;
			float[] bounds = code == -1 ? new[] { 0.5f, 0.76f, 0.8f, 0.95f } : new[] { 0.5f, 0.75f, 0.75f, 0.95f };
			Random.seed = s;
			p.GetItem(code);
			// For example, f = 0.77 passes two bounds for −1 and gives index 2, the heart. For −2
			// it passes three bounds, because two of them equal 0.75, and gives index 3, the
			// magazine. That is why −2 never yields a heart.
			Assert.Equal(table[bounds.Count(b => f >= b)], icon());
		}
	}

	[Fact]
	public void J43_ClearMenuSavesUnlocksPreviewsTheNextStageAndNextGoesThere()
	{
		shooterRoot p = Play.Stage(0);
		NGUIPanel jtj = p.jtjPanel;
		// This runs the stage end as a stage script would: the clear menu, then leaving the stage.
		p.StartCoroutine(StageEnd(p));
		Host.RunSeconds(3f);
		// Clearing stage index 0 raises the unlock limit to 1 and saves it, records
		// Clear_Mission_000, and shows the menu (widget 4) and the preview (widget 5).
		Assert.True((int)p.stageLevelLimit == 1 && ObscuredPrefs.GetInt("stageLevelLimit") == 1 && jtj.wigets[4].activeSelf && jtj.wigets[5].activeSelf);
		Assert.Equal(1, Events("Clear_Mission_000"));
		// The preview and the Next button describe the following stage, while Restart names the
		// current one.
		Assert.Equal(new[] { "Stage 2", " Warehouse", "Clear the warehouse.", "Next stage", "Stage 2", "Restart", "Stage 1", "Exit" },
			new[] { Label(jtj, 5, "Preview_StageNum"), Label(jtj, 5, "Preview_Label"), Label(jtj, 5, "Description"), Label(jtj, 4, "ButtonSet_Next/Stage_Name_Next"),
				Label(jtj, 4, "ButtonSet_Next/Stage_Next"), Label(jtj, 4, "ButtonSet_Restart/Stage_Name_Restart"), Label(jtj, 4, "ButtonSet_Restart/Stage_Restart"), Label(jtj, 4, "ButtonSet_exit/Exit_Label") });
		Assert.Equal("Preview_Stage1-2", jtj.wigets[5].GetComponent<UISprite>().spriteName);
		// Next loads the following scene and sets nowStageNumber to its index, 1.
		Play.Do("press ButtonSet_Next");
		Host.RunSeconds(12f);
		Assert.True(Application.loadedLevelName == "Stage1-2" && (int)p.nowStageNumber == 1 && p.isOnStage && !jtj.wigets[4].activeSelf);
	}

	[Fact]
	public void J43_RestartReplaysTheStageAndExitGoesToTheTitle()
	{
		shooterRoot p = Play.Stage(1);
		p.StartCoroutine(StageEnd(p));
		Host.RunSeconds(3f);
		Play.Do("press ButtonSet_Restart");
		Host.RunSeconds(12f);
		// Restarting keeps the unlock limit earned by the clear and records a second
		// Start_Mission.
		Assert.True(Application.loadedLevelName == "Stage1-2" && Events("Start_Mission") == 2 && (int)p.stageLevelLimit == 2 && p.isOnStage);
		p.StartCoroutine(StageEnd(p));
		Host.RunSeconds(3f);
		// Exit goes to the title without starting another mission, so the count stays at 2.
		Play.Do("press ButtonSet_exit");
		Host.RunSeconds(12f);
		Assert.True(Application.loadedLevelName.StartsWith("TitleSceneNemo") && Events("Start_Mission") == 2);
	}

	[Fact]
	public void J43_TheLastStagePreviewsTheLockedOne()
	{
		shooterRoot p = Play.Stage(2);
		p.StartCoroutine(StageEnd(p));
		Host.RunSeconds(3f);
		// After the last stage, the unlock limit reaches 3 and the preview names no playable
		// stage.
		Assert.True((int)p.stageLevelLimit == 3 && Label(p.jtjPanel, 5, "Preview_Label") == " Coming soon");
	}

	[Fact]
	public void J43_OffScreenStopsBehindTheBlackCoverAndOffScreenOffFadesBackIn()
	{
		shooterRoot p = Play.Stage(0);
		UISprite cover = p.screenCover;
		// StartOffScreen hides the stage behind a fully opaque cover and turns off both panels,
		// but it does not change the scene.
		p.StartOffScreen(1f);
		Host.RunSeconds(4f);
		Assert.True(!p.isOnStage && cover.alpha == 1f && !p.panel__Play.gameObject.activeSelf && !p.panel__Public.gameObject.activeSelf);
		Assert.Equal("Stage1-1", Application.loadedLevelName);
		p.StartCoroutine(p.OffScreenOff());
		Host.RunSeconds(3f);
		Assert.True(cover.alpha == 0f && p.panel__Public.gameObject.activeSelf);
	}

	[Fact]
	public void J44_WithoutASavedBestDungeonStartGoesStraightToARandomDungeonAndRoomsFollowTheRoll()
	{
		shooterRoot p = Play.Title();
		Play.Do("press ButtonSet_abyss");
		// Without a saved best level, no question is asked. The Abyss starts at its first level,
		// stored as 51.
		Assert.False(p.AskAbyssStart.activeSelf);
		Host.RunSeconds(8f);
		Assert.True(Application.loadedLevelName == "RandomDungeon" && p.GameMode == shooterRoot.ENUMgameMode.Abyss && (int)p.AbyssLevel == 51 && RandomStage.stageLevel == 51 && p.NowStageLevel == 51);
		// Bosses placed in the room take their strength from its level as they start (51 counts as 40 in the Abyss).
		BossTeemoVayne teemo = new GameObject("BossTeemoVayne").AddComponent<BossTeemoVayne>();
		teemo.myGun = teemo.gameObject.AddComponent<Gun>();
		BossApache apache = new GameObject("BossApache").AddComponent<BossApache>();
		BossPang pang = new GameObject("BossPang").AddComponent<BossPang>();
		BossDestiny destiny = new GameObject("BossDestiny").AddComponent<BossDestiny>();
		Host.RunFrames(1);
		// Bosses are created after the room has loaded and read its level during their first
		// frame, so one frame has to run first.
		Assert.Equal(new[] { 36000f, 24000f, 2100f, 1400f }, new[] { teemo.hitPointMax, apache.hitPointMax, pang.hitPointMax, destiny.finalSlashDamage });
		p.AbyssLevel = 53;
		// The score label is expected to combine the current Abyss level and the points just
		// gained into 30250.
		p.GetAbyssScore(250);
		Assert.Equal("Score: 30250", p.myScoreLabel.text);
		// A roll under 10 gives a shelter only more than 2 above or below the saved level; then under 70 a dungeon, under 90 an elimination, else a boss room.
		MethodInfo room = typeof(shooterRoot).GetMethod("GetRandomStageName", BindingFlags.Instance | BindingFlags.NonPublic);
		// The saved level, 55, forces a shelter, and level 51 always gives a dungeon. Every other
		// level follows the roll.
		p.SavedAbyssLevel = 55;
		foreach (int level in new[] { 51, 55, 56, 58, 54 })
			for (int s = 0; s < 60; s++)
			{
				p.AbyssLevel = level;
				Random.seed = s;
				int roll = Random.Range(0, 100);
				Random.seed = s;
				// For example, level 56 with roll 5 is within 2 of 55, so it gets no shelter and
				// falls through to RandomDungeon. Level 58 with the same roll is more than 2
				// above, so it gets Shelter.
				string expected = roll < 10 && (level > 57 || level < 55) ? "Shelter" : roll < 70 ? "RandomDungeon" : roll < 90 ? "RandomElimination" : "BossRoom";
				Assert.Equal(level == 51 ? "RandomDungeon" : level == 55 ? "Shelter" : expected, room.Invoke(p, null));
			}
	}

	[Fact]
	public void J44_ASavedBestAsksWithTheLevelTextsAndNoStartsAtTheFirstLevel()
	{
		shooterRoot p = Play.Title();
		p.SavedAbyssLevel = 55;
		Play.Do("press ButtonSet_abyss");
		Transform ask = p.AskAbyssStart.transform;
		Assert.True(p.AskAbyssStart.activeSelf);
		// The dialog shows the saved level 55 as "Level 5" and the first level, 51, as "Level 1".
		Assert.Equal(new[] { "Start the Abyss at your saved level? (Level 5)", "Level 1", "Level 5" }, new[] { "TextLabels/MainText/MainLabel", "Buttons/No/Label", "Buttons/Yes/Label" }
			.Select(path => ask.Find("Window/" + path).GetComponent<UILabel>().text));
		Play.Do("press No");
		Host.RunSeconds(8f);
		// No ignores the saved level, starts at 51, and records Abyss_Start_Zero.
		Assert.True(!p.AskAbyssStart.activeSelf && Application.loadedLevelName == "RandomDungeon" && (int)p.AbyssLevel == 51 && Events("Abyss_Start_Zero") == 1);
	}

	[Fact]
	public void J44_YesResumesAtTheSavedLevelAndTheExitDoorOpensOnlyWithAllTheKeys()
	{
		shooterRoot p = Play.Title();
		p.SavedAbyssLevel = 55;
		Play.Do("press ButtonSet_abyss");
		Play.Do("press Yes");
		Host.RunSeconds(8f);
		// Yes resumes at 55, and because that is the saved level its room is a shelter.
		Assert.True(Application.loadedLevelName == "Shelter" && (int)p.AbyssLevel == 55 && Events("Abyss_Start_Best") == 1);
		// The room's exit door has a wing, a collider and a light; the level asks for two keys.
		Transform door = RandomStage.exitDoor.transform;
		Animation wing = door.GetComponentInChildren<Animation>();
		Light light = door.Find("light").GetComponent<Light>();
		p.mustHaveKeysCount = 2;
		WalkIntoTheExit(p);
		Host.RunSeconds(0.3f);
		// Reaching the exit without all the keys turns the door light red. Space then gets the
		// locked message, and the level stays the same.
		Assert.True(light.color == Color.red && light.intensity > 0f);
		Host.RunSeconds(1f);
		Tap("Space");
		Host.RunSeconds(1f);
		Assert.Equal("It is locked. Find the keys.", Talk(p).text);
		Host.RunSeconds(2f);
		Assert.True((int)p.AbyssLevel == 55 && !wing.isPlaying);
		// The locked door stands across the way.
		Play.Do("stick L 0 1");
		Host.RunSeconds(2f);
		// The closed door's collider keeps the player from getting past z = 4.4.
		Assert.True(p.transform.position.z < 4.4f, "at " + p.transform.position);
		Play.Do("stick L 0 -1");
		Host.RunSeconds(2f);
		// Two mobs the level placed with keys are shot down, and the player picks the keys up on the way to the door.
		foreach (float x in new[] { -0.5f, 0.5f })
		{
			Mob mob = Program.PlaceMob(p.transform.position + new Vector3(x, 0f, 1f), 1f, theOne.GOCode.randomKeyA);
			Play.Do("click " + StageJobsTests.At(mob.transform.position + Vector3.up));
			Host.RunSeconds(1f);
		}
		WalkIntoTheExit(p);
		Host.RunSeconds(1f);
		Assert.Equal("All keys found. Going down.", Talk(p).text);
		Tap("Space");
		Host.RunSeconds(2.5f);
		int score = (int)p.AbyssScore;
		// With both keys the door opens and the Abyss level and best level rise to 56. Gaining
		// score also gives experience, so the player's level rises above 1.
		Assert.True((int)p.AbyssLevel == 56 && (int)p.BestAbyssLevel == 56 && RandomStage.stageLevel == 56 && (int)p.theLevel > 1 && score >= 175);
		Assert.True(wing.isPlaying && light.color == Color.green && !door.Find("collider").gameObject.activeSelf);
		// The best score is expected to be the current score plus 60000.
		Assert.Equal(score + 60000, (int)p.AbyssBestScore);
		Host.RunFrames(2);
		// The leaderboard gets the same best score two frames later.
		Assert.Equal(score + 60000, SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard("AbyssLeaderboard").best.score);
		Host.RunSeconds(8f);
		// After the next room loads, the old door has been destroyed and therefore compares equal
		// to null. RandomStage.exitDoor points at the new room's door.
		Assert.True(Events("Start_Abyss") == 2 && p.isOnStage && door == null && RandomStage.exitDoor != null && RandomStage.exitDoor == GameObject.Find("Exit/door"));
	}
}
