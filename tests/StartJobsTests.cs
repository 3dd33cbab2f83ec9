/*
 * Tests that boot the game on a simulated host, advance simulated time with Host.RunSeconds and
 * Host.RunFrames, drive the UI through Play.Do, and check the loader, first-run defaults, the
 * sheet-backed text and stage stores, labels, the option panel, the title menus, and starting and
 * leaving a stage. Sheet tests serve JSON from a temporary folder through SheetService (Serve),
 * attach stores under the root (Store), and use Failing to build four stores whose downloads fail
 * in different ways. AssertFailuresLogged then checks that each of those four failures left its
 * message in the captured log. Each test begins with its own boot, through Boot, Program.Boot,
 * Play.Title or Play.Stage, and reads state back from Program.player.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;
using static Play;

// Jobs J15–J18, J25, J26, J28–J30: the first scene's loader, boot, the sheet texts and stages, the labels and option readouts, the title menus, a stage's start and the way back.
public class StartJobsTests
{

	// Boots and lets the string stores download their sheets.
	static shooterRoot Boot()
	{
		Program.Boot();
		// Half a second of simulated time is also the wait the stage-sheet test gives a new store
		// before reading its arrays.
		Host.RunSeconds(0.5f);
		return Program.player;
	}

	// A sheet served from a temporary folder with password "pw"; returns the service's URL.
	static string Serve(string sheet, string json)
	{
		// A fresh subdirectory on each call keeps one test's sheet files apart from another's.
		string folder = Directory.CreateTempSubdirectory().FullName;
		// The file is named after the worksheet, so Store's worksheetName "Sheet" asks for exactly
		// this file.
		File.WriteAllText(Path.Combine(folder, sheet + ".json"), json);
		return SheetService.Sheets.Start(folder, "pw");
	}

	// Stores of type T (made by make) that ask for a sheet four ways that fail: a wrong password, bad JSON,
	// no service, and a service that never answers within the wait limit. Returns the stores and the log.
	static Tuple<T[], string> Failing<T>(Func<string, string, T> make) where T : MonoBehaviour
	{
		// The JSON is cut off after its first key, so a store with the right password gets the
		// data but cannot parse it.
		string url = Serve("Sheet", "[{\"English\": ");
		// Port 0 makes each listener take a free loopback port.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0), silent = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		string refused = "http://" + closed.LocalEndpoint + "/";
		// Stopping right after reading the endpoint leaves an address where connections are
		// refused.
		closed.Stop();
		// The silent listener is started but never accepts or replies, so a request to it can only
		// end through the store's wait limit.
		silent.Start();
		// The order matters to AssertFailuresLogged: wrong password, bad JSON, refused connection,
		// then the silent service, and only index 3 gets the 0.2 s wait limit on the next line.
		T[] stores = { make(url, "wrong"), make(url, "pw"), make(refused, "pw"), make("http://" + silent.LocalEndpoint + "/", "pw") };
		((dynamic)stores[3]).maxWaitTime = 0.2f;
		// One simulated second is well past the 0.2 s limit, so all four requests have finished or
		// aborted inside the captured log.
		string log = Play.Log(() => Host.RunSeconds(1f));
		// The listener is stopped only after the run, so the silent store saw no answer for the
		// whole second.
		silent.Stop();
		return Tuple.Create(stores, log);
	}

	static T Store<T>(string url, string password) where T : MonoBehaviour
	{
		// Under the root, as the game's stores are, so that they outlive the title scene's load.
		GameObject go = new GameObject("Sheet");
		go.transform.parent = theOne.oneThis.transform;
		// dynamic lets one helper set the same-named fields on both store types, but a misspelt
		// field name fails only at run time.
		dynamic s = go.AddComponent<T>();
		s.webServiceUrl = url;
		s.worksheetName = "Sheet";
		s.password = password;
		// The tests that use Store then only run time and read the arrays, so they depend on the
		// store fetching the sheet by itself.
		s.autoUpdate = true;
		return s;
	}

	static void AssertFailuresLogged(string log)
	{
		Assert.Contains("Connection error: Incorrect Password.", log);
		Assert.Contains("Data error: could not parse retrieved data as json.", log);
		// The refused connection is matched by pattern: elapsed time in seconds followed by a
		// non-empty error text.
		Assert.Matches("Connection error after[^\\n]*seconds: \\S", log);
		// This message comes from the silent service, after maxWaitTime elapses.
		Assert.Contains("Max wait time reached, connection aborted.", log);
	}

	[Fact]
	public void J25_LoaderShowsTheOffAndroidNoticeWaitsThenPatchesAndGoesAtAKey()
	{
		// The notice is logged because the host is not an Android device; two frames are enough
		// for the loader to start.
		string log = Play.Log(() => { Program.Boot(); Host.RunFrames(2); });
		Assert.Contains("Use GooglePlayDownloader only on Android device!", log);
		DownloadObb obb = UnityEngine.Object.FindObjectOfType<DownloadObb>();
		shooterRoot p = Program.player;
		// After 7.8 s with no key the loader is still present and neither patching nor the licence
		// check has begun.
		Host.RunSeconds(7.8f);
		Assert.True(obb != null && !p.StartPatch && !p.LicenseCheck);
		Input.SetKey(KeyCode.Space, true);
		Host.RunFrames(2);
		// A single Space press, given two frames, destroys the loader and sets both flags.
		Assert.True(obb == null && p.StartPatch && p.LicenseCheck);
	}

	[Fact]
	public void J25_LicenceResultOtherThanLicensedShowsTheFailureAndQuitsWhenClosed()
	{
		Boot();
		GameObject obb = GameObject.Find("DownloadObb");
		// A LICENSED result must not lead to a quit request.
		obb.SendMessage("LicenseRequestResult", AN_LicenseRequestResult.LICENSED);
		Host.RunFrames(2);
		Assert.False(Host.QuitRequested);
		string log = Play.Log(() => obb.SendMessage("LicenseRequestResult", AN_LicenseRequestResult.NOT_LICENSED));
		Assert.Contains("App License Failed", log);
		// The failure is shown within the SendMessage call, but the quit request only comes after
		// further frames run.
		Assert.False(Host.QuitRequested);
		Host.RunFrames(2);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void J26_BootWritesFirstRunDefaultsPlaysTheSplashAndAnotherBootLoadsTheSavedProgress()
	{
		Program.Boot();
		// The language is set after Boot but before any time passes, so the first-run defaults
		// read Japanese.
		Application.SetSystemLanguage(SystemLanguage.Japanese);
		// Twelve seconds covers the splash screen and the load of the title scene.
		Host.RunSeconds(12f);
		shooterRoot p = Program.player;
		// The first-run defaults are written as Continue 5, Language 2 (the code for Japanese, as
		// in the sheet test), AbyssLevel 30, OnlineService 1 and TextureSize 2.
		Assert.Equal(new[] { 5, 2, 30, 1, 2 }, new[] { "Continue", "Language", "AbyssLevel", "OnlineService", "TextureSize" }.Select(k => ObscuredPrefs.GetInt(k)));
		Assert.True(ObscuredPrefs.GetBool("UseOnlineSave"));
		Assert.True(p.SplashScreen == null && GameObject.Find("SplashScreen") == null && p.panel_TitleMenuA.isInputable && p.GoogleLoggedIn);
		Assert.Equal("TitleSceneNemo_01", Application.loadedLevelName);
		p.stageLevelLimit = 20;
		RandomStage.stageLevel = 10;
		p.Continue = 9;
		p.OnlineService = 0;
		// Opening the options and pressing the vibration button turns vibration off for the save.
		Do("press ButtonSet_option");
		Do("press Button_UseVibration");
		p.PlayerPrefsSave(false);
		// The saved prefs file is copied as text so that it can be put back after the next boot.
		string saved = File.ReadAllText(Host.PrefsPath);
		// A second boot on the same device: the prefs file is kept, the system language has changed.
		Program.Boot();
		// The copy is written back after Program.Boot and before time runs, so the new boot loads
		// this progress.
		File.WriteAllText(Host.PrefsPath, saved);
		Application.SetSystemLanguage(SystemLanguage.Korean);
		Host.RunSeconds(12f);
		p = Program.player;
		// With the saved progress the title loads TitleSceneNemo_03 instead of _01.
		Assert.Equal("TitleSceneNemo_03", Application.loadedLevelName);
		// The saved language 2 wins over the new Korean system language, and OnlineService 0
		// leaves Google signed out.
		Assert.True(p.Continue == 9 && p.LanguageCode == 2 && RandomStage.stageLevel == 10 && !p.GoogleLoggedIn && !p.useVibration);
	}

	[Fact]
	public void J17_SheetTextsComeByLanguageAndFailedDownloadsKeepTheOldTexts()
	{
		shooterRoot p = Boot();
		StringStore_Google main = GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>();
		// Row 57 of the main text sheet is "OK" under the default language, and code 0 gives the
		// Korean column.
		Assert.Equal("OK", main.strings()[57]);
		p.LanguageCode = 0;
		Assert.Equal("확인", main.strings()[57]);
		// The Japanese column: the array is row-aligned, an empty row stays null; an unknown language falls back to English.
		p.LanguageCode = 2;
		Assert.True(main.strings().Length == main.Ostrings2.Length && main.strings()[54] == "オフ" && main.Ostrings1[0] == null);
		p.LanguageCode = 9;
		Assert.Equal("OK", main.strings()[57]);
		Tuple<StringStore_Google[], string> failed = Failing((url, password) => {
			StringStore_Google s = Store<StringStore_Google>(url, password);
			s.Ostrings2 = new[] { "old" };
			return s;
		});
		// LanguageCode is still 9 from above, and every failing store still returns its preset
		// array instead of an empty or partial result.
		Assert.All(failed.Item1, s => Assert.Equal(new[] { "old" }, s.strings()));
		AssertFailuresLogged(failed.Item2);
	}

	[Fact]
	public void J18_StageSheetGivesTitlesScenesPreviewsAndEnablesOnlyOnExactlyOne()
	{
		shooterRoot p = Boot();
		// Only the first row's Enable is exactly "1"; "0", "1 " with a trailing space, "true" and
		// a missing key must all read as off.
		string url = Serve("Sheet", "[{\"English1\": \"A\", \"Korean1\": \"가\", \"English2\": \"a\", \"Scene\": \"S0\", \"Preview\": \"P0\", \"Enable\": \"1\"},"
			+ " {\"English1\": \"B\", \"Scene\": \"S1\", \"Enable\": \"0\"}, {\"Enable\": \"1 \"}, {\"Enable\": \"true\"}, {}]");
		StringStore_Google_Stages stages = Store<StringStore_Google_Stages>(url, "pw");
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { true, false, false, false, false }, stages.isOn);
		// Titles come from English1 under English, and rows without it give null, so all three
		// arrays stay aligned with the five rows.
		Assert.Equal(new[] { "A", "B", null, null, null }, stages.Title());
		Assert.Equal(new[] { "S0", "S1", null, null, null }, stages.Scene);
		Assert.True(stages.Preview[0] == "P0" && stages.Description()[0] == "a");
		p.LanguageCode = 0;
		// Under Korean the title comes from Korean1, and the description is null because the row
		// has no Korean2.
		Assert.True(stages.Title()[0] == "가" && stages.Description()[0] == null);
		Tuple<StringStore_Google_Stages[], string> failed = Failing((url, password) => {
			StringStore_Google_Stages s = Store<StringStore_Google_Stages>(url, password);
			// Title1 and Scene share one array here, which is enough since the check after the
			// failures only reads them.
			s.Title1 = s.Scene = new[] { "old" };
			s.isOn = new[] { true };
			return s;
		});
		Assert.All(failed.Item1, s => Assert.True(s.Title()[0] == "old" && s.Scene[0] == "old" && s.isOn[0]));
		AssertFailuresLogged(failed.Item2);
	}

	[Fact]
	public void J16_LabelShowsItsTextInTheCurrentLanguageRefreshedEveryUpdateTime()
	{
		shooterRoot p = Boot();
		GameObject go = new GameObject("Label_ok");
		go.transform.parent = theOne.oneThis.oneUIRoot.transform;
		UILabel label = go.AddComponent<UILabel>();
		GetLabelText text = go.AddComponent<GetLabelText>();
		// Row 57 is the "OK" entry, so the label's text can be checked in both languages.
		text.TextNumber = 57;
		text.updateTime = 2f;
		// One frame is enough for the first fill; the timer only controls later refreshes.
		Host.RunFrames(1);
		Assert.Equal("OK", label.text);
		p.LanguageCode = 0;
		// At 1.9 s the 2 s refresh is not yet due, so the language change does not show.
		Host.RunSeconds(1.9f);
		Assert.Equal("OK", label.text);
		// The extra 0.2 s passes the 2 s mark and the label picks up the Korean text.
		Host.RunSeconds(0.2f);
		Assert.Equal("확인", label.text);
		// A label that starts while its sheet is still downloading keeps its text and waits, without failing.
		Program.Boot();
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// Pointing the main store at the silent listener keeps its download pending for the whole
		// run.
		GameObject.Find("TextDatas/MainText").GetComponent<StringStore_Google>().webServiceUrl = "http://" + silent.LocalEndpoint + "/";
		go = new GameObject("Label_early");
		go.AddComponent<UILabel>().text = "…";
		go.AddComponent<GetLabelText>();
		string log = Play.Log(() => Host.RunSeconds(1.5f));
		silent.Stop();
		// The check looks for a stack frame in GetLabelText in the log, and the label must keep
		// the "…" set before the component started.
		Assert.True(!log.Contains("at GetLabelText") && go.GetComponent<UILabel>().text == "…");
	}

	[Fact]
	public void J15_OptionPanelReadsOutVersionTextureLanguageGoogleOnlineSaveAndVibration()
	{
		int versionCode = AndroidJavaObject.versionCode;
		// The fake version code is set for the boot and restored once the panel is open, and the
		// Version readout shows it.
		AndroidJavaObject.versionCode = 42;
		shooterRoot p = Play.Title();
		Play.Do("press ButtonSet_option");
		Host.RunFrames(1);
		AndroidJavaObject.versionCode = versionCode;
		UIOptionPanel o = p.OptionMenuObject.GetComponent<UIOptionPanel>();
		Func<string[]> texts = () => new[] { o.Version.text, o.Texture.text, o.Language.text, o.UseGoogle.text, o.OnlineSave.text, o.Vibration.text };
		Assert.Equal(new[] { "Silver Bullet Android Build 42", "Texture size: medium", "English", "Google: signed in", "On", "On" }, texts());
		// With the online service on, the online-save title and box are at full alpha.
		Assert.True(o.OnlineSaveTitle.color.a == 1f && o.OnlineSaveBox.color.a == 1f);
		QualitySettings.masterTextureLimit = 0;
		p.GoogleLoggedIn = false;
		p.UseOnlineSave = false;
		Host.RunFrames(1);
		Assert.Equal(new[] { "Texture size: full", "English", "Google: not signed in", "Off", "On" }, texts().Skip(1));
		// A texture limit of 4 is outside the values the panel names, so it reads "Error".
		QualitySettings.masterTextureLimit = 4;
		p.LanguageCode = 0;
		p.OnlineService = 0;
		p.useVibration = false;
		Host.RunFrames(1);
		Assert.Equal(new[] { "Error", "Korean", "구글: 꺼짐", "꺼짐", "꺼짐" }, texts().Skip(1));
		// With the online service off, the online-save controls dim to alpha 0.2.
		Assert.True(o.OnlineSaveTitle.color.a == 0.2f && o.OnlineSaveBox.color.a == 0.2f);
	}

	[Fact]
	public void J28_TitleMenuAOpensTheStageListWhichPicksAMissionCancelsAndStartsIt()
	{
		shooterRoot p = Play.Title();
		NGUIPanel a = p.panel_TitleMenuA, b = p.panel_TitleMenuB;
		Play.Do("press ButtonSet_mission");
		// Three seconds covers the change from menu A to menu B.
		Host.RunSeconds(3f);
		Assert.True(!a.isInputable && b.isInputable && b.gameObject.activeSelf);
		Play.Do("stage 2");
		// Entry 2 sets scene Stage1-3, the name " Leviathan" with its leading space, number 2 and
		// the label "0".
		Assert.Equal(new object[] { "Stage1-3", " Leviathan", 2, "0" }, new object[] { Get(p, "playSceneName"), Get(p, "nowStageName"), (int)p.nowStageNumber, b.wigets[0].GetComponent<UILabel>().text });
		// The preview sprite name is "Preview_" followed by the chosen scene name.
		Assert.Equal("Preview_Stage1-3", b.wigets[2].transform.Find("Preview_Box").GetComponent<UISprite>().spriteName);
		Play.Do("press ButtonSet_cancel");
		Host.RunSeconds(3f);
		Assert.True(a.isInputable && !b.isInputable);
		Play.Do("press ButtonSet_mission");
		Host.RunSeconds(3f);
		Play.Do("stage 1");
		// Hard mode on a stage not yet cleared is turned off at the start.
		p.HardMode = true;
		Play.Do("press ButtonSet_start");
		// lastStageIndex is stored at the press, before any time runs.
		Assert.Equal(1, ObscuredPrefs.GetInt("lastStageIndex"));
		Host.RunSeconds(6f);
		// Entry 1 loads Stage1-2, and hard mode and the stage level are reset there.
		Assert.Equal("Stage1-2", Application.loadedLevelName);
		Assert.True(!p.HardMode && p.NowStageLevel == 0);
	}

	[Fact]
	public void J28_TitleStatusLabelsFadeOutOnLeavingAndTheStageListHighlightsOneEntry()
	{
		shooterRoot p = Play.Title();
		Transform group = p.panel_TitleMenuA.wigets[1].transform.Find("Group");
		Func<string, UILabel> label = n => group.Find(n).GetComponent<UILabel>();
		// The title's opening has filled the status labels.
		Assert.Equal(new[] { "1", "Level      Class", "62\r\n61\r\n3510\r\n100.00%" }, new[] { label("Label_level").text, label("Label_levelClass").text, label("Label_Stat").text });
		label("Label_Stat").text = "";
		p.DispParameters();
		// DispParameters rebuilds the stat block from the player's values, so clearing the label
		// and calling it restores the same text.
		Assert.Equal("62\r\n61\r\n3510\r\n100.00%", label("Label_Stat").text);
		p.gameObject.SendMessage("SetSomethingsOffWhenExitTitleScene");
		// 0.2 s is enough for every status label to fade fully to 0.
		Host.RunSeconds(0.2f);
		Assert.All(new[] { "Label_level", "Label_levelClass", "Label_name", "Label_rank", "Label_StatName", "Label_Stat" }, n => Assert.Equal(0f, label(n).alpha));
		// Two entries of the stage list, as the title's list holds them.
		GameObject[] entries = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			entries[i] = new GameObject("Entry" + i);
			GameObject sprite = new GameObject("Sprite");
			sprite.transform.parent = entries[i].transform;
			sprite.AddComponent<UISprite>();
			sprite.AddComponent<SpotSprite>();
		}
		Func<int, string> shown = i => entries[i].transform.Find("Sprite").GetComponent<UISprite>().spriteName;
		p.SubMenuChangeButton(entries[0]);
		Assert.Equal("Selected_StageBox", shown(0));
		p.SubMenuChangeButton(entries[1]);
		// Selecting the second entry sets the first back to Stage_Box, so only one entry is
		// highlighted at a time.
		Assert.Equal(new[] { "Stage_Box", "Selected_StageBox" }, new[] { shown(0), shown(1) });
	}

	[Fact]
	public void J29_StartingAStageShowsATipResetsSavesReportsAndLoadsTheSceneWithTheModel()
	{
		shooterRoot p = Play.Title();
		Play.Do("press ButtonSet_mission");
		Host.RunSeconds(3f);
		Play.Do("stage 0");
		// A limit of 2 puts stage 0 below the unlocked limit, and bulletsCount is lowered so the
		// refill shows.
		p.stageLevelLimit = 2;
		p.HardMode = true;
		p.bulletsCount = 5;
		int saves = ObscuredPrefs.GetInt("SaveIndex");
		Play.Do("press ButtonSet_start");
		Host.RunSeconds(0.6f);
		string tip = p.CenterRing.GetComponent<UICenterRing>().MainText.text;
		Assert.True(p.CenterRing.activeSelf && tip.StartsWith("Tip: "));
		// The five characters of "Tip: " are dropped before the text is looked up among the Tips
		// sheet's strings.
		Assert.Contains(tip.Substring(5), GameObject.Find("TextDatas/Tips").GetComponent<StringStore_Google>().strings());
		Host.RunSeconds(0.5f);
		Assert.True(p.panel_TitleMenuA == null && p.panel_TitleMenuB == null && GameObject.Find("Panel_TitleMenuA") == null && GameObject.Find("Panel_TitleMenuB") == null);
		// The start refills bullets to maxBullet and writes exactly one save.
		Assert.True(p.bulletsCount == p.maxBullet && ObscuredPrefs.GetInt("SaveIndex") == saves + 1);
		// Exactly one analytics event starting with "Start" is expected, with its parameters
		// joined as key=value pairs.
		Assert.Equal("Start_Mission StageLevel=0 PlayerLevel=1", string.Join(" ", UnityAnalytics.events.Where(e => e.Key.StartsWith("Start")).Select(e => e.Key + " " + string.Join(" ", e.Value.Select(v => v.Key + "=" + v.Value)))));
		// Hard mode below the unlocked limit plays ten levels above the stage.
		Assert.True(p.HardMode && p.NowStageLevel == 10);
		Host.RunSeconds(5f);
		Assert.Equal("Stage1-1", Application.loadedLevelName);
		// The player's model ends up as a child of the player object after the scene loads.
		Assert.True(p.mySBPC != null && p.mySBPC.transform.parent == p.transform);
	}

	[Fact]
	public void J30_ExitFromThePauseEndsTheStageSavesRemakesTheTitleMenusAndLoadsTheTitleByProgress()
	{
		shooterRoot p = Play.Stage(0);
		// Escape goes down for a frame and then up, which opens the pause menu whose exit button
		// is pressed below.
		Play.Do("key Escape down");
		Host.RunFrames(1);
		Play.Do("key Escape up");
		Host.RunSeconds(1f);
		p.AbyssLevel = 60;
		int saves = ObscuredPrefs.GetInt("SaveIndex");
		Play.Do("press ButtonSet_exit");
		Host.RunSeconds(3f);
		Assert.Equal("TitleSceneNemo_00", Application.loadedLevelName);
		// Exiting lowers AbyssLevel from 60 to 51, ends the stage, returns to the main menu and
		// drops the model.
		Assert.True(p.AbyssLevel == 51 && !p.isOnStage && p.GameMode == shooterRoot.ENUMgameMode.MainMenu && p.mySBPC == null);
		Assert.Equal(saves + 2, ObscuredPrefs.GetInt("SaveIndex"));
		Transform gameUI = theOne.oneThis.oneUIRoot.transform.GetChild(0);
		// The remade menus hang under the first child of the UI root, and menu A accepts input
		// again.
		Assert.True(p.panel_TitleMenuA.transform.parent == gameUI && p.panel_TitleMenuB.transform.parent == gameUI && p.panel_TitleMenuA.isInputable);
	}
}
