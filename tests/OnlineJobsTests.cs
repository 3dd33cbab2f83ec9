/*
 * Covers the game's online and message features through the running host: pop-up and stage
 * messages, quests and item notes, Google Play sign-in, achievements and cloud saves, screenshot
 * sharing, tutorials, scripted autoplay and chat, and the watcher coroutines that run a step once
 * their condition holds. Many tests rely on the Scripted helper: its Walk coroutine adds 1 when it
 * starts and 10 after one second, so runs reads 0 before the step, 1 while it runs and 11 once it
 * has finished. CloudSave and PutInCloud put a snapshot in place as another device would have
 * written it. Play.Log captures what the game logs during the action it wraps.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Play;

// Jobs J45–J48: Google Play, screenshots and sharing, tutorials, autoplay and chat, messages; through the start.
public class OnlineJobsTests
{
	/// <summary>
	/// A shorthand for getting the UILabel on a widget's own object.
	/// </summary>
	static UILabel Label(GameObject go) { return go.GetComponent<UILabel>(); }

	[Fact]
	public void J48_PopUpMessages_UseTheirLabel_FadeInHoldFadeOut_AndANewOneOutlivesTheOld()
	{
		shooterRoot p = Play.Title();
		GameObject[] w = p.panel__Public.wigets;
		// Code 2 uses public widget 10 with size 80 at y 0.04, and code 1 uses the same widget
		// with size 30 at y −0.1. Code 3 moves to widget 11 and hides widget 10.
		p.StartPopUpMessage("Level up", 2f, 2);
		Assert.True(w[10].activeSelf && Label(w[10]).text == "Level up" && Label(w[10]).fontSize == 80);
		Assert.Equal(0.04f, w[10].transform.localPosition.y, 3);
		p.StartPopUpMessage("Killed", 2f, 1);
		Assert.Equal(30, Label(w[10]).fontSize);
		Assert.Equal(-0.1f, w[10].transform.localPosition.y, 3);
		p.StartPopUpMessage("Key", 2f, 3);
		Assert.True(w[11].activeSelf && !w[10].activeSelf && Label(w[11]).text == "Key");
		// Code 0: from alpha 0 up at 3 a second, held for the wait, down at 3 a second, then off.
		Label(w[1]).alpha = 0f;
		// The default code uses widget 1. It takes 1/3 s to rise to alpha 1, holds for 1 s, and
		// falls over another 1/3 s. At 0.17 s the alpha is near 0.5. At 0.67 s it is 1. At 1.47 s
		// it is part-way down, and by 1.77 s the widget is off.
		p.StartPopUpMessage("Hello", 1f);
		Assert.True(w[1].activeSelf && !w[11].activeSelf && Label(w[1]).text == "Hello");
		Host.RunSeconds(0.17f);
		Assert.InRange(Label(w[1]).alpha, 0.4f, 0.6f);
		Host.RunSeconds(0.5f);
		Assert.Equal(1f, Label(w[1]).alpha);
		Host.RunSeconds(0.8f);
		Assert.InRange(Label(w[1]).alpha, 0.3f, 0.9f);
		Host.RunSeconds(0.3f);
		Assert.False(w[1].activeSelf);
		// A new message replaces a running one, whose end then leaves the new one shown.
		p.StartPopUpMessage("Old", 1f);
		Host.RunSeconds(0.5f);
		// The old message would have ended at about 1.67 s. At 2 s the new one is still fully
		// shown, so the old one's end does not hide it.
		p.StartPopUpMessage("New", 2f);
		Host.RunSeconds(1.5f);
		Assert.True(w[1].activeSelf && Label(w[1]).text == "New" && Label(w[1]).alpha == 1f);
	}

	[Fact]
	public void J48_StageTitles_Resets_Quest_AndTheItemMessage()
	{
		shooterRoot p = Play.Title();
		GameObject[] w = p.panel__Public.wigets;
		// The checks fit a 0.5 s rise for widget 7, a hold, and a 0.5 s fall for widget 8 that
		// ends at 2 s. Widget 5 stays off throughout.
		p.StartCoroutine(p.StageStartComment("Boss", "Leviathan", true, 0.5f, 1f, 0.5f));
		Assert.True(w[7].activeSelf && w[8].activeSelf && !w[5].activeSelf && Label(w[8]).text == "Leviathan");
		Host.RunSeconds(0.25f);
		Assert.InRange(Label(w[7]).alpha, 0.3f, 0.7f);
		Host.RunSeconds(1.5f);
		Assert.InRange(Label(w[8]).alpha, 0.3f, 0.7f);
		Host.RunSeconds(0.3f);
		Assert.False(w[7].activeSelf || w[8].activeSelf);
		// Lists the indices of active public widgets. Some slots can be null, and those are
		// skipped.
		Func<int[]> shown = () => Enumerable.Range(0, w.Length).Where(i => w[i] != null && w[i].activeSelf).ToArray();
		foreach (GameObject g in w) if (g != null) g.SetActive(true);
		// With every widget forced on, ResetAllPopUp turns off all but 0, 2, 3 and 9.
		// ResetAllStageMessege leaves only widget 0.
		p.ResetAllPopUp();
		Assert.Equal(new[] { 0, 2, 3, 9 }, shown());
		foreach (GameObject g in w) if (g != null) g.SetActive(true);
		p.ResetAllStageMessege();
		Assert.Equal(new[] { 0 }, shown());

		// Quest 21 prefixes its text to the given suffix and starts the scale tween.
		p.SetQuest(21, " (1/2)");
		Assert.True(p.Quest.gameObject.activeSelf && p.Quest.text == "Switches on (1/2)" && p.Quest.GetComponent<TweenScale>().enabled);
		int exp = p.experiencePoint;
		// Clearing the quest with true grants the experience, plays effect clip 9, and hides and
		// empties the quest label.
		p.ClearQuest(40, true);
		Assert.Equal(exp + 40, (int)p.experiencePoint);
		Assert.Same(p.audioClips[9], p.myAudio_effect.played.Last());
		Assert.False(p.Quest.gameObject.activeSelf);
		Assert.Equal("", p.Quest.text);

		// A grenade pickup shows its icon, a quantity of +1 or +2 and its name, and plays effect
		// clip 21.
		p.GetItem(3);
		GameObject item = GameObject.Find("Panel_ItemMessage");
		Host.RunSeconds(0.8f);
		Assert.Equal("icon_Grenade", item.transform.Find("Center/Sprite_icon").GetComponent<UISprite>().spriteName);
		Assert.Matches("^\\+[12]$", Label(item.transform.Find("Center/Label_quantity").gameObject).text);
		Assert.Equal("Grenades", Label(item.transform.Find("Center/Label_comment").gameObject).text);
		Assert.Same(p.audioClips[21], p.myAudio_effect.played.Last());
		// About 1.8 s after the pickup, the item panel is hidden and its comment has been emptied.
		Host.RunSeconds(1f);
		Assert.False(item.activeSelf);
		Assert.Equal("", Label(item.transform.Find("Center/Label_comment").gameObject).text);
	}

	// A save in the cloud, as another device would have written it.
	static GP_Snapshot CloudSave(int index, int level, long modified = 0)
	{
		// The JSON carries progress outside the game's limits, such as negative grenades and high
		// damage, so the load's floors and caps can be seen. Index orders saves against the
		// device's own SaveIndex.
		GP_Snapshot s = new GP_Snapshot { stringData = "{\"Level\":" + level + ",\"MaxBullet\":100,\"NowGrenade\":-3,\"AbyssLevel\":5,\"Damage\":70,\"Speed\":20,\"Index\":" + index + "}" };
		s.meta.Title = "SilverBullet_SaveData";
		s.meta.LastModifiedTimestamp = modified;
		return s;
	}

	/// <summary>
	/// Stores the snapshot under its title with the cloud service, where a later load will find it.
	/// </summary>
	static void PutInCloud(GP_Snapshot s) { GooglePlaySavedGamesManager.instance.CreateNewSnapshot(s.meta.Title, "", null, s.stringData, 0); }

	[Fact]
	public void J45_GooglePlay_SignInAtBoot_Achievements_SaveAndTheCloudSaveLoadedOnce()
	{
		shooterRoot p = Play.Title();
		GooglePlayManager games = GooglePlayManager.instance;
		Assert.True(p.GoogleLoggedIn);
		p.UnlockAchievementById("Clear1");
		// An empty id adds no achievement, so only Clear1 and Kicks exist afterwards.
		p.UnlockAchievementById("");
		p.IncrementAchievementById("Kicks", 10f);
		Host.RunFrames(1);
		Assert.Equal(GPAchievementState.UNLOCKED, games.GetAchievement("Clear1").state);
		Assert.Equal(1, games.GetAchievement("Kicks").currentSteps);
		Assert.Equal(2, games.achievements.Count);

		UILabel debug = new GameObject("DebugMessege").AddComponent<UILabel>();
		string json = null;
		GooglePlaySavedGamesManager.ActionGameSaveResult += r => json = r.Snapshot.stringData;
		p.theLevel = 7;
		p.Damage = 12;
		// The save writes level, damage and the current SaveIndex into the JSON, and reports the
		// title on a label named DebugMessege if one exists.
		p.SaveGoogle();
		Host.RunFrames(2);
		Assert.Contains("\"Level\":7,", json);
		Assert.Contains("\"Damage\":12,", json);
		Assert.Contains("\"Index\":" + (int)p.SaveIndex + ",", json);
		Assert.Equal("Games Saved: SilverBullet_SaveData", debug.text);

		// Signed out from the options, a newer save arrives from another device; signing in loads it with its floors and caps.
		PutInCloud(CloudSave(p.SaveIndex + 10, 9));
		Play.Do("press ButtonSet_option");
		Play.Do("press Button_UseGoogle");
		Host.RunFrames(2);
		Assert.False(p.GoogleLoggedIn);
		// While signed out, unlocking an achievement leaves no record of it.
		p.UnlockAchievementById("Late");
		Host.RunFrames(1);
		Assert.Null(games.GetAchievement("Late"));
		Play.Do("press Button_UseGoogle");
		Host.RunFrames(4);
		Assert.True(p.GoogleLoggedIn);
		// The cloud save's higher Index makes it load. MaxBullet 100 is raised to 300, grenades −3
		// to 0, and Damage 70 is lowered to 50, while Speed 20 is kept.
		Assert.Equal(new[] { 9, 300, 0, 30, 50, 20 }, new int[] { p.theLevel, p.maxBullet, p.grenadesCount, p.BestAbyssLevel, p.Damage, p.Speed });
		// Only once: a later sign-in leaves the progress as it is.
		PutInCloud(CloudSave(p.SaveIndex + 20, 11));
		// After that first load, signing out and in again ignores a newer cloud save, and the
		// level stays 9.
		Play.Do("press Button_UseGoogle");
		Host.RunFrames(2);
		Play.Do("press Button_UseGoogle");
		Host.RunFrames(4);
		Assert.True(p.GoogleLoggedIn);
		Assert.Equal(9, (int)p.theLevel);
	}

	[Fact]
	public void J45_SaveGates_AnOlderSaveIgnored_ConflictKeepsTheLaterSnapshot_ShowConnectsFirst()
	{
		shooterRoot p = Play.Title();
		int saves = 0;
		GooglePlaySavedGamesManager.ActionGameSaveResult += r => saves++;
		// Each call below has a gate shut: no online service, then online save switched off. None
		// of them writes a save.
		p.OnlineService = 0;
		p.SaveGoogle();
		p.OnlineService = 1;
		Play.Do("press ButtonSet_option");
		Play.Do("press Button_OnlineSave");
		p.SaveGoogle();
		p.LoadGoogle();
		Play.Do("press Button_OnlineSave");
		Host.RunFrames(2);
		Assert.Equal(0, saves);
		// An account with no save yet: the load finds nothing and fails nowhere.
		string loaded = Play.Log(() => { p.LoadGoogle(); Host.RunFrames(2); });
		Assert.DoesNotContain("Exception", loaded);

		// A cloud save with an Index below SaveIndex counts as older, and the level stays 1.
		PutInCloud(CloudSave(p.SaveIndex - 1, 9));
		p.LoadGoogle();
		Host.RunFrames(3);
		Assert.Equal(1, (int)p.theLevel);
		GooglePlaySavedGamesManager cloud = GooglePlaySavedGamesManager.instance;
		// In a conflict the snapshot with the later LastModifiedTimestamp wins: 21 (at time 2)
		// over 20 (at time 1), then 22 (at 5) over 23 (at 4).
		cloud.RaiseConflict(CloudSave(p.SaveIndex, 20, 1), CloudSave(p.SaveIndex, 21, 2));
		Host.RunFrames(1);
		Assert.Equal(21, (int)p.theLevel);
		cloud.RaiseConflict(CloudSave(p.SaveIndex, 22, 5), CloudSave(p.SaveIndex, 23, 4));
		Host.RunFrames(1);
		Assert.Equal(22, (int)p.theLevel);

		GooglePlayConnection.instance.disconnect();
		Host.RunFrames(1);
		Assert.False(p.GoogleLoggedIn);
		saves = 0;
		// A disconnect signs the player out, and saving while signed out writes nothing.
		p.SaveGoogle();
		Host.RunFrames(2);
		Assert.Equal(0, saves);
		// Showing the leaderboard while signed out connects first. The UI appears only after about
		// a second, not within 0.9 s but by 1.1 s. Achievements do the same.
		string shown = Play.Log(() => { p.ShowLeaderboard(); Host.RunSeconds(0.9f); });
		Assert.True(p.GoogleLoggedIn);
		Assert.DoesNotContain("leaderboard UI", shown);
		Assert.Contains("leaderboard UI AbyssLeaderboard", Play.Log(() => Host.RunSeconds(0.2f)));
		GooglePlayConnection.instance.disconnect();
		Host.RunFrames(1);
		shown = Play.Log(() => { p.ShowAchievements(); Host.RunSeconds(0.9f); });
		Assert.DoesNotContain("achievements UI", shown);
		Assert.Contains("achievements UI", Play.Log(() => Host.RunSeconds(0.2f)));
	}

	/// <summary>
	/// Presses a key for one frame, the same way MenuJobsTests.Tap does.
	/// </summary>
	static void Key(string key) { Play.Do("key " + key + " down"); Host.RunFrames(1); Play.Do("key " + key + " up"); }

	[Fact]
	public void J46_ScreenShotToPNG_SharesAndCancelReturnsToWhatOpenedIt()
	{
		shooterRoot p = Play.Stage(0);
		GameObject shot = p.ScreenShotObject;
		// With no UI to hide, time almost stops for the capture; Cancel with no menu behind starts it again.
		string log = Play.Log(() => { p.StartCoroutine(p.ScreenShotToPNG(null)); Host.RunSeconds(0.4f); });
		Assert.Equal(0.00001f, Time.timeScale);
		Assert.Contains("Saved to gallery: ", log);
		Assert.True(shot.activeSelf);
		Play.Do("press Cancel");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(shot.activeSelf);

		Key("Escape");
		Host.RunSeconds(1f);
		GameObject pause = GameObject.Find("Panel_PauseMenu");
		// From the pause menu, the screenshot button hides the menu within one frame. The capture
		// and its view come a little later.
		log = Play.Log(() => { Play.Do("press ButtonSet_ScreenShot"); Host.RunFrames(1); });
		Assert.False(pause.activeSelf || shot.activeSelf);
		log += Play.Log(() => Host.RunSeconds(0.4f));
		Assert.Contains("Saved to gallery: ", log);
		Assert.True(shot.activeSelf);
		// Sharing closes the screenshot view and sends a share intent that names the stage and the
		// target app. The view returns after about 5 s.
		log = Play.Log(() => { Play.Do("press Twitter"); Host.RunSeconds(0.4f); });
		Assert.False(shot.activeSelf);
		Assert.Contains("Share intent: Share | #SilverBullet Playing Stage 1 | twi", log);
		Host.RunSeconds(5f);
		Assert.True(shot.activeSelf);
		Play.Do("press Cancel");
		Assert.True(pause.activeSelf && !shot.activeSelf);

		Play.Do("press ButtonSet_resume");
		Host.RunSeconds(1f);
		// A zero-damage hit from the player's own position is expected to end the run here, and
		// the game-over screen follows within 4 s.
		p.StartHit(p.transform.position, 0, 0f, 0f);
		Host.RunSeconds(4f);
		// Game-over widget 3 is hidden during the capture. Cancel returns to it rather than to the
		// pause menu.
		GameObject window = p.panel_GameOverMenu.wigets[3];
		Play.Do("press ButtonSet_ScreenShot");
		Host.RunSeconds(0.4f);
		Assert.True(shot.activeSelf && !window.activeSelf);
		log = Play.Log(() => { Play.Do("press FaceBook"); Host.RunSeconds(0.4f); });
		Assert.Contains("Share intent: Share | #SilverBullet Failed Stage 1 | facebook.katana", log);
		Host.RunSeconds(5f);
		Play.Do("press Cancel");
		Assert.True(window.activeSelf && !shot.activeSelf);
	}

	[Fact]
	public void J46_ClearMenuShare_HidesTheMenuForTheCaptureAndRestoresIt()
	{
		shooterRoot p = Play.Stage(0);
		GameObject banner = p.panel__Public.wigets[3], menu = p.jtjPanel.wigets[4], preview = p.jtjPanel.wigets[5];
		menu.SetActive(true);
		preview.SetActive(true);
		// Sharing from the clear menu shows the stage banner at alpha 1 and hides the preview and
		// every button under the menu for the capture.
		string log = Play.Log(() => { Play.Do("press ButtonSet_twitter"); Host.RunFrames(1); });
		Assert.True(banner.activeSelf && banner.GetComponent<UISprite>().alpha == 1f && !preview.activeSelf);
		Assert.Equal("Stage-1", Label(banner.transform.Find("Label_stage").gameObject).text.Substring(0, 7));
		Assert.All(menu.transform.Cast<Transform>(), b => Assert.False(b.gameObject.activeSelf));
		log += Play.Log(() => Host.RunSeconds(0.4f));
		Assert.Contains("Share intent: Share | SilverBullet: Stage1 Clear!! | twi", log);
		// After the share, the banner fades to alpha 0 and is hidden, and the preview and all the
		// buttons are back.
		Host.RunSeconds(5f);
		Assert.True(!banner.activeSelf && banner.GetComponent<UISprite>().alpha == 0f && preview.activeSelf);
		Assert.All(menu.transform.Cast<Transform>(), b => Assert.True(b.gameObject.activeSelf));
	}

	// A stage's own scripted step, which ExternalAutoPlay hands to the player's autoplay.
	class Scripted : MonoBehaviour
	{
		/// <summary>
		/// Counts Walk's progress: 1 when it starts, 11 once it has finished.
		/// </summary>
		internal int runs;
		IEnumerator Walk() { runs++; yield return new WaitForSeconds(1f); runs += 10; }
	}

	static ExternalAutoPlay Step(out Scripted script)
	{
		// Builds an ExternalAutoPlay step that runs Walk on a new Scripted object, and hands that
		// object back through the out parameter.
		ExternalAutoPlay eap = new GameObject("Event").AddComponent<ExternalAutoPlay>();
		eap.target = script = new GameObject("Script").AddComponent<Scripted>();
		eap.coroutineName = "Walk";
		return eap;
	}

	[Fact]
	public void J47_TutorialsRunOncePerCodeInPeaceOnAStage_PauseWhile_TutorialMessage_ClearLog()
	{
		shooterRoot p = Play.Title();
		// On the title no tutorial starts, because StartTutorial only starts one on a stage.
		Assert.False(p.StartTutorial("tt_hideInObject", 0.5f));
		Play.Do("press ButtonSet_mission");
		Host.RunSeconds(3);
		Play.Do("stage 0");
		Play.Do("press ButtonSet_start");
		Host.RunSeconds(6);
		new GameObject("MobsManager").AddComponent<MobsManager>();
		// While timeToPeace lies in the future the stage is not at peace, and the tutorial is
		// refused.
		MobsManager.timeToPeace = Time.time + 1f;
		Assert.False(p.StartTutorial("tt_hideInObject", 0.5f));
		MobsManager.timeToPeace = 0f;
		// The first start records its code in ObscuredPrefs, so the same code is refused from then
		// on.
		Assert.True(p.StartTutorial("tt_hideInObject", 0.5f));
		Assert.True(ObscuredPrefs.HasKey("tt_hideInObject"));
		// A second code is refused straight after, while the first one's 0.5 s delay is still
		// running. At 0.6 s it is accepted.
		Assert.False(p.StartTutorial("tt_spawnGate", 0f));
		p.StartAutoPlay("defaultStart");
		Assert.False(p.isAutoPlaying);
		Host.RunSeconds(0.6f);
		Assert.False(p.StartTutorial("tt_hideInObject", 0f));
		Assert.True(p.StartTutorial("tt_spawnGate", 0f));

		// PauseWhile sets onTutorial until the player moves the stick.
		p.StartCoroutine(p.PauseWhile(1));
		Host.RunSeconds(0.5f);
		Assert.True((bool)Get(p, "onTutorial"));
		Play.Do("stick L 0 1");
		Host.RunFrames(2);
		Play.Do("stick L 0 0");
		Assert.False((bool)Get(p, "onTutorial"));

		GameObject label = p.panel__Public.wigets[0].transform.Find("Label").gameObject;
		label.SetActive(false);
		// The text is set at once, but the label appears later, by 2 s. Space then hides it.
		p.StartCoroutine(p.TutorialMessageOn("Roll with Space", 0.5f, 10f, true, true));
		Assert.Equal("Roll with Space", Label(label).text);
		Assert.False(label.activeSelf);
		Host.RunSeconds(2f);
		Assert.True(label.activeSelf);
		Key("Space");
		Host.RunFrames(1);
		Assert.False(label.activeSelf);

		// Escape releases a tutorial wait instead of pausing, and skips every later one.
		p.StartCoroutine(p.PauseWhile(2));
		Host.RunSeconds(0.5f);
		Key("Escape");
		Host.RunFrames(1);
		Assert.False((bool)Get(p, "onTutorial"));
		Assert.Null(GameObject.Find("Panel_PauseMenu"));
		Assert.False(p.panel__Public.wigets[0].transform.Find("ButtonSet_skipTutorial").gameObject.activeSelf);
		// Once Escape has skipped tutorials, a later PauseWhile does not set onTutorial.
		p.StartCoroutine(p.PauseWhile(3));
		Assert.False((bool)Get(p, "onTutorial"));

		Set(p, "karmaPoint", 300);
		// ClearTutorialLog resets karma to 0 and deletes the tutorial codes, so they can run
		// again.
		p.gameObject.SendMessage("ClearTutorialLog");
		Assert.Equal(0, Get(p, "karmaPoint"));
		Assert.False(ObscuredPrefs.HasKey("tt_hideInObject") || ObscuredPrefs.HasKey("tt_spawnGate"));
	}

	[Fact]
	public void J47_AutoPlay_ChatOnlyTalks_ExternalRunsTheStep_BossAzazelSetsTheStage()
	{
		shooterRoot p = Play.Stage(0);
		// isInputable is private. A chat in progress clears it, and it is set again when the chat
		// ends.
		Assert.True(p.isOnStage && !p.isAutoPlaying && (bool)Get(p, "isInputable"));
		GameObject box = p.panel__Public.wigets[2];
		UILabel talk = Label(box.transform.Find("Label_talk").gameObject), name = Label(box.transform.Find("Label_talkerName").gameObject);
		UISprite auto = GameObject.Find("BackgroundAuto").GetComponent<UISprite>();
		GameObject ev = new GameObject("ChatEvent");
		ChatOnlyEvent chat = ev.AddComponent<ChatOnlyEvent>();
		chat.myStringStore = ev.AddComponent<StringStore>();
		// The tags in the first line are replaced: [agName] by the agent's name and [op] by the
		// talker name "Operator".
		chat.myStringStore.strings = new[] { "Go, [agName]![op]", "Hold on." };
		chat.array = new[] { new Vector2(0.5f, 1f), new Vector2(0f, 0f) };
		// The chat event starts on its own. Within 0.8 s the player is in autoplay with the box
		// open.
		Host.RunSeconds(0.8f);
		Assert.True(p.isAutoPlaying && box.activeSelf && !(bool)Get(p, "isInputable"));
		Assert.Equal("Go, KALI!", talk.text);
		Assert.Equal(30, talk.fontSize);
		Assert.True(name.gameObject.activeSelf && name.text == "Operator");
		Assert.Equal("Item_Button_02_Slice", auto.spriteName);
		// With language 0, the second line is drawn at size 36 instead of 30.
		p.LanguageCode = 0;
		Host.RunSeconds(1.5f);
		Assert.Equal("Hold on.", talk.text);
		Assert.Equal(36, talk.fontSize);
		Host.RunSeconds(2f);
		Assert.Equal("Hold on.", talk.text);
		// The V key changes the auto button's sprite back. Afterwards the chat ends, its event
		// object is destroyed, and control returns.
		Key("V");
		Host.RunFrames(1);
		Assert.Equal("Item_Button_01_Slice", auto.spriteName);
		Host.RunSeconds(2.5f);
		Assert.True(ev == null && !box.activeSelf && !p.isAutoPlaying && (bool)Get(p, "isInputable"));
		// A chat stopped as it starts never opens the box.
		p.StartChat("Hold on.", 1f);
		p.StopChat();
		Host.RunSeconds(0.5f);
		Assert.False(box.activeSelf);

		Scripted script;
		// Do starts the Scripted step, and autoplay lasts exactly as long as the step.
		Step(out script).Do();
		Assert.True(p.isAutoPlaying && script.runs == 1);
		Host.RunSeconds(1.1f);
		Assert.True(!p.isAutoPlaying && script.runs == 11);

		p.LanguageCode = 1;
		new GameObject("BetweenPosition").AddComponent<BetweenPosition>();
		new GameObject("BossAzazelCameraPivot");
		// This start needs a BetweenPosition object and a camera pivot object to exist. It moves
		// the player near (0, 1, −4), paints the camera background black, and shows the boss name.
		p.StartAutoPlay("BossAzazelStart");
		Host.RunFrames(1);
		Assert.True((p.transform.position - new Vector3(0f, 1f, -4f)).magnitude < 0.1f);
		Assert.Equal(Color.black, Camera.main.backgroundColor);
		Assert.Equal("Azazel", Label(GameObject.Find("UISet_Boss(Clone)").transform.Find("Top/Label_name").gameObject).text);
	}

	[Fact]
	public void J47_Watchers_DoTheirStepOnceWhenTheirConditionHolds()
	{
		shooterRoot p = Play.Stage(0);
		MobsManager manager = new GameObject("MobsManager").AddComponent<MobsManager>();
		Transform mobs = new GameObject("Mobs").transform;
		GameObject gate = new GameObject("Gate");
		gate.transform.parent = mobs;
		gate.AddComponent<MobSpawnGate>();
		SwitchManager switches = new GameObject("Switchs").AddComponent<SwitchManager>();
		// The switch watcher reads EventSwitch. Its three slots start false.
		switches.EventSwitch = new bool[3];
		Scripted kills, keys, gates, lever, replaced, delay;
		p.checkKills = p.StartCoroutine(p.RepeatCheckKills(3, Step(out kills)));
		p.checkKeys = p.StartCoroutine(p.RepeatCheckKeys(1, Step(out keys)));
		p.StartCoroutine(p.RepeatCheckGates(0.5f, Step(out gates)));
		p.StartCoroutine(p.RepeatCheckSwitch(2, Step(out lever)));
		// A second delayed step replaces the one waiting.
		p.WaitAndAutoPlay(Step(out replaced), 1.5f);
		p.WaitAndAutoPlay(Step(out delay), 1.5f);
		// Watchers and the delayed step wait at 1.2 s. The delayed step ends by 3.5 s, which is
		// its 1.5 s wait plus 1 s of Walk, and only the second of the two delayed steps runs.
		Host.RunSeconds(1.2f);
		Assert.Equal(0, kills.runs + keys.runs + gates.runs + lever.runs + delay.runs);
		Host.RunSeconds(2.3f);
		Assert.True(delay.runs == 11 && replaced.runs == 0);
		// Three weak mobs of the stage, each locked in turn (Return) and shot dead.
		for (int i = 0; i < 3; i++)
		{
			// Each mob is left with 50 hit points so that it dies while locked on with Return.
			Mob mob = StageJobsTests.MakeMob(p.transform.position + new Vector3(1.5f * i - 1.5f, 0f, 2f));
			mob.hitPointMax = mob.hitPoint = 50f;
		}
		for (int i = 0; i < 3; i++)
		{
			Do("key Return down");
			Host.RunFrames(1);
			Do("key Return up");
			Host.RunSeconds(1f);
		}
		Assert.True(p.kills == 3 && UnityEngine.Object.FindObjectOfType<Mob>() == null);
		Host.RunSeconds(2.5f);
		// Once the third kill has happened, the kill watcher runs its step once and it finishes.
		Assert.Equal(11, kills.runs);
		p.GetItem(7);
		Host.RunSeconds(2.5f);
		Assert.Equal(11, keys.runs);
		UnityEngine.Object.Destroy(gate);
		Host.RunSeconds(2.5f);
		Assert.Equal(11, gates.runs);
		// Each switch turned on updates the quest count. After the second, the switch watcher runs
		// its step.
		switches.EventSwitch[1] = true;
		Host.RunSeconds(1.1f);
		Assert.Equal("Switches on (1/2)", p.Quest.text);
		switches.EventSwitch[2] = true;
		Host.RunSeconds(2.5f);
		Assert.Equal("Switches on (2/2)", p.Quest.text);
		Assert.Equal(new[] { 11, 11, 11, 11, 11 }, new[] { kills.runs, keys.runs, gates.runs, lever.runs, delay.runs });
		// Kills short of the count: it ends too once spawning has finished two seconds ago and all is at peace.
		p.StartCoroutine(p.RepeatCheckKills(100, Step(out kills)));
		manager.isFinishedSpawn = true;
		manager.FinishedTime = Time.time;
		// Spawning finished just now, so the step waits until two seconds have passed at peace:
		// none at 1.5 s, started by 3.5 s.
		Host.RunSeconds(1.5f);
		Assert.Equal(0, kills.runs);
		Host.RunSeconds(2f);
		Assert.Equal(1, kills.runs);
	}
}
