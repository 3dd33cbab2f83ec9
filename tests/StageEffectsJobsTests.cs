using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs J49–J53: camera and screen effects, sound, PvP, spawn gates and mobs, the licence result; on a stage (or the title) reached through the start.
public class StageEffectsJobsTests
{
	// A private method of the player, as its own callers reach it.
	static object Call(object o, string method, params object[] args)
	{
		return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
	}

	static void Near(float expected, float actual, float within = 1e-3f)
	{
		Assert.True(Mathf.Abs(expected - actual) < within, "expected " + expected + ", got " + actual);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void J49_ZoomShakeFlashesAndBlackCover()
	{
		shooterRoot p = Play.Stage(0);
		Transform center = p.cameraCenter, cam = center.Find("Camera");
		// A hit zooms in toward 15 and then back to the resting distance.
		Call(p, "StartZoomCamera");
		Host.RunSeconds(0.4f);
		Assert.InRange(center.localPosition.z, 15f, 16.5f);
		Host.RunSeconds(2f);
		Assert.Equal(p.cameraCenterDistance, center.localPosition.z);
		// ZoomCameraSimple stops a running zoom by name and ends on its own length.
		Call(p, "StartZoomCamera");
		p.StartCoroutine(p.ZoomCameraSimple(30f, 20f, 0.5f));
		Host.RunSeconds(3f);
		Assert.Equal(30f, center.localPosition.z);
		// Shakes move the camera and put it back.
		Vector3 rest = cam.localPosition;
		p.StartCoroutine(p.ShakeScreen(1f, 0.3f));
		Host.RunFrames(2);
		Near(0.3f, (cam.localPosition - rest).magnitude, 0.21f);
		Host.RunSeconds(0.5f);
		Assert.Equal(rest, cam.localPosition);
		p.StartCoroutine(p.ShakeScreenInc(2f, 1f));
		Host.RunSeconds(0.5f);
		Near(0.5f, (cam.localPosition - rest).magnitude);
		Host.RunSeconds(1f);
		Assert.Equal(rest, cam.localPosition);
		// Flash A: orange 0.1 s after the explosion, fading for 2 s; B fades white from 0.5; C keeps 0.5, then fades.
		p.MeetExplosion();
		Host.RunSeconds(0.15f);
		Assert.True(p.flashScreen.enabled);
		Near(0.4f, p.flashScreen.color.a);
		Near(0.8f, p.flashScreen.color.g);
		Host.RunSeconds(2.3f);
		Assert.False(p.flashScreen.enabled);
		p.StartCoroutine(p.FlashScreenB(1f));
		Host.RunSeconds(0.5f);
		Assert.True(p.flashScreen.enabled);
		Near(0.25f, p.flashScreen.color.a, 0.02f);
		Host.RunSeconds(0.6f);
		Assert.False(p.flashScreen.enabled);
		p.StartFlashScreenC(0.5f, 1f);
		Host.RunSeconds(0.4f);
		Assert.Equal(new Color(1f, 1f, 1f, 0.5f), p.flashScreen.color);
		Host.RunSeconds(0.6f);
		Near(0.25f, p.flashScreen.color.a, 0.04f);
		Host.RunSeconds(0.6f);
		Assert.False(p.flashScreen.enabled);
		// The black cover fades on real time to its alpha and goes when clear.
		p.StartBlackScreen(3, 1f, 2f);
		Host.RunSeconds(0.25f);
		Near(0.5f, p.screenCover.alpha, 0.05f);
		Host.RunSeconds(0.3f);
		Assert.True(p.screenCover.alpha == 1f && p.screenCover.depth == 3 && p.screenCover.gameObject.activeSelf);
		p.StartBlackScreen(1, 0f, 2f);
		Host.RunSeconds(0.6f);
		Assert.False(p.screenCover.gameObject.activeSelf);
	}

	[Fact]
	public void J49_BossAndCutsceneCameraPivots()
	{
		shooterRoot p = Play.Stage(0);
		Transform boss = new GameObject("Boss").transform, between = new GameObject("BetweenPosition").AddComponent<BetweenPosition>().transform;
		boss.position = new Vector3(0f, 1f, 40f);
		SimpleFollow root = p.followingCameraRoot;
		p.SetCameraFollow("Boss");
		Assert.True(root.theTarget == boss && root.offset == Vector3.up && p.followingCameraRootIsOutControlled && !p.cameraPivotisOutControlled);
		// Between the player and the boss, at the ratio; the camera root follows it.
		p.SetCameraPivotForBossRatio("Boss", 0.25f);
		Host.RunSeconds(4f);
		Assert.True(root.theTarget == between && p.cameraPivotisOutControlled);
		Near(10f, between.position.z, 0.01f);
		Near(10f, root.transform.position.z, 0.1f);
		p.StartCoroutine(p.RotateCameraPivot(300f, 0.5f));
		Host.RunSeconds(0.6f);
		Near(new Vector3(300f, 180f, 0f), p.cameraPivot.eulerAngles);
		// A Y spin turns once and comes back; RotateCameraPivot2 gives back the rotation and the control flag.
		p.StartCoroutine(p.RotateCameraPivotY(0f, 1f));
		Host.RunSeconds(0.5f);
		Assert.True(p.RotatingCamera);
		Near(0f, p.cameraPivot.eulerAngles.y, 6f);
		Host.RunSeconds(0.6f);
		Assert.False(p.RotatingCamera);
		Near(new Vector3(300f, 180f, 0f), p.cameraPivot.eulerAngles);
		p.cameraPivotisOutControlled = false;
		p.StartCoroutine(p.RotateCameraPivot2(90f, 0.5f, true));
		Host.RunSeconds(0.25f);
		Assert.True(p.cameraPivotisOutControlled && p.cameraPivot.eulerAngles.y > 190f);
		Host.RunSeconds(0.3f);
		Assert.False(p.cameraPivotisOutControlled);
		Near(0f, Quaternion.Angle(Quaternion.Euler(300f, 180f, 0f), p.cameraPivot.rotation), 0.1f);
		// After Leviathan's show the camera looks at it for 10 s, then back at the player.
		p.goLeviathan = boss.gameObject;
		p.StartCoroutine(p.ComeBackCameraPivot());
		Host.RunSeconds(1f);
		Assert.True(root.theTarget == boss && root.offset == Vector3.up * 5f);
		Host.RunSeconds(10f);
		Assert.True(root.theTarget == p.transform.Find("ShootPivot") && root.offset == Vector3.zero);
		p.SwapCameraRootAnchor(true);
		Assert.True(root.theTarget == p.myScouter.transform && root.smoothFollow == 0f);
		p.SwapCameraRootAnchor(false);
		Assert.True(root.theTarget == p.mySBPC.chestBoneTransform && root.smoothFollow == 3f && !p.followingCameraRootIsOutControlled);
		p.QuickSetCameraPivotForLeviathan();
		Assert.True(root.theTarget == between && between.GetComponent<BetweenPosition>().pivotBTransform == boss && p.cameraCenter.localPosition.z == 22.3f);
		p.QuickSetCameraPivotForApache();
		Near(new Vector3(0f, 180f, 0f), p.cameraPivot.eulerAngles);
		Assert.True(Camera.main.transform.parent == p.cameraCenter && Camera.main.transform.localPosition == new Vector3(0f, 4f, 0f));
	}

	static GameObject Item(Vector3 at, int code)
	{
		GameObject item = new GameObject("ItemSpawn");
		item.AddComponent<ItemSpawn>();
		item.AddComponent<TriggerDo>().itemCode = code;
		item.transform.position = at;
		return item;
	}

	[Fact]
	public void J49_WallsTurnsPlacementAndItemSweep()
	{
		shooterRoot p = Play.Stage(0);
		new GameObject("FOWSystem").AddComponent<FOWSystem>();
		Transform wall = new GameObject("Wall").transform, gate = new GameObject("Gate").transform;
		p.myAudio_effect.played.Clear();
		// A wall slides its offset over a second with a sound, and the fog grid learns where it stands.
		p.StartCoroutine(p.MoveWall("Wall", 0f, 2f, 0f));
		p.StartCoroutine(p.MoveWallObjectDelay(gate.gameObject, 0f, 0f, 3f, 0.5f));
		Host.RunFrames(1);
		Assert.Equal(new[] { p.audioClips[44], p.audioClips[16] }, p.myAudio_effect.played);
		Host.RunSeconds(0.6f);
		Assert.Equal(p.audioClips[44], p.myAudio_effect.played.Last());
		Host.RunSeconds(1.1f);
		Near(new Vector3(0f, 2f, 0f), wall.localPosition);
		Near(new Vector3(0f, 0f, 3f), gate.localPosition);
		Assert.Equal(2f, GameObject.Find("FOWSystem").GetComponent<FOWSystem>().heights[64, 64]);
		// Autoplay turns (the player out of control, as in a cutscene): to a flattened direction, then toward a point.
		p.OutControl(true);
		p.StartCoroutine(p.AutoPlayRotate(new Vector3(1f, 5f, 0f), 0.5f));
		Host.RunSeconds(0.6f);
		Near(Vector3.right, p.transform.forward);
		p.SetMyTransform(new Vector3(2f, 1f, 3f), 180f);
		Assert.True(p.transform.position == new Vector3(2f, 1f, 3f));
		Near(-Vector3.forward, p.transform.forward);
		p.StartCoroutine(p.AutoPlayRotateTo(new Vector3(2f, 3f, 10f), 0.5f));
		Host.RunSeconds(0.6f);
		Near(Vector3.forward, p.transform.forward);
		// The sweep takes an item within 15 units and leaves one farther off.
		int hearts = p.DemonHeart;
		GameObject near = Item(p.transform.position + Vector3.forward * 5f, 1);
		p.StartCoroutine(p.GetAllItems());
		Host.RunSeconds(0.6f);
		Assert.True(near == null && p.DemonHeart == hearts + 1);
		GameObject far = Item(p.transform.position + Vector3.forward * 20f, 1);
		Host.RunSeconds(2f);
		Assert.True(far != null && p.DemonHeart == hearts + 1);
	}

	[Fact]
	public void J50_BGMFadesAndSoundFade()
	{
		shooterRoot p = Play.Stage(0);
		AudioSource bgm = p.myAudio_BGM;
		AudioClip[] clips = GameObject.Find("BGM").GetComponent<BGMsource>().BGM;
		// The scene's clip n plays and its volume rises to the maximum over the delay.
		p.StartBGMFadeIn(3, 1f, 0.8f);
		Host.RunSeconds(0.5f);
		Assert.True(bgm.clip == clips[3] && bgm.played.Last() == clips[3] && bgm.isPlaying);
		Near(0.4f, bgm.volume, 0.02f);
		Host.RunSeconds(0.6f);
		Assert.Equal(0.8f, bgm.volume);
		// A fade-out halves it midway and stops the music at full volume for the next clip.
		p.StartBGMFadeOut(1f);
		Host.RunSeconds(0.5f);
		Near(0.4f, bgm.volume, 0.02f);
		Host.RunSeconds(0.6f);
		Assert.True(!bgm.isPlaying && bgm.volume == 1f);
		// A fade-in stops a running fade-out; a newer fade-in takes over from an older one.
		p.StartBGMFadeOut(1f);
		Host.RunSeconds(0.3f);
		p.StartBGMFadeIn(1, 2f, 1f);
		Host.RunSeconds(0.2f);
		p.StartBGMFadeIn(2, 0.5f, 0.6f);
		Host.RunSeconds(2f);
		Assert.True(bgm.isPlaying && bgm.clip == clips[2] && bgm.volume == 0.6f);
		// SoundFade moves the listener's volume at speed per second.
		p.StartCoroutine(p.SoundFade(0f, 2f));
		Host.RunSeconds(0.25f);
		Near(0.5f, AudioListener.volume, 0.03f);
		Host.RunSeconds(0.3f);
		Assert.Equal(0f, AudioListener.volume);
		p.StartCoroutine(p.SoundFade(1f, 4f));
		Host.RunSeconds(0.3f);
		Assert.Equal(1f, AudioListener.volume);
	}

	// What the PvP scene holds: the scoreboard, two bots (the friend and PvPBotA, 8 ahead and aiming at the player, each with its aim point and a
	// gun in hand) and the random floor.
	static Gun PvPScene(shooterRoot p)
	{
		PvPScore score = new GameObject("PvPScore").AddComponent<PvPScore>();
		score.labels = Enumerable.Range(0, 4).Select(i => new GameObject("Label" + i).AddComponent<UILabel>()).ToArray();
		Transform bots = new GameObject("PvPBots").transform;
		Gun gun = null;
		foreach (string name in new[] { "PvPBotFriend", "PvPBotA" })
		{
			PvPBot bot = new GameObject(name).AddComponent<PvPBot>();
			bot.transform.parent = bots;
			bot.isFriend = name == "PvPBotFriend";
			bot.myNickName = "Nick" + name.Substring(6);
			new GameObject("AimPoint").AddComponent<AimPointOfMob>().transform.parent = bot.transform;
			gun = new GameObject("Gun").AddComponent<Gun>();
			gun.transform.parent = bot.transform;
			gun.transform.localPosition = Vector3.up * 1.2f;
			gun.myPvPBot = bot;
			gun.damageMin = 5000f;
			gun.baseShootDelay = 0.5f;
			gun.shootAccuracy = 1f;
		}
		gun.myPvPBot.transform.position = new Vector3(0f, 0f, 8f);
		gun.myPvPBot.myTarget = p.transform;
		bots.gameObject.AddComponent<PvPBotsManager>();
		new GameObject("RandomStage").AddComponent<RandomStage>();
		Host.RunFrames(1);
		return gun;
	}

	static string Message() { return GameObject.Find("Label_message").GetComponent<UILabel>().text; }

	[Fact]
	public void J51_PvPDeathsTakeLivesCountKillsRespawnAndTheLastEndsTheMatch()
	{
		shooterRoot p = Play.Title();
		p.PvPStart(new[] { "A", "B" }, new[] { 3, 4 });
		Host.RunSeconds(6f);
		Assert.True(Application.loadedLevelName == "PvP" && p.pvpNames[1] == "B" && p.pvpLevels[1] == 4);
		Gun gunA = PvPScene(p);
		for (int death = 1; death <= 2; death++)
		{
			// PvPBotA's gun shoots the player dead (after three immortal seconds once revived); its shot marks it as the killer.
			for (int i = 0; i < 640 && !p.isDead; i++) Host.RunFrames(1);
			Assert.True(p.isDead && PvPScore.oneThis.scores[0] == 3 - death && PvPScore.oneThis.kills[2] == death);
			Assert.True(PvPScore.oneThis.labels[0].text == (3 - death) + " / 0" && PvPScore.oneThis.labels[2].text == "0 / " + death);
			Assert.StartsWith("[FF0000]NickA[-] killed [00FF00]", Message());
			Assert.EndsWith(death == 1 ? "\n" : "\n[FF0000]NickA[-]: double kill", Message().Replace("\r", ""));
			Host.RunSeconds(3.1f);
			Assert.False(p.isDead);
			Assert.True(p.hitPoint > 0f && Vector3.Distance(p.transform.position, gunA.myPvPBot.transform.position) > 10f);
		}
		// The last life: the lose message, then back to the title.
		for (int i = 0; i < 640 && !p.isDead; i++) Host.RunFrames(1);
		Host.RunSeconds(2.5f);
		Assert.Equal("You lose.", Message());
		Host.RunSeconds(8f);
		Assert.Equal("TitleSceneNemo_01", Application.loadedLevelName);
	}

	[Fact]
	public void J51_PvPMenuAndAWin()
	{
		shooterRoot p = Play.Title();
		// The title's pop-up holder (in the title scene); the PvP menu goes under it and the title menu fades out.
		new GameObject("Pop_Offset");
		p.StartPvpMenu();
		Host.RunFrames(1);
		Assert.True(GameObject.Find("Pop_Offset/prf_PvPMenu(Clone)") != null && !p.panel_TitleMenuA.isInputable);
		p.PvPStart(new[] { "A" }, new[] { 1 });
		Host.RunSeconds(6f);
		p.StartPvPEnd(true);
		Host.RunSeconds(2.5f);
		Assert.True(!p.isOnStage && Message() == "You win!");
		Assert.Equal(GameObject.Find("BGM").GetComponent<BGMsource>().BGM[1], p.myAudio_BGM.clip);
		Host.RunSeconds(8f);
		Assert.Equal("TitleSceneNemo_01", Application.loadedLevelName);
	}

	// The stage's "Mobs" with its gate manager and gates.
	static MobSpawnGate[] Gates(params theOne.GOCode[] codes)
	{
		Transform mobs = new GameObject("Mobs").transform;
		MobSpawnGate[] gates = codes.Select(code => new GameObject("Gate").AddComponent<MobSpawnGate>()).ToArray();
		for (int i = 0; i < gates.Length; i++)
		{
			gates[i].itemCode = codes[i];
			gates[i].transform.parent = mobs;
			gates[i].transform.position = new Vector3(i * 3f, 0f, 5f);
		}
		mobs.gameObject.AddComponent<MobSpawnGateManager>();
		return gates;
	}

	[Fact]
	public void J52_ClosingGatesShrinksThemGivesExperienceAndItemsAndQueuesSpawns()
	{
		shooterRoot p = Play.Stage(0);
		MobSpawnGate[] gates = Gates(theOne.GOCode.itemCaseC, theOne.GOCode.randomKeyA, theOne.GOCode.none, theOne.GOCode.none, theOne.GOCode.none);
		GameObject keySign = new GameObject("effect_keySign(Clone)");
		keySign.transform.parent = p.transform;
		p.StartCoroutine(p.RepeatCheckGatesSpawn(0f));
		int exp = p.experiencePoint;
		p.StartCloseSpawnGate(gates[0]);
		p.StartCloseSpawnGate(gates[1]);
		Host.RunSeconds(3.5f);
		Assert.True(p.playingActionName == "CloseSpawnGate" && p.closingSpawnGate == gates[0] && p.MobSpawnQueue == 0);
		Assert.InRange(gates[0].transform.localScale.x, 0.7f, 0.8f);
		Host.RunSeconds(2.5f);
		// The gate is gone, the manager holds the rest, experience 100 + 10 a stage level, and its item (a random drop) drops on the player, who takes it.
		Assert.True(gates[0] == null && MobSpawnGateManager.oneThis.myMobSpawnGates.Length == 4);
		Assert.Equal(exp + 100 + 10 * p.NowStageLevel, (int)p.experiencePoint);
		string icon = theOne.oneThis.oneUIRoot.transform.GetChild(0).Find("GameUI/Panel_ItemMessage/Center/Sprite_icon").GetComponent<UISprite>().spriteName;
		Assert.True(GameObject.Find("itemCaseC(Clone)") == null && new[] { "icon_Bullet", "icon_Grenade", "Item_Heart_03", "Icon_Magazine", "Icon_Cross" }.Contains(icon));
		Assert.NotNull(GameObject.Find("HolyFireStrike"));
		Host.RunSeconds(1.2f);
		Assert.True(p.playingActionName == "" && p.MobSpawnQueue == 1);
		// A key gate also hides the key sign; the JH close is a plain coroutine that drops nothing.
		p.StartCloseSpawnGate(gates[1]);
		Host.RunSeconds(7f);
		Assert.True(gates[1] == null && !keySign.activeSelf && GameObject.Find("randomKeyA(Clone)") == null && p.haveKeysCount == 1);
		p.StartCloseSpawnGateJH(gates[2]);
		Host.RunSeconds(1.5f);
		Assert.True(p.playingActionName == "" && gates[2].transform.localScale.x < 1f);
		Host.RunSeconds(4.5f);
		Assert.True(gates[2] == null && p.closingSpawnGate == null && p.experiencePoint == exp + 3 * (100 + 10 * p.NowStageLevel));
		Assert.Equal(2, p.MobSpawnQueue);
	}

	// The fog's colour within 0.01 (its last fade step stops short of the goal).
	static bool Fog(Color c)
	{
		Color f = RenderSettings.fogColor;
		return Mathf.Abs(f.r - c.r) + Mathf.Abs(f.g - c.g) + Mathf.Abs(f.b - c.b) < 0.01f;
	}

	[Fact]
	public void J52_AbyssGatesFogAndScoreMobSpawnsAndBossLoot()
	{
		shooterRoot p = Play.Stage(0);
		p.GameMode = shooterRoot.ENUMgameMode.Abyss;
		MobSpawnGate[] gates = Gates(theOne.GOCode.none, theOne.GOCode.none, theOne.GOCode.none, theOne.GOCode.none);
		Color fog = RenderSettings.fogColor, red = new Color(0.3607f, 0.2314f, 0.2118f);
		int score = p.AbyssScore;
		// In Abyss the fog reddens as gates close (from the original at 8 gates), and a close scores 5.
		p.StartCoroutine(p.RepeatCheckGatesSpawnAbyss(0f));
		Host.RunSeconds(1.2f);
		Assert.True(p.MobSpawnQueue == 1 && Fog(Color.Lerp(red, fog, 0.5f)));
		p.StartCloseSpawnGate(gates[0]);
		Host.RunSeconds(8f);
		Assert.True(p.AbyssScore == score + 5 && Fog(Color.Lerp(red, fog, 3f / 8f)));
		UnityEngine.Object.Destroy(gates[1].gameObject);
		Host.RunSeconds(1.2f);
		Assert.Equal(2, p.MobSpawnQueue);
		// A random mob 16 to 20 away in group 1, until the group is full.
		GameObject manager = new GameObject("MobsManager");
		manager.SetActive(false);
		manager.AddComponent<MobsManager>().groupSizes = new[] { 0, 2 };
		manager.SetActive(true);
		new GameObject("RandomStage").AddComponent<RandomStage>().size = new Vector3(100f, 0f, 100f);
		GameObject zombie = new GameObject("Zombie");
		zombie.AddComponent<Mob>();
		zombie.SetActive(false);
		for (int i = 0; i < 2; i++)
		{
			Mob mob = (Mob)Call(p, "RandomSpawnMob", zombie);
			Vector3 away = mob.transform.position - p.transform.position;
			Assert.True(mob.gameObject.activeSelf && mob.indexNumber == i && mob.isInitiallyHostile && away.y == 0f);
			Assert.InRange(away.magnitude, 16f, 20f);
		}
		Assert.Null(Call(p, "RandomSpawnMob", zombie));
		// Boss loot: item case D or C at the spot.
		for (int i = 0; i < 8; i++) p.SpawnItemCaseFromBoss(new Vector3(1f, 2f, 3f));
		foreach (string loot in new[] { "itemCaseC(Clone)", "itemCaseD(Clone)" })
			Assert.True(GameObject.Find(loot).transform.position == new Vector3(1f, 2f, 3f));
	}

	[Fact]
	public void J53_LicensedSetsValidAnyOtherResultShowsLicenseFailedAndQuits()
	{
		shooterRoot p = Play.Title();
		// QuitTimer marks the check done only when valid; a licensed result makes it valid.
		p.Valid = false;
		p.LicenseCheck = false;
		p.StartCoroutine("QuitTimer");
		Assert.False(p.LicenseCheck);
		p.LicenseRequestResult(AN_LicenseRequestResult.LICENSED);
		Assert.True(p.Valid && p.LicenseCheck);
		p.LicenseCheck = false;
		p.StartCoroutine("QuitTimer");
		Assert.True(p.LicenseCheck);
		// Any other result leaves it invalid, shows the dialog from MainText 66 and 57, and quits as it closes.
		p.Valid = false;
		string log = Play.Log(() =>
		{
			p.LicenseRequestResult(AN_LicenseRequestResult.NOT_LICENSED);
			Assert.False(Host.QuitRequested);
			Host.RunFrames(1);
		});
		Assert.Contains("AndroidMessage: License Failed | License check failed. The game will close. [OK]", log);
		Assert.True(Host.QuitRequested && !p.Valid && p.LicenseCheck);
	}
}
