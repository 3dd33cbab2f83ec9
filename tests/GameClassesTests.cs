/*
 * Tests build small object graphs by hand or through Play.Stage, advance them with Host.RunFrames
 * and Host.RunSeconds, and assert on public fields or on private ones read and written through
 * Play's Get and Set. Every test begins with Host.Reset, directly or through Play.Stage, because
 * Host holds one static scene, clock and input state shared by all tests. Helpers such as Root,
 * Rooms, Azazel, AimPoints and Scout each build only the objects the tested components look up.
 * Frame counts in each test follow the order of Host.Frame: Start, FixedUpdate, Update,
 * coroutines, LateUpdate, OnGUI, then destroys and pending level loads.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Play;

// Jobs J13, J14, J19–J24: the root, the dialog, the boss room and strengths, and the player's and enemies' small parts on the stand-in's loop.
public class GameClassesTests
{
	static GameObject Go(string name, bool active, Transform parent = null)
	{
		// The parent is set before SetActive, so the flag applies to the object already in its
		// hierarchy. When active is false, components added later get no Awake until the object or
		// an ancestor is activated, since Host.Awake wakes only components on active objects.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	// What the code looks up: theOne (awoken) with its UI root, and the player, kept inactive so that only the test drives it.
	static shooterRoot Root()
	{
		// theOne starts inactive so that its two references are filled in before its Awake runs at
		// the SetActive below.
		GameObject one = Go("theOne", false);
		theOne root = one.AddComponent<theOne>();
		root.oneUIRoot = Go("UI Root", true).AddComponent<UIRoot>();
		// The shooterRoot object keeps its own flag false, so Host.Activate skips it when the
		// parent turns on and its behaviour receives no frame messages.
		root.oneShooterRoot = Go("shooterRoot", false, one.transform).AddComponent<shooterRoot>();
		one.SetActive(true);
		return root.oneShooterRoot;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Passes when the two vectors are less than 0.001 apart; the failure message shows both.
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void J13_RootIsTheNewestAndOutlivesSceneLoadsWithItsUI()
	{
		Host.Reset();
		shooterRoot first = Root();
		// A root object not marked to survive loads; the load below is expected to destroy it, so
		// it compares equal to null.
		GameObject loose = Go("Stage", true);
		shooterRoot second = Root();
		Assert.Same(second, theOne.oneThis.oneShooterRoot);
		Application.LoadLevel("Stage1");
		// LoadLevel takes effect in Application.LoadPending at the end of a frame, so one frame
		// must run before the checks.
		Host.RunFrames(1);
		Assert.True(loose == null && first != null && theOne.oneThis.oneUIRoot != null);
		// With true the y part is dropped: (3,5,4) becomes (3,0,4), length 5, giving (0.6,0,0.8).
		// With false all three are kept: the length is √(9+25+16) = √50.
		Near(new Vector3(0.6f, 0f, 0.8f), theOne.SetDirection(new Vector3(3f, 5f, 4f), true));
		Near(new Vector3(3f, 5f, 4f) / Mathf.Sqrt(50f), theOne.SetDirection(new Vector3(3f, 5f, 4f), false));
	}

	[Fact]
	public void J14_DialogAnswersYesOrNoOnceAndSetsTheMenuDepth()
	{
		Host.Reset();
		shooterRoot shrt = Root();
		GameObject go = Go("CheckBoxObject", false);
		UICheckBoxPanel box = go.AddComponent<UICheckBoxPanel>();
		box.Title = go.AddComponent<UILabel>();
		box.MainText = Go("Text", true, go.transform).AddComponent<UILabel>();
		// The third argument true shows the panel; the later SetUp with false at the end leaves it
		// hidden.
		box.SetUp("Quit", "Really?", true);
		Host.RunFrames(1);
		Assert.True(go.activeSelf && box.Title.text == "Quit" && box.MainText.text == "Really?");
		Assert.Equal(1, Get(shrt, "MenuDepth"));
		// Result codes as the asserts use them: 0 before an answer, 1 after Button_Yes, 2 after
		// Button_No.
		Assert.Equal(0, box.GetResult());
		box.Button_Yes();
		Assert.Equal(0, Get(shrt, "MenuDepth"));
		Assert.Equal(1, box.GetResult());
		Assert.False(go.activeSelf);
		box.SetUp("Quit", "Sure?", true);
		box.Button_No();
		Assert.Equal(2, box.GetResult());
		Assert.False(go.activeSelf);
		box.Show();
		Assert.True(go.activeSelf && (int)Get(shrt, "MenuDepth") == 1);
		box.Hide();
		Assert.True(!go.activeSelf && (int)Get(shrt, "MenuDepth") == 0);
		box.Show();
		// Reset on a shown panel clears both the answer and the menu depth it raised.
		box.Reset();
		Assert.True(box.GetResult() == 0 && (int)Get(shrt, "MenuDepth") == 0);
		box.SetUp("A", "B", false);
		Assert.False(go.activeSelf);
	}

	// Four rooms of three sets; which sets are left.
	static int[] Rooms()
	{
		// Each room gets three inactive sets. After one frame every room must hold exactly one
		// surviving set, which must be active. The returned array gives the surviving index for
		// each room.
		GameObject[][] sets = new GameObject[4][];
		for (int r = 0; r < 4; r++)
		{
			sets[r] = new[] { Go("A", false), Go("B", false), Go("C", false) };
			Go("BossRoom", true).AddComponent<BossRoom>().sets = sets[r];
		}
		Host.RunFrames(1);
		foreach (GameObject[] s in sets)
			Assert.True(s.Count(g => g != null) == 1 && s.Single(g => g != null).activeSelf);
		return sets.Select(s => Array.FindIndex(s, g => g != null)).ToArray();
	}

	[Fact]
	public void J19_BossRoomKeepsTheLastSetOrARandomOneInAbyss()
	{
		Host.Reset();
		shooterRoot shrt = Root();
		Set(shrt, "GameMode", shooterRoot.ENUMgameMode.Normal);
		// In Normal mode every room keeps its last set, index 2.
		Assert.Equal(new[] { 2, 2, 2, 2 }, Rooms());
		Set(shrt, "GameMode", shooterRoot.ENUMgameMode.Abyss);
		// Host.Reset sets Random.seed to 0, so the random picks in Abyss mode come out the same on
		// every run. This check therefore gives the same result each time.
		Assert.Contains(Rooms(), i => i != 2);
	}

	static GameObject Prefab<T>(string name = "prefab") where T : Component
	{
		// Built inactive so the template's components are never woken; only their fields are read
		// and rewritten.
		GameObject go = Go(name, false);
		go.AddComponent<T>();
		return go;
	}

	// The Azazel boss on go, with the prefabs whose damage its Start rewrites, as its level holds them.
	internal static BossAzazel Azazel(GameObject go)
	{
		BossAzazel bb = go.AddComponent<BossAzazel>();
		bb.laserTrailExplosion0 = Go("laser", false);
		// Placed as a child named "realProjectile" because the damage check later finds it by that
		// name under the laser prefab.
		Prefab<ProjectileHit_BossAzazel>("realProjectile").transform.parent = bb.laserTrailExplosion0.transform;
		bb.projectile0 = Prefab<ProjectilePop>();
		bb.projectile0.GetComponent<ProjectilePop>().pop0 = Prefab<ProjectileHitBounce>();
		bb.stone0 = Prefab<BossAzazelStone>();
		return bb;
	}

	[Fact]
	public void J20_BossStrengthFollowsTheLevelAndReachesThePrefabs()
	{
		Host.Reset();
		shooterRoot shrt = Root();
		Set(shrt, "GameMode", shooterRoot.ENUMgameMode.Abyss);
		Set(shrt, "HardMode", true);
		Set(shrt, "NowStageLevel", 50);
		GameObject go = Go("Azazel", false);
		BossAzazel bb = Azazel(go);
		go.SetActive(true);
		Host.RunFrames(1);
		// Abyss level 50 counts as 40.
		Assert.True(bb.hitPointMax == 70000f && bb.hitPoint == 70000f && bb.damage_bigLaser == 35f);
		Assert.Equal(210f, bb.laserTrailExplosion0.transform.Find("realProjectile").GetComponent<ProjectileHit_BossAzazel>().damage);
		Assert.Equal(250f, bb.projectile0.GetComponent<ProjectilePop>().pop0.GetComponent<ProjectileHitBounce>().damage);
		BossAzazelStone stone = bb.stone0.GetComponent<BossAzazelStone>();
		Assert.True(stone.myDamage == 420f && stone.hitPointMax == 2400f);
		// With HardMode off, calling BossAzazelSet directly rewrites the live boss and the stone
		// prefab. The values drop from 70000 to 66666 hit points, stone damage from 420 to 200,
		// and stone hit points from 2400 to 2000.
		Set(shrt, "HardMode", false);
		BossAllParameter.BossAzazelSet(50);
		Assert.True(bb.hitPointMax == 66666f && stone.myDamage == 200f && stone.hitPointMax == 2000f);

		// No frame runs after this. The prefabs are filled in after AddComponent, and
		// BossDynamoSet is called directly to write their damage.
		BossDynamo bd = Go("Dynamo", true).AddComponent<BossDynamo>();
		bd.effect_railGunTrail0 = Prefab<ProjectileHit_BossDynamo>();
		bd.projectile_cluster0 = Prefab<ProjectileHit_BossDynamo>();
		bd.projectile_plasma0 = Prefab<ProjectileHitBounce>();
		bd.projectile_plasmaBig0 = Prefab<ProjectileHit>();
		// Abyss level 25 counts as 28 (the halving truncates toward zero).
		BossAllParameter.BossDynamoSet(25);
		Assert.True(bd.hitPointMax == 36000f && bd.BossExperiencePoint == 3000);
		Assert.Equal(152f, bd.effect_railGunTrail0.GetComponent<ProjectileHit_BossDynamo>().damage);
		Assert.Equal(64f, bd.projectile_cluster0.GetComponent<ProjectileHit_BossDynamo>().damage);
		Assert.Equal(152f, bd.projectile_plasma0.GetComponent<ProjectileHitBounce>().damage);
		Assert.Equal(260f, bd.projectile_plasmaBig0.GetComponent<ProjectileHit>().damage);
	}

	// The melee events' codes are seen where the actions take them: J32 (kicks) and J35 (MeleeB).
	[Fact]
	public void J21_FootstepsOnlyFromSpeedOneCappedSpacedAndNeverLoweringTheNoise()
	{
		shooterRoot p = Play.Stage();
		AudioSource audio = p.myAudio_effect;
		// Counts how many times the first clip in audioClips has been played on the effect source.
		Func<int> steps = () => audio.played.Count(c => c == p.audioClips[0]);
		// Runs up to 64 frames, one at a time, until that count changes. It returns whether a new
		// footstep sounded.
		Func<bool> step = () => { int n = steps(); for (int i = 0; i < 64 && steps() == n; i++) Host.RunFrames(1); return steps() > n; };
		// The walk clip starts on a step while the player is still below speed 1: no sound.
		Play.Do("stick L 0 1");
		Play.Do("seconds 0.3");
		Assert.Equal(0, steps());
		// A tumble ends into the walk clip on a step at speed 3: 0.8, capped at 0.75, and the tumble's noise stays.
		Assert.True(step());
		// Holding E for a single frame starts the tumble.
		Play.Do("key E down");
		Host.RunFrames(1);
		Play.Do("key E up");
		Assert.True(step());
		Assert.True(p.isTumbling == false && p.moveSpeed == 3f && audio.oneShotVolume == 0.75f);
		Assert.True(p.wannaNoiseRange > 4.5f);
		// Locking on right on a step restarts the clip in shoot mode, whose step comes within 0.1 s: not played.
		Assert.True(step());
		int played = steps();
		// Pressing Return for one frame switches to shoot mode. The assert after it expects no
		// extra footstep.
		Play.Do("key Return down");
		Host.RunFrames(1);
		Play.Do("key Return up");
		Assert.True(p.isShootMode && steps() == played);
		Assert.True(step());
	}

	// The player's three aim points and the head pivot, whose parent sits at (0,1,0).
	static AimPoint[] AimPoints(shooterRoot shrt)
	{
		// The pivot object stays inactive under an active AimPivot moved to (0,1,0). That parent
		// position is the origin the expected aims are measured from.
		GameObject pivot = Go("Pivot(H)", false, Go("AimPivot", true).transform);
		pivot.transform.parent.position = Vector3.up;
		Set(shrt, "rapvH", pivot.AddComponent<RealAimPointPivot>());
		AimPoint[] aps = new[] { "L", "R", "H" }.Select(n => Go("AimPoint(" + n + ")", true).AddComponent<AimPoint>()).ToArray();
		Set(shrt, "apL", aps[0]);
		Set(shrt, "apR", aps[1]);
		Set(shrt, "apH", aps[2]);
		return aps;
	}

	/// <summary>
	/// Reads the private aimPosition field.
	/// </summary>
	static Vector3 Aim(AimPoint ap) { return (Vector3)Get(ap, "aimPosition"); }

	[Fact]
	public void J22_AimPointsTakeTheirModeByPriority()
	{
		Host.Reset();
		shooterRoot shrt = Root();
		AimPoint[] aps = AimPoints(shrt);
		AimPoint l = aps[0], r = aps[1], h = aps[2];
		Set(l, "isLatching", true);
		Set(l, "latchingPosition", new Vector3(3f, 1f, 4f));
		Set(r, "isPading", true);
		Set(r, "padingPosition", new Vector3(0f, 1f, 5f));
		Host.RunFrames(1);
		// Without a character nothing moves.
		Assert.Equal(Vector3.one, Aim(l));
		Set(shrt, "mySBPC", Go("SBPC", false).AddComponent<SBPC>());
		Host.RunFrames(2);
		Near(new Vector3(3f, 1f, 4f), Aim(l));
		// The pading point (0,1,5) minus the pivot's parent (0,1,0) is (0,0,5), which normalizes
		// to (0,0,1).
		Near(new Vector3(0f, 0f, 1f), (Vector3)Get(r, "aimDirection"));
		// (0.3,0,0.9) points the same way as the sum of the two hands' directions: (0.6,0,0.8)
		// toward the latching point and (0,0,1) toward the pading point.
		Vector3 head = new Vector3(0.3f, 0f, 0.9f).normalized;
		Near(head, (Vector3)Get(h, "aimDirection"));
		// The head's aim is 4 units from the pivot's parent (0,1,0) along that direction.
		Near(Vector3.up + head * 4f, Aim(h));
		// Acting wins over pading: the offset from the body.
		r.actingPositionOffset = new Vector3(0f, 1f, -2f);
		Set(r, "isActing", true);
		Host.RunFrames(1);
		Near(new Vector3(0f, 1f, -2f), Aim(r));
		// Free of its own modes, a hand follows the latching one.
		Set(r, "isActing", false);
		Set(r, "isPading", false);
		Host.RunFrames(1);
		Near(new Vector3(3f, 1f, 4f), Aim(r));
		// Holding keeps the direction and moves with the body.
		Set(l, "isLatching", false);
		GameObject.Find("AimPivot").transform.position = new Vector3(2f, 1f, 0f);
		Host.RunFrames(1);
		// The hand keeps direction (0.6,0,0.8) and stays 4 units out, now measured from the moved
		// pivot at (2,1,0).
		Near(new Vector3(2f, 1f, 0f) + new Vector3(0.6f, 0f, 0.8f) * 4f, Aim(r));
	}

	[Fact]
	public void J22_ALockLeftOutsideLockModeIsReleasedOnce()
	{
		Host.Reset();
		shooterRoot shrt = Root();
		AimPoint r = AimPoints(shrt)[1];
		Set(shrt, "mySBPC", Go("SBPC", false).AddComponent<SBPC>());
		ShootableObject target = Go("Mob", true).AddComponent<ShootableObject>();
		target.transform.position = new Vector3(0f, 1f, 6f);
		Set(r, "lockedTarget", target);
		Host.RunFrames(1);
		Near(target.transform.position, Aim(r));
		Set(r, "isActing", true);
		// With acting on and lock-on testing set, the first frame keeps the target but clears the
		// flag. The frame after that releases the lock.
		Set(shrt, "isLockOnTesting", true);
		Host.RunFrames(1);
		Assert.True(Get(r, "lockedTarget") == target && !(bool)Get(shrt, "isLockOnTesting"));
		Host.RunFrames(1);
		Assert.Null(Get(r, "lockedTarget"));
	}

	[Fact]
	public void J23_BotPointSnapsAfterRetargetAndMobPointEasesByState()
	{
		Host.Reset();
		PvPBot bot = Go("Bot", true).AddComponent<PvPBot>();
		bot.myTarget = Go("Player", true).transform;
		bot.myTarget.position = new Vector3(5f, 0f, 5f);
		bot.timeTo_reTarget = 0.5f;
		AimPointOfMob botPoint = Go("AimPoint", true, bot.transform).AddComponent<AimPointOfMob>();
		Host.RunFrames(1);
		// After one frame the bot has found its aim point, which has left the bot's hierarchy and
		// sits at the origin.
		Assert.True(bot.myAimPointOfMob == botPoint && botPoint.transform.parent == null);
		Assert.Equal(Vector3.zero, botPoint.transform.position);
		Host.RunSeconds(0.5f);
		// When the 0.5 s retarget time is up, the point snaps to the target (5,0,5) raised by 1.
		Assert.Equal(new Vector3(5f, 1f, 5f), botPoint.transform.position);

		Mob mob = Go("Mob", true).AddComponent<Mob>();
		mob.theDestination = new Vector3(0f, 0f, 8f);
		mob.theTarget = bot.myTarget;
		AimPointOfMob point = Go("AimPoint", true, mob.transform).AddComponent<AimPointOfMob>();
		Host.RunFrames(1);
		// APState none: toward 2 ahead of the mob, at speed 4.
		Near(new Vector3(0f, 1f, 2f) * (4f / 64f), point.transform.position);
		Set(point, "currentAPState", 2);
		Vector3 from = point.transform.position;
		Host.RunFrames(1);
		// In state 2 the point moves 4/64 of the way toward the destination (0,0,8) raised by 1.
		Near(Vector3.Lerp(from, new Vector3(0f, 1f, 8f), 4f / 64f), point.transform.position);
		Set(point, "currentAPState", 7);
		Host.RunFrames(1);
		// In state 7 it jumps straight to the target raised by 1.
		Near(new Vector3(5f, 1f, 5f), point.transform.position);
	}

	// The start's scouter, registered and hidden, and the player's edge hints, hidden until the scouter flashes one.
	static Scouter Scout(out shooterRoot shrt, out TweenAlpha[] hints, params string[] args)
	{
		shrt = Play.Stage(0, args);
		// The first four widgets of jtjPanel are the edge hints. Each must start disabled with its
		// sprite fully transparent.
		hints = shrt.jtjPanel.wigets.Take(4).Select(w => w.GetComponent<TweenAlpha>()).ToArray();
		Assert.All(hints, t => Assert.True(!t.enabled && t.GetComponent<UISprite>().alpha == 0f));
		Scouter s = (Scouter)Get(shrt, "myScouter");
		Assert.True(s != null && !s.gameObject.activeSelf && s.myRect == shrt.transform);
		return s;
	}

	[Fact]
	public void J24_ScouterFollowsDragAndStickWithinItsSquareAndHidesOnRelease()
	{
		shooterRoot shrt;
		TweenAlpha[] hints;
		Scouter s = Scout(out shrt, out hints);
		Assert.True(s.Activate(new Vector2(640f, 360f), new Vector3(1f, 0f, 0f)));
		// A second Activate fails while the scouter is already shown, and the position stays where
		// the first call put it.
		Assert.False(s.Activate(Vector2.zero, new Vector3(9f, 0f, 9f)));
		Assert.Equal(new Vector3(1f, 0f, 0f), s.transform.position);
		// 20 units per screen width, opposite to the pointer.
		Input.SetMouseButton(0, true);
		Input.SetMousePosition(new Vector3(320f, 296f, 0f));
		Host.RunFrames(1);
		// The pointer moves (-320,-64) px from the centre. At 20/1280 units per pixel, reversed,
		// that is +5 on x and +1 on z: (6,0,1).
		Near(new Vector3(6f, 0f, 1f), s.transform.position);
		Input.SetMousePosition(new Vector3(0f, 0f, 0f));
		Host.RunFrames(1);
		// Dragging to (0,0) alone would give x 11 and z 5.625. The expected x of 7 shows the
		// square stopping it, and the third hint starts fading from 1 to 0.
		Near(new Vector3(7f, 0f, 5.625f), s.transform.position);
		Assert.True(hints[2].enabled && hints[2].from == 1f && hints[2].to == 0f && !hints[0].enabled && !hints[1].enabled && !hints[3].enabled);
		// The right stick adds 500 px a second.
		Input.SetMouseButton(0, false);
		Input.SetMousePosition(new Vector3(640f, 360f, 0f));
		InControl.InputManager.ActiveDevice.RightStickX.SetValue(-1f);
		Host.RunSeconds(0.5f);
		// 0.5 s at 500 px a second is 250 px. 250 × 20/1280 ≈ 3.9 units in the stick's direction
		// from x 1.
		Near(new Vector3(1f - 250f * 20f / 1280f, 0f, 0f), s.transform.position);
		InControl.InputManager.ActiveDevice.RightStickX.SetValue(0f);
		Host.RunFrames(1);
		Assert.False(s.gameObject.activeSelf);
		// A tester, as a test scene places one, follows the drag from its anchor at once, unactivated.
		Scouter tester = new GameObject("Tester").AddComponent<Scouter>();
		tester.isTester = true;
		tester.myRect = shrt.transform;
		Input.SetMouseButton(0, true);
		Input.SetMousePosition(new Vector3(64f, 32f, 0f));
		Host.RunFrames(3);
		// Three frames later it sits at the pointer (64,32) scaled by 20/1280 and negated:
		// (-1,0,-0.5).
		Near(new Vector3(-1f, 0f, -0.5f), tester.transform.position);
	}

	[Fact]
	public void J24_ScouterFollowsItsTouchUntilItEnds()
	{
		shooterRoot shrt;
		TweenAlpha[] hints;
		Scouter s = Scout(out shrt, out hints, "--platform", "Android");
		s.Activate(new Vector2(640f, 360f), Vector3.zero);
		// Binds the scouter to finger 0 before that touch is reported.
		s.scoutTouchFingerId = 0;
		Input.SetTouches(new Touch { position = new Vector2(1280f, 1000f), phase = TouchPhase.Moved });
		Host.RunFrames(1);
		// The touch is (640,640) px from the centre, which would move it 10 units back on each
		// axis. It stops at -7 on both, the same bound seen at x 7 above.
		Near(new Vector3(-7f, 0f, -7f), s.transform.position);
		Assert.True(hints[1].enabled && hints[0].enabled && !hints[2].enabled && !hints[3].enabled);
		Input.SetTouches(new Touch { position = new Vector2(1280f, 1000f), phase = TouchPhase.Ended });
		Host.RunFrames(1);
		Assert.True(s.scoutTouchFingerId == -1 && !s.gameObject.activeSelf);
		// Sneaking, finger 1 lands to scout while finger 0 holds the pad; then the pad's finger lifts first.
		Play.Do("key C down");
		Host.RunFrames(1);
		Play.Do("key C up");
		Host.RunSeconds(0.6f);
		Touch pad = new Touch { fingerId = 0, position = new Vector2(100f, 100f), phase = TouchPhase.Began };
		Input.SetTouches(pad);
		Host.RunFrames(1);
		pad.phase = TouchPhase.Stationary;
		// The pad's finger stays held while finger 1 begins at the screen centre.
		Input.SetTouches(pad, new Touch { fingerId = 1, position = new Vector2(640f, 360f), phase = TouchPhase.Began });
		Host.RunFrames(1);
		pad.phase = TouchPhase.Ended;
		Input.SetTouches(pad, new Touch { fingerId = 1, position = new Vector2(640f, 360f), phase = TouchPhase.Stationary });
		Host.RunFrames(1);
		// After the pad finger ends, the scouter must still be shown and must stay bound to finger
		// 1.
		Assert.True(s.gameObject.activeSelf && s.scoutTouchFingerId == 1);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(1280f, 1000f), phase = TouchPhase.Moved });
		Host.RunFrames(1);
		// Only x and z are checked; y is copied from the actual position.
		Near(new Vector3(-7f, s.transform.position.y, -7f), s.transform.position);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(1280f, 1000f), phase = TouchPhase.Ended });
		Host.RunFrames(1);
		Assert.True(s.scoutTouchFingerId == -1 && !s.gameObject.activeSelf);
	}
}
