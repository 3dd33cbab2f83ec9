// The start: does Unity's part. It makes the first scene's objects (and, as each scene loads, the few the code then looks up), runs the sheet service and plays the frames that the player's commands on stdin ask for.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	const string Password = "example";
	internal static shooterRoot player;
	static Transform ui;
	static UISprite cover;
	static StringLabel hp, level, bullets, grenades;
	// The handler that each menu's NGUI buttons call, by the object that holds the menu (or by the button set, for one of its own).
	static Dictionary<string, string> handlers = new Dictionary<string, string> {
		{ "ButtonSet_abyss", "DungeonStart" }, { "ButtonSet_M", "ButtonM" }, { "ButtonSet_MenuOn", "ButtonMOn" }, { "Panel_TitleMenuA", "StartMenuButton" }, { "Panel_TitleMenuB", "SubMenuButton" }, { "Panel_GameOverMenu", "GameOverMenuButton" },
		{ "Panel_PauseMenu", "PauseMenuButton" }, { "OptionMenuObject", "OptionMenuButton" }, { "jtj", "ClearMenuButton" },
		{ "ScreenShotObject", "ScreenShotMenuButton" }, { "AskAbyssStart", "AbyssMenuButton" }, { "CheckBoxObject", "Button_" } };

	static void Main(string[] args)
	{
		// A device keeps its PlayerPrefs between runs: in the file PLAYER_PREFS_FILE names, or in the user's local data folder.
		Host.PrefsPath = System.Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "shooterRoot", "PlayerPrefs.json");
		Host.KeepPrefs = true;
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath)));
		Boot(args);
		for (string line; !Host.QuitRequested && (line = System.Console.ReadLine()) != null; )
		{
			string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			System.Console.WriteLine("> " + line);
			try { Command(w); } catch (System.Exception e) { System.Console.WriteLine(e.Message); }
		}
		SheetService.Sheets.Stop();
	}

	// The first scene as Unity would load it, on the device the prefs file holds (a fresh one for the tests, who boot through here too).
	internal static void Boot(params string[] args)
	{
		Host.Reset();
		Application.SetPlatform(RuntimePlatform.WindowsPlayer);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform") Application.SetPlatform((RuntimePlatform)System.Enum.Parse(typeof(RuntimePlatform), args[i + 1]));
			if (args[i] == "--screen") Screen.SetSize(int.Parse(args[i + 1].Split('x')[0]), int.Parse(args[i + 1].Split('x')[1]));
		}
		string url = SheetService.Sheets.Start(Path.Combine(Host.ProjectRoot, "data", "sheets"), Password);
		Host.OnSceneLoad = LoadScene;
		FirstScene(url);
	}

	internal static void Command(params string[] w)
	{
		switch (w[0])
		{
			case "frames": Host.RunFrames(int.Parse(w[1])); break;
			case "seconds": Host.RunSeconds(F(w[1])); break;
			case "key": Input.SetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down"); break;
			case "stick":
				InControl.InputDevice pad = InControl.InputManager.ActiveDevice;
				(w[1] == "L" ? pad.LeftStickX : pad.RightStickX).SetValue(F(w[2]));
				(w[1] == "L" ? pad.LeftStickY : pad.RightStickY).SetValue(F(w[3]));
				break;
			case "click":
				Input.SetMousePosition(new Vector3(F(w[1]), F(w[2]), 0f));
				Input.SetMouseButton(0, true);
				Host.RunFrames(1);
				Input.SetMouseButton(0, false);
				break;
			case "touch":
				Vector2 at = new Vector2(F(w[1]), F(w[2]));
				// A held finger: down, move and up each take a frame, and the finger stays held between them.
				if (w.Length > 3)
				{
					Input.SetTouches(new Touch { position = at, phase = w[3] == "down" ? TouchPhase.Began : w[3] == "move" ? TouchPhase.Moved : TouchPhase.Ended });
					Host.RunFrames(1);
					Input.SetTouches(w[3] == "up" ? new Touch[0] : new[] { new Touch { position = at, phase = TouchPhase.Stationary } });
					break;
				}
				Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
				Host.RunFrames(1);
				Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
				Host.RunFrames(1);
				Input.SetTouches();
				break;
			case "press": Press(w[1]); break;
			// What an entry of the title's stage list does when tapped; a row whose Enable is not "1" is locked.
			case "stage":
				int n = int.Parse(w[1]);
				if (!GameObject.Find("TextDatas/StageNames").GetComponent<StringStore_Google_Stages>().isOn[n]) { System.Console.WriteLine("stage " + n + " is locked"); break; }
				JAManager.I.m_nTitleBStageIndex = n;
				player.SetMission(n);
				player.SubMenuChangePreview(JAStruckMng.I.GetStagePreview(n));
				break;
			case "show": Show(); break;
			case "mob": PlaceMob(player.transform.position + new Vector3(F(w[1]), 0f, F(w[2])), F(w[3]), w.Length > 4 ? (theOne.GOCode)System.Enum.Parse(typeof(theOne.GOCode), w[4]) : theOne.GOCode.none); break;
			default: System.Console.WriteLine("unknown command"); break;
		}
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// A button set's "Button" child (or the object itself) goes to its menu's handler, as the NGUI button would send it.
	static void Press(string name)
	{
		GameObject set = GameObject.Find(name);
		if (set == null) { System.Console.WriteLine("no active " + name); return; }
		GameObject button = set.transform.Find("Button") != null ? set.transform.Find("Button").gameObject : set;
		if (button.GetComponent<MenuButton>() != null && !button.GetComponent<MenuButton>().enabled) { System.Console.WriteLine(name + " is disabled"); return; }
		if (name == "ButtonSet_option") { player.OptionMenuObject.SetActive(true); return; }
		for (Transform t = set.transform; t != null; t = t.parent)
			if (handlers.ContainsKey(t.name))
			{
				if (t.name == "CheckBoxObject") t.gameObject.SendMessage(handlers[t.name] + name);
				else player.gameObject.SendMessage(handlers[t.name], button);
				return;
			}
		System.Console.WriteLine("no handler for " + name);
	}

	// A soldier as a level places one: its body (a ShootableObject with a kinematic rigidbody and a character's capsule) at a point, facing the player, with the item it drops; where it is on the screen, for click.
	internal static Mob PlaceMob(Vector3 at, float hitPoints, theOne.GOCode item)
	{
		GameObject go = new GameObject("Mob");
		go.tag = "ShootableObject";
		go.transform.position = at;
		go.transform.rotation = Quaternion.LookRotation(player.transform.position - at);
		Mob mob = go.AddComponent<Mob>();
		mob.hitPointMax = mob.hitPoint = hitPoints;
		mob.myItemCode = item;
		go.AddComponent<Rigidbody>().isKinematic = true;
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		body.center = Vector3.up;
		body.radius = 0.3f;
		go.AddComponent<ShootableObject>().myShotMaster = go.transform;
		Vector3 on = Camera.main.WorldToScreenPoint(go.transform.position + Vector3.up);
		System.Console.WriteLine("mob on screen at " + on.x.ToString("0") + " " + on.y.ToString("0"));
		return mob;
	}

	static void Show()
	{
		System.Console.WriteLine("scene " + Application.loadedLevelName + "  time " + Time.time.ToString("0.0") + "  black " + cover.alpha.ToString("0.00"));
		IEnumerable<GameObject> shown = ui.gameObject.GetComponentsInChildren<NGUIPanel>().Select(p => p.gameObject)
			.Concat(new[] { player.CenterRing, player.CheckBoxObject, player.OptionMenuObject, player.ScreenShotObject, player.AskAbyssStart }.Where(g => g.activeInHierarchy));
		System.Console.WriteLine("panels " + string.Join(" ", shown.Select(g => g.name)));
		foreach (UILabel l in ui.gameObject.GetComponentsInChildren<UILabel>())
			if (l.alpha > 0f && !string.IsNullOrEmpty(l.text)) System.Console.WriteLine("  " + l.name + ": " + l.text.Replace("\r", "").Replace("\n", " / "));
		foreach (UISprite hint in ui.gameObject.GetComponentsInChildren<UISprite>().Where(h => h.name.StartsWith("Hint_") && h.alpha > 0f))
			System.Console.WriteLine("  " + hint.name + " shown");
		System.Console.WriteLine("hp " + hp.text + "  level " + level.text + "  bullets " + bullets.text + "  grenades " + grenades.text + "  at " + player.transform.position);
		System.Console.WriteLine("kills " + typeof(shooterRoot).GetField("kills", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player));
		foreach (Mob mob in GameObject.FindGameObjectsWithTag("ShootableObject").Select(g => g.GetComponent<Mob>()).Where(m => m != null))
			System.Console.WriteLine("  mob at " + mob.transform.position + ": hp " + mob.hitPoint);
		AudioSource effects = player.transform.Find("audio_effect").GetComponent<AudioSource>();
		if (effects.played.Count > 0) System.Console.WriteLine("  last sound " + effects.played.Last().name + ", last one-shot volume " + effects.oneShotVolume);
	}

	// The object at path under parent: the last name is a new object with the given components, the names before it are found or made.
	static GameObject Go(Transform parent, string path, params System.Type[] types)
	{
		string[] names = path.Split('/');
		for (int i = 0; i < names.Length; i++)
		{
			Transform t = i < names.Length - 1 && parent != null ? parent.Find(names[i]) : null;
			if (t == null)
			{
				t = new GameObject(names[i]).transform;
				t.parent = parent;
			}
			parent = t;
		}
		foreach (System.Type type in types) parent.gameObject.AddComponent(type);
		return parent.gameObject;
	}

	static T Add<T>(Transform parent, string path) where T : Component { return Go(parent, path, typeof(T)).GetComponent<T>(); }
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	static Transform Root(string name) { return Off(new GameObject(name)).transform; }
	// A button set: the object whose name the menu handlers read, with the pressed button under it.
	static GameObject Set(Transform parent, string name) { GameObject set = Go(parent, name); Go(set.transform, "Button", typeof(MenuButton)); return set; }
	static GameObject Prefab(string name) { return (GameObject)Resources.Load("Prefabs/" + name); }
	static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(i => new AudioClip { name = "clip" + i }).ToArray(); }

	static void FirstScene(string url)
	{
		// theOne: the text sheets, the player, the camera rig and the inspector's templates; it and the UI root outlive every scene.
		Transform one = Root("theOne");
		ui = Root("UI Root");
		theOne root = one.gameObject.AddComponent<theOne>();
		foreach (string sheet in "MainText Tips Mission PvPMessage BossName GetItemComment ChatName RandomStage RunCode".Split(' '))
		{
			StringStore_Google store = Add<StringStore_Google>(one, "TextDatas/" + sheet);
			store.webServiceUrl = url; store.worksheetName = sheet; store.password = Password; store.autoUpdate = true;
		}
		StringStore_Google_Stages stages = Add<StringStore_Google_Stages>(one, "TextDatas/StageNames");
		stages.webServiceUrl = url; stages.worksheetName = "StageNames"; stages.password = Password; stages.autoUpdate = true;

		GameObject p = Go(one, "shooterRoot", typeof(CharacterController), typeof(LineRenderer), typeof(Achievements), typeof(shooterRoot));
		player = p.GetComponent<shooterRoot>();
		// The player's transform stands at its feet, with a character's radius, on a layer of its own that its rays leave out.
		p.GetComponent<CharacterController>().center = Vector3.up;
		p.GetComponent<CharacterController>().radius = 0.3f;
		p.layer = 8;
		Go(one, "AimPivot", typeof(SimpleFollow));
		foreach (string hand in new[] { "H", "L", "R" })
			Add<RealAimPointPivot>(one, "AimPivot/Pivot(" + hand + ")").myAP = Add<AimPoint>(p.transform, "ShootPivot/AimPoint(" + hand + ")");
		Go(p.transform, "ShootPivot/[forward]");
		p.transform.Find("ShootPivot").localPosition = Vector3.up * 1.3f;
		foreach (string n in new[] { "audio_effect", "audio_BGM" }) Go(p.transform, n, typeof(AudioSource));
		p.transform.Find("audio_BGM").GetComponent<AudioSource>().loop = true;
		Go(p.transform, "ring_noiseRange", typeof(MeshRenderer));
		foreach (string n in new[] { "ring_moveDirection", "ring_shootDirection", "ring_greenRange", "effect_blast" }) Go(p.transform, n);
		foreach (string n in new[] { "effect_debuffFlame", "effect_debuffBurning", "effect_debuffBleeding", "effect_debuffParalize" }) Go(p.transform, n, typeof(ParticleSystem));
		Go(one, "CameraRoot", typeof(SimpleFollow));
		Go(one, "CameraRoot/CameraPivot/TiltX", typeof(CameraTilt));
		GameObject cam = Go(one, "CameraRoot/CameraPivot/TiltX/TiltY/CameraCenter/Camera", typeof(Camera));
		cam.tag = "MainCamera";
		// The camera centre sits out along the pivot's forward and faces back at the player.
		cam.transform.parent.localEulerAngles = new Vector3(0f, 180f, 0f);
		Go(one, "Dogma13L");
		Go(one, "Dogma13R");
		Add<Scouter>(one, "Scouter").myRect = p.transform;
		Go(one, "CaptureAndSave", typeof(CaptureAndSave));

		// Art that is not rebuilt is a blank placeholder.
		GameObject blank = Prefab("Blank");
		root.MainCamera = cam.GetComponent<Camera>();
		root.oneUIRoot = ui.gameObject.AddComponent<UIRoot>();
		root.oneShooterRoot = player;
		root.effects = Enumerable.Repeat(blank, 8).ToArray();
		root.gos = Enumerable.Repeat(blank, 23).ToArray();
		// The item templates that mobs, gates and bosses drop.
		foreach (theOne.GOCode code in new[] { theOne.GOCode.randomKeyA, theOne.GOCode.itemCaseC, theOne.GOCode.itemCaseD, theOne.GOCode.HealthKit })
			root.gos[(int)code] = Prefab("Items/" + code);
		root.effect_simpleHit_original = root.effect_explosionSmall_original = blank;
		root.audioClips = Clips(5);
		player.theSBPCs = new[] { Prefab("Kali") };
		player.Achievement = p.GetComponent<Achievements>();
		foreach (FieldInfo f in typeof(Achievements).GetFields())
			f.SetValue(player.Achievement, f.FieldType == typeof(string) ? (object)f.Name : Enumerable.Range(0, 40).Select(i => f.Name + i).ToArray());
		player.audioClips = Clips(45);
		player.layerMasks = Enumerable.Repeat((LayerMask)~(1 << p.layer), 14).ToArray();
		player.texts = new string[18];
		player.texts[16] = "Level";
		player.texts[17] = "Class";
		player.testGUIStyle = new GUIStyle();
		player.testBGUIStyle = new GUIStyle();
		player.flashScreen = Add<GUITexture>(one, "FlashScreen");
		player.material_distortion = new Material();
		player.grenade_ob1 = Prefab("Grenade");
		player.droneBomb_ob0 = player.LevelUpEffect = blank;
		player.fragRing = Go(one, "FragRing");
		player.testGOs = new[] { Prefab("UISet_Boss") };
		player.RunCode = "example-run";

		// The UI root: its first child holds the game's panels, and the title panels go under it too.
		Transform game = Go(ui, "UICamera(2D)/GameUI").transform;
		cover = Add<UISprite>(game, "ScreenCover");

		NGUIPanel pub = Add<NGUIPanel>(game, "Panel__Public");
		Transform P = pub.transform;
		GameObject tutorial = Go(P, "Tutorial");
		Go(tutorial.transform, "Label", typeof(UILabel));
		Go(tutorial.transform, "ButtonSet_skipTutorial");
		GameObject talk = Go(P, "TalkBox");
		Go(talk.transform, "Label_talk", typeof(UILabel));
		Go(talk.transform, "Label_talkerName", typeof(UILabel));
		Go(talk.transform, "Sprite_talkBox", typeof(UISprite), typeof(TweenAlpha), typeof(TweenHeight));
		GameObject stageInfo = Go(P, "StageInfo", typeof(UISprite), typeof(SpotSprite));
		Go(stageInfo.transform, "Label_stage", typeof(UILabel));
		System.Type[] fading = { typeof(UILabel), typeof(TweenAlpha) };
		pub.wigets = new[] { tutorial, Go(P, "Label_popup", typeof(UILabel)), talk, stageInfo, null,
			Go(P, "Label_stageA", fading), Go(P, "Label_stageB", fading), Go(P, "Label_bossA", fading), Go(P, "Label_bossB", fading), Go(P, "StageMessage"),
			Go(P, "Label_message", typeof(UILabel)), Go(P, "Label_levelUp", typeof(UILabel), typeof(TweenAlpha), typeof(TweenScale)) };
		Go(P, "Label_talkShadow", typeof(UILabel));
		Go(P, "BackgroundAuto", typeof(UISprite));
		Go(P, "QuestLabel", typeof(StringLabel), typeof(TweenScale));

		NGUIPanel play = Add<NGUIPanel>(game, "Panel__Play");
		Transform Y = play.transform;
		GameObject sneak = Go(Y, "Sneak");
		Go(sneak.transform, "Icon_Sneak", typeof(UISprite), typeof(SpotSprite));
		GameObject ring = Go(Y, "RightRing");
		Go(ring.transform, "RightRingFrame", typeof(UISprite), typeof(SpotSprite));
		Go(ring.transform, "Icon_Roll", typeof(UISprite));
		Go(ring.transform, "Icon_Kick", typeof(UISprite));
		GameObject hpGauge = Go(Y, "HP"), lvGauge = Go(Y, "Lv"), grenade = Go(Y, "Grenade");
		hp = Add<StringLabel>(hpGauge.transform, "Label");
		Go(hpGauge.transform, "SpriteFill", typeof(UISprite));
		level = Add<StringLabel>(lvGauge.transform, "Label");
		Go(lvGauge.transform, "SpriteFill", typeof(UISprite));
		grenades = Add<StringLabel>(grenade.transform, "Label_count");
		Go(grenade.transform, "SpriteFill", typeof(UISprite));
		Go(grenade.transform, "SpriteFrame", typeof(UISprite), typeof(SpotSprite));
		bullets = Add<StringLabel>(Y, "Label_bullets");
		GameObject keys = Go(Y, "Keys");
		play.wigets = new[] { Go(Y, "Pad"), sneak, ring, null, null, hpGauge, lvGauge, bullets.gameObject, null, grenade, keys, Go(keys.transform, "Label_keys", typeof(UILabel)) };
		player.AimRing = Add<UISprite>(Y, "AimRing");
		player.ShootRing = Go(Y, "ShootRing", typeof(UISprite), typeof(simpleRotate)).GetComponent<UISprite>();
		player.LockOnRing = Add<Click_Beat>(Y, "LockOnRing");
		player.DashTargetIcon = Go(Y, "DashTargetIcon");
		player.myCrossLabel = Add<StringLabel>(Y, "Cross/Label");
		player.myCrossFill = Add<UISprite>(Y, "Cross/SpriteFill");
		player.myScoreLabel = Add<StringLabel>(Y, "Label_score");
		// The M button, with the arrow and the menu button it shows beside it.
		Set(Y, "ButtonSet_M");
		Off(Go(Y, "Sprite_arrow", typeof(SpotSprite)));
		Off(Set(Y, "ButtonSet_MenuOn"));
		// The play HUD is faded out until a stage fades it in.
		foreach (UIWidget widget in play.GetComponentsInChildren<UIWidget>(true)) widget.alpha = 0f;

		NGUIPanel over = Add<NGUIPanel>(game, "Panel_GameOverMenu");
		Transform window = Go(over.transform, "Window").transform;
		GameObject resume = Set(window, "ButtonSet_continue");
		over.wigets = new[] { Go(over.transform, "Label_stage", typeof(UILabel)), null, resume, window.gameObject, null,
			Set(window, "ButtonSet_restart"), Set(window, "ButtonSet_restart"), resume.transform.Find("Button").gameObject };
		Set(window, "ButtonSet_exit");
		Set(window, "ButtonSet_ScreenShot");
		Off(over.gameObject);

		NGUIPanel pause = Add<NGUIPanel>(game, "Panel_PauseMenu");
		pause.wigets = new[] { Go(pause.transform, "Label_stage", typeof(UILabel)), null,
			Set(pause.transform, "ButtonSet_supply"), Set(pause.transform, "ButtonSet_supply"), Set(pause.transform, "ButtonSet_supply") };
		foreach (string n in new[] { "ButtonSet_resume", "ButtonSet_exit", "ButtonSet_ScreenShot" }) Set(pause.transform, n);
		Off(pause.gameObject);

		Transform item = Go(game, "Panel_ItemMessage", typeof(NGUIPanel)).transform;
		Go(item, "Center/Sprite_window", typeof(UISprite), typeof(TweenHeight), typeof(TweenAlpha));
		Go(item, "Center/Sprite_icon", typeof(UISprite), typeof(TweenScale));
		Go(item, "Center/Label_quantity", typeof(UILabel), typeof(TweenScale));
		Go(item, "Center/Label_comment", typeof(UILabel), typeof(TypewriterEffectB));
		Off(item.gameObject);

		NGUIPanel jtj = Add<NGUIPanel>(game, "jtj/Panel");
		Transform J = jtj.transform;
		GameObject clear = Go(J, "ClearMenu"), preview = Go(J, "Preview", typeof(UISprite), typeof(TweenAlpha));
		foreach (string n in new[] { "ButtonSet_Next", "ButtonSet_Restart", "ButtonSet_exit", "ButtonSet_facebook", "ButtonSet_twitter" }) Set(clear.transform, n).AddComponent<TweenPosition>();
		foreach (string n in new[] { "ButtonSet_Next/Stage_Name_Next", "ButtonSet_Next/Stage_Next", "ButtonSet_Restart/Stage_Name_Restart", "ButtonSet_Restart/Stage_Restart", "ButtonSet_exit/Exit_Label" })
			Go(clear.transform, n, typeof(UILabel));
		foreach (string n in new[] { "Description", "Preview_Label", "Preview_StageNum" }) Go(preview.transform, n, typeof(UILabel));
		System.Type[] hint = { typeof(UISprite), typeof(TweenAlpha) };
		jtj.wigets = new[] { Go(J, "Hint_bottom", hint), Go(J, "Hint_left", hint), Go(J, "Hint_right", hint), Go(J, "Hint_top", hint), Off(clear), Off(preview) };
		// The edge hints are hidden until the scouter flashes one.
		foreach (GameObject h in jtj.wigets.Take(4)) { h.GetComponent<UISprite>().alpha = 0f; h.GetComponent<TweenAlpha>().enabled = false; }

		// The inspector's menus and dialogs, hidden until the code shows them.
		player.CenterRing = Go(game, "CenterRing", typeof(UICenterRing));
		player.CenterRing.GetComponent<UICenterRing>().MainText = Add<UILabel>(player.CenterRing.transform, "MainText");
		Off(player.CenterRing);
		UICheckBoxPanel box = Add<UICheckBoxPanel>(game, "CheckBoxObject");
		box.Title = Add<UILabel>(box.transform, "Title");
		box.MainText = Add<UILabel>(box.transform, "MainText");
		box.ButtonYes = Add<UILabel>(box.transform, "Yes");
		box.ButtonNo = Add<UILabel>(box.transform, "No");
		box.ButtonYes.text = "Yes";
		box.ButtonNo.text = "No";
		player.CheckBoxObject = Off(box.gameObject);
		UIOptionPanel option = Add<UIOptionPanel>(game, "OptionMenuObject");
		Transform O = option.transform;
		option.Version = Add<UILabel>(O, "Version");
		option.Texture = Add<UILabel>(O, "Texture");
		option.Language = Add<UILabel>(O, "Language");
		option.Vibration = Add<UILabel>(O, "Vibration");
		option.UseGoogle = Add<UILabel>(O, "UseGoogle");
		option.OnlineSave = Add<UILabel>(O, "OnlineSave");
		option.OnlineSaveTitle = Add<UILabel>(O, "OnlineSaveTitle");
		option.OnlineSaveBox = Add<UISprite>(O, "OnlineSaveBox");
		foreach (string n in new[] { "Button_Texture_Up", "Button_Texture_Down", "Button_Language", "Button_UseVibration", "Button_UseGoogle", "Button_OnlineSave", "Button_Reset_Save", "Button_OK" }) Set(O, n);
		player.ResetCheck = Go(O, "ResetCheck");
		Set(player.ResetCheck.transform, "Button_Reset_OK");
		Off(player.ResetCheck);
		player.OptionMenuObject = Off(option.gameObject);
		player.ScreenShotObject = Go(game, "ScreenShotObject");
		foreach (string n in new[] { "FaceBook", "Twitter", "Cancel" }) Go(player.ScreenShotObject.transform, n);
		Off(player.ScreenShotObject);
		player.AskAbyssStart = Go(game, "AskAbyssStart");
		foreach (string n in new[] { "Window/TextLabels/MainText/MainLabel", "Window/Buttons/No/Label", "Window/Buttons/Yes/Label" }) Go(player.AskAbyssStart.transform, n, typeof(UILabel));
		Off(player.AskAbyssStart);
		player.SplashScreen = Add<UISplashScreen>(game, "SplashScreen");
		player.SplashScreen.BBR_Logo = Go(player.SplashScreen.transform, "BBR_Logo", typeof(UISprite), typeof(SpotSprite));
		player.SplashScreen.CK_Logo = Go(player.SplashScreen.transform, "CK_Logo", typeof(UISprite), typeof(SpotSprite));
		player.SplashScreen.CreatedBy = Off(Go(player.SplashScreen.transform, "CreatedBy", typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale)));
		player.SplashScreen.CreatedBy.GetComponent<TweenAlpha>().from = 0f;

		// The first scene's loader, which removes itself once done, and the analytics start; then everything wakes as the scene would.
		Add<DownloadObb>(one, "DownloadObb").shrt = player;
		Go(null, "UnityAnalytics", typeof(UnityAnalyticsIntegration));
		one.gameObject.SetActive(true);
		ui.gameObject.SetActive(true);
	}

	// The level's script on the Abyss room's exit (not in src): walking into it asks the player to leave the room.
	class ExitTrigger : MonoBehaviour
	{
		void OnTriggerEnter(Collider other) { player.StartAutoPlay("randomExit"); }
	}

	// A loaded scene: only what the code then looks up or calls.
	static void LoadScene(string name)
	{
		// The floor the character controller stands on (the level's geometry is not rebuilt).
		BoxCollider floor = Add<BoxCollider>(null, "Ground");
		floor.size = new Vector3(500f, 1f, 500f);
		floor.transform.position = Vector3.down * 0.5f;
		Add<BGMsource>(null, "BGM").BGM = Clips(8);
		if (name.StartsWith("TitleSceneNemo"))
		{
			Go(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
			JAManager manager = Add<JAManager>(null, "JAManager");
			manager.m_pCharSelectScript = Add<CharSelect>(null, "CharSelect");
			manager.m_pLeftMenu = Add<NGUIPanel>(null, "LeftMenu");
			Go(null, "JAPrefabMng", typeof(JAPrefabMng));
			ButtonDifficulty difficulty = Add<ButtonDifficulty>(null, "ButtonDifficulty");
			difficulty.checkMark = Go(difficulty.transform, "CheckMark");
			// The opening, with its weapon lock-on display (a Label_weaponA..D under each weapon).
			OpeningNemo opening = Add<OpeningNemo>(null, "OpeningNemo");
			opening.m_pRockOnRoot_Src = Add<RockOnRoot>(opening.transform, "RockOnRoot");
			opening.m_pRockOnRoot_Src.m_pRockOn_Src = "ABCD".Select(c => Go(opening.m_pRockOnRoot_Src.transform, "RockOn" + c + "/Label_weapon" + c, typeof(TweenAlpha)).transform.parent.gameObject).ToArray();
			return;
		}
		// An Abyss room: the room, its mobs' manager and its exit door ahead of the player, with the door's wing, light and collider (a wall across the way just past the level's trigger at the door).
		if (new[] { "RandomDungeon", "RandomElimination", "Shelter", "BossRoom" }.Contains(name))
		{
			Transform door = Go(null, "Exit/door").transform;
			Add<BoxCollider>(door.parent, "trigger").isTrigger = true;
			door.parent.Find("trigger").gameObject.AddComponent<ExitTrigger>();
			Go(door, "wing", typeof(Animation));
			BoxCollider wall = Add<BoxCollider>(door, "collider");
			wall.center = new Vector3(0f, 1f, 0.7f);
			wall.size = new Vector3(10f, 2f, 0.2f);
			Go(door, "light", typeof(Light));
			door.parent.position = Vector3.forward * 4f;
			Go(null, "RandomStage", typeof(RandomStage));
			Go(null, "Mobs", typeof(MobsManager));
		}
		if (name == "Stage1-3")
		{
			Transform stage = new GameObject(name).transform;
			Go(stage, "Leviathan", typeof(Leviathan));
			Go(stage, "LeviathanWarningFish", typeof(LeviathanWarningFish));
		}
		// What a stage's own script does once it is loaded.
		player.StartAutoPlay("defaultStart");
	}
}
