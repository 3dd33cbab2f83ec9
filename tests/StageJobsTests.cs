using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Play;

// Jobs J31–J38: the player's moves, actions, aim, grenades, melee, sneak, hits and debuffs in a stage started from the title.
public class StageJobsTests
{
	// A number field of the player, plain or obscured.
	static float N(shooterRoot p, string f)
	{
		object v = Get(p, f);
		return v is ObscuredFloat ? (ObscuredFloat)v : v is ObscuredInt ? (ObscuredInt)v : Convert.ToSingle(v);
	}
	static bool B(shooterRoot p, string f) { return (bool)Get(p, f); }
	static void Frames(Func<bool> until) { for (int i = 0; i < 128 && !until(); i++) Host.RunFrames(1); }
	static void Key(string key) { Play.Do("key " + key + " down"); Host.RunFrames(1); Play.Do("key " + key + " up"); Host.RunFrames(1); }

	// A mob of the stage of 5000 hit points, placed as the start's mob command places it, facing the player.
	internal static Mob MakeMob(Vector3 at, Mob.MobType type = Mob.MobType.soldier)
	{
		Mob mob = Program.PlaceMob(at, 5000f, theOne.GOCode.none);
		mob.myMobType = type;
		return mob;
	}

	// A point of the world on the screen, as the start's click and touch commands take it.
	internal static string At(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		return s.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + s.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
	// A point on the ground the given distance ahead of the player as the camera looks.
	static Vector3 Ahead(shooterRoot p, float distance)
	{
		Vector3 f = Camera.main.transform.forward;
		f.y = 0f;
		return p.transform.position + f.normalized * distance;
	}

	// The Beast boss of its stage: its rush direction and the horn it bites with.
	static BossBeast Beast(Vector3 rush, Vector3 horn)
	{
		BossBeast beast = new GameObject("BossBeast").AddComponent<BossBeast>();
		beast.moveDirection = rush;
		beast.myHorn = new GameObject("Horn").transform;
		beast.myHorn.position = horn;
		Host.RunFrames(1);
		return beast;
	}

	// Runs until the model's clip raises a melee event and returns its MeleeEvent code, before the action takes it.
	static int MeleeEvent(shooterRoot p)
	{
		Frames(() => N(p, "MeleeEvent") > 0f);
		return (int)N(p, "MeleeEvent");
	}

	[Fact]
	public void J31_StickMovesTurnsAndStops()
	{
		shooterRoot p = Play.Stage();
		Vector3 start = p.transform.position;
		Play.Do("stick L 1 0");
		Play.Do("seconds 1");
		Vector3 moved = p.transform.position - start;
		Assert.True(moved.x > 0.7f && Mathf.Abs(moved.z) < 0.01f, "moved " + moved);
		Assert.True(Mathf.Abs(p.transform.eulerAngles.y - 90f) < 3f, "body yaw " + p.transform.eulerAngles.y);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(((Transform)Get(p, "ring_moveDirection")).eulerAngles.y, 0f)) < 3f);
		Play.Do("stick L 0 0");
		Play.Do("seconds 0.5");
		Vector3 stopped = p.transform.position;
		Play.Do("seconds 0.5");
		Assert.Equal(0f, (float)p.moveSpeed);
		Assert.Equal(stopped, p.transform.position);

		// Pushed into a wall at an angle, the body stops at it in wall mode and slides along it.
		Transform pivot = (Transform)Get(p, "cameraPivot");
		Assert.Equal(315f, pivot.eulerAngles.x, 1);
		BoxCollider wall = Box(p.transform.position + new Vector3(1.5f, 1.5f, 0f), new Vector3(1f, 3f, 20f));
		Play.Do("stick L 1 0.3");
		Play.Do("seconds 1");
		Vector3 at = p.transform.position;
		Play.Do("seconds 0.5");
		Vector3 slid = p.transform.position - at;
		Assert.True(B(p, "isWallMode") && wall.bounds.min.x - at.x < 0.4f && Mathf.Abs(slid.x) < 0.01f && slid.z > 0.3f, "at " + at + ", slid " + slid);
		// A block between the camera and the player tilts the camera up until it sees past it; gone, the camera comes back down.
		Play.Do("stick L 0 0");
		GameObject block = Box(Vector3.Lerp(Camera.main.transform.position, p.transform.position, 0.5f), Vector3.one * 3f).gameObject;
		Play.Do("seconds 1");
		Assert.InRange(pivot.eulerAngles.x, 290f, 310f);
		UnityEngine.Object.Destroy(block);
		Play.Do("seconds 2");
		Assert.Equal(315f, pivot.eulerAngles.x, 0);
		// Walking at a low climbable top, the body hops onto it.
		Box(p.transform.position + new Vector3(0f, 0.3f, -2f), new Vector3(2f, 0.6f, 2f)).tag = "CanClimb";
		Play.Do("stick L 0 -1");
		Frames(() => p.playingActionName == "ShortJump");
		Play.Do("seconds 1");
		Assert.True(p.transform.position.y > 0.59f, "at " + p.transform.position);
	}

	static BoxCollider Box(Vector3 at, Vector3 size)
	{
		BoxCollider box = new GameObject("Box").AddComponent<BoxCollider>();
		box.transform.position = at;
		box.size = size;
		return box;
	}

	[Fact]
	public void J31_OnAPhoneAFingerLandingBottomLeftIsThePadWhileHeld()
	{
		shooterRoot p = Play.Stage(0, "--platform", "Android");
		// The pad's size is 0.14 of the 1280 screen width; the finger's offset counts from where it landed, up to length 1.
		Play.Do("touch 150 150 down");
		Play.Do("touch 239.6 150 move");
		Assert.Equal(new Vector2(0.5f, 0f), p.joyLposition);
		Play.Do("touch 150 600 move");
		Assert.Equal(new Vector2(0f, 1f), p.joyLposition);
		Play.Do("seconds 1");
		Assert.True(p.transform.position.z > 0.7f && Mathf.Abs(p.transform.position.x) < 0.01f, "at " + p.transform.position);
		Play.Do("touch 150 600 up");
		Assert.Equal(Vector2.zero, p.joyLposition);
		// A finger that lands elsewhere is no pad; with no finger on the pad the stick moves the player.
		Play.Do("touch 900 400 down");
		Play.Do("touch 1000 400 move");
		Assert.Equal(Vector2.zero, p.joyLposition);
		Play.Do("touch 1000 400 up");
		Play.Do("stick L 1 0");
		Host.RunFrames(1);
		Assert.Equal(new Vector2(1f, 0f), p.joyLposition);
	}

	[Fact]
	public void J32_TumbleDashKickAndGauges()
	{
		shooterRoot p = Play.Stage();
		Key("Space");
		Assert.True(p.playingActionName == "Tumble" && p.isTumbling && B(p, "isImmortal"));
		Play.Do("seconds 0.33");
		Assert.Equal(11f, (float)p.moveSpeed);
		Play.Do("seconds 0.15");
		Assert.False(B(p, "isImmortal"));
		Assert.True(N(p, "buttonACool") < 1f);
		Play.Do("seconds 2.1");
		Assert.Equal(1f, N(p, "buttonACool"));
		Key("E");
		Assert.Equal("Tumble", p.playingActionName);
		Play.Do("seconds 1");

		Mob mob = MakeMob(p.transform.position + p.moveDirection * 2.5f);
		Play.Do("seconds 0.2");
		Assert.Same(mob.transform, p.DashTarget);
		Key("Space");
		Assert.Equal("DashAttack", p.playingActionName);
		Play.Do("seconds 0.12");
		Assert.True(B(p, "isImmortal"));
		Assert.Equal(10, MeleeEvent(p));
		Host.RunFrames(1);
		float hp = 5000f - (N(p, "meleeDamage") * 5f + 1000f);
		Assert.Equal(hp, mob.hitPoint, 3);
		Assert.True(N(p, "KickCool") < 1f);
		Play.Do("seconds 1");
		Assert.Equal(1f, N(p, "KickCool"));

		Key("Q");
		Assert.Equal("DashAttackShort", p.playingActionName);
		Assert.Equal(11, MeleeEvent(p));
		Host.RunFrames(1);
		Assert.Equal(hp - (N(p, "meleeDamage") * 4f + 500f), mob.hitPoint, 3);
	}

	[Fact]
	public void J33_ClickLatchReturnAndDrop()
	{
		shooterRoot p = Play.Stage();
		Mob mob = MakeMob(Ahead(p, 2.5f));
		ShootableObject so = mob.GetComponent<ShootableObject>();
		int bullets = p.bulletsCount;
		Play.Do("click " + At(mob.transform.position + Vector3.up));
		AimPoint hand = p.apL.lockedTarget == so ? p.apL : p.apR, other = hand == p.apL ? p.apR : p.apL;
		Assert.Same(so, hand.lockedTarget);
		Play.Do("seconds 0.2");
		Assert.True(p.isShootMode && B(p, "isShootModeHead") && B(p, "isShootModeLeft") && B(p, "isShootModeRight"));
		Assert.Equal(125f, p.ShootRing.GetComponent<simpleRotate>().rotateSpeedZ);
		Assert.True(p.ShootRing.enabled && !p.AimRing.enabled);
		// Both guns fire at once, a bullet each (the other hand at its latch), then at most once a third of a second; each hit takes the
		// gun's damage off the mob.
		Assert.Equal(bullets - 2, (int)p.bulletsCount);
		Play.Do("seconds 1");
		Assert.True(p.bulletsCount < bullets - 4);
		Assert.Equal((int)p.bulletsCount + "/" + (int)p.maxBullet, ((StringLabel)Get(p, "myBulletsStringLabel")).text);
		float shots = (5000f - mob.hitPoint) / N(p, "RealDamage");
		Assert.True(shots >= 1f && shots == (int)shots, "hit points " + mob.hitPoint);

		Input.SetMousePosition(Camera.main.WorldToScreenPoint(Ahead(p, 2.5f) + Vector3.right * 3f));
		Input.SetMouseButton(0, true);
		Host.RunFrames(2);
		Assert.True(other.isLatching && !hand.isLatching && other.lockedTarget == null);
		Input.SetMouseButton(0, false);
		Host.RunFrames(1);

		Key("X");
		Assert.True(p.apL.lockedTarget == null && p.apR.lockedTarget == null && !p.isShootMode);
		bullets = p.bulletsCount;
		Play.Do("seconds 0.5");
		Assert.Equal(bullets, (int)p.bulletsCount);
		Key("Return");
		Assert.Same(so, p.apL.lockedTarget ?? p.apR.lockedTarget);

		// The right stick aims: the locks are dropped and the aim ring shows.
		Play.Do("stick R 0.5 0.5");
		Play.Do("seconds 0.5");
		Assert.True(p.apL.isPading && p.apL.lockedTarget == null && p.apR.lockedTarget == null);
		Assert.True(p.AimRing.enabled && !p.ShootRing.enabled);
		Play.Do("stick R 0 0");

		// No target in sight: the miss sound and both hands latch ahead for a frame.
		mob.transform.position = Ahead(p, -6f);
		Play.Do("key Return down");
		Host.RunFrames(1);
		Assert.Same(p.audioClips[12], p.myAudio_effect.played[p.myAudio_effect.played.Count - 1]);
		Assert.True(p.apL.isLatching && p.apR.isLatching && p.apL.lockedTarget == null);
	}

	[Fact]
	public void J33_AGunWithNoBulletsLeftDoesNotFire()
	{
		shooterRoot p = Play.Stage();
		Mob mob = MakeMob(Ahead(p, 2.5f));
		p.bulletsCount = 1;
		Play.Do("click " + At(mob.transform.position + Vector3.up));
		float hitPoint = mob.hitPoint;
		Play.Do("seconds 1");
		Assert.True(p.bulletsCount == 0 && mob.hitPoint == hitPoint);
		Assert.Equal("0/" + (int)p.maxBullet, ((StringLabel)Get(p, "myBulletsStringLabel")).text);
	}

	[Fact]
	public void J33_GunBlindShootingAimLockAndTheBossAzazelHit()
	{
		shooterRoot p = Play.Stage();
		Gun gunL = p.mySBPC.myGun_L, gunR = p.mySBPC.myGun_R;
		InControl.InputControl trigger = InControl.InputManager.ActiveDevice.RightTrigger;

		// Blind shooting: the right stick aims at nothing and holds no fire by itself; with the gamepad's right trigger held as well
		// (no command of the start holds it: it is set on the InControl stand-in's device) both guns fire, a bullet a shot, and stop
		// once it is released.
		int bullets = p.bulletsCount;
		Play.Do("stick R 0.5 0.5");
		Play.Do("seconds 0.5");
		Assert.True(p.apR.isPading && p.apL.lockedTarget == null && p.apR.lockedTarget == null);
		Assert.Equal(bullets, (int)p.bulletsCount);
		trigger.SetValue(1f);
		Play.Do("seconds 1");
		Assert.True(p.bulletsCount <= bullets - 6, "bullets " + p.bulletsCount);
		trigger.SetValue(0f);
		Host.RunFrames(4);
		bullets = p.bulletsCount;
		Play.Do("seconds 1");
		Assert.Equal(bullets, (int)p.bulletsCount);
		Play.Do("stick R 0 0");
		Host.RunFrames(1);

		// The aim lock builds while a gun stays on its target, up to aimLockingTimeMax, and drops to 0 as soon as it is off it.
		Mob mob = MakeMob(Ahead(p, 2.5f));
		Play.Do("click " + At(mob.transform.position + Vector3.up));
		Play.Do("seconds 0.5");
		Gun locked = p.apL.lockedTarget != null ? gunL : gunR;
		Assert.True(locked.aimLockingTime > 0.4f && locked.aimLockingTime < locked.aimLockingTimeMax, "lock " + locked.aimLockingTime);
		Play.Do("seconds 1.5");
		Assert.True(gunL.aimLockingTime == gunL.aimLockingTimeMax && gunR.aimLockingTime == gunR.aimLockingTimeMax);
		Key("X");
		Assert.True(gunL.aimLockingTime == 0f && gunR.aimLockingTime == 0f);

		// The Azazel boss as its level holds it (a shootable body and the prefabs whose damage its Start rewrites), started as its
		// level starts it: each shot that hits takes the gun's damage off its hit points, and its HP bar shows them.
		GameObject boss = new GameObject("BossAzazel");
		boss.tag = "ShootableObject";
		BossAzazel bb = GameClassesTests.Azazel(boss);
		boss.AddComponent<Rigidbody>().isKinematic = true;
		boss.AddComponent<CapsuleCollider>().center = Vector3.up;
		boss.AddComponent<ShootableObject>().myShotMaster = boss.transform;
		new GameObject("BossAzazelCameraPivot").transform.parent = boss.transform;
		new GameObject("BetweenPosition").AddComponent<BetweenPosition>();
		boss.transform.position = mob.transform.position + Vector3.right * 3f;
		p.StartAutoPlay("BossAzazelStart");
		Play.Do("seconds 3");
		Assert.True(!p.isAutoPlaying && bb.hitPoint == bb.hitPointMax);
		Play.Do("click " + At(boss.transform.position + Vector3.up));
		Assert.Same(boss.GetComponent<ShootableObject>(), p.apL.lockedTarget ?? p.apR.lockedTarget);
		Play.Do("seconds 2");
		float shots = (bb.hitPointMax - bb.hitPoint) / N(p, "RealDamage");
		Assert.True(shots >= 1f && shots == (int)shots, "hit points " + bb.hitPoint);
		UILabel hpLabel = GameObject.Find("UISet_Boss(Clone)").transform.Find("Top/Label_hitPoint").GetComponent<UILabel>();
		Assert.Equal((int)bb.hitPoint + "/" + (int)bb.hitPointMax, hpLabel.text);
	}

	[Fact]
	public void J34_GrenadeAimThrowCancelAndClaymore()
	{
		shooterRoot p = Play.Stage();
		int count = p.grenadesCount;
		Vector3 aim = Ahead(p, 2.5f) + Vector3.right * 2f;
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(aim));
		Key("V");
		Assert.True(B(p, "isFragMode") && p.fragRing.activeSelf);
		Play.Do("click " + At(aim));
		Assert.True((p.fragRing.transform.position - aim).magnitude < 0.01f);
		Host.RunFrames(1);
		Assert.True(p.playingActionName == "FragReal" && !B(p, "isFragMode") && N(p, "fragCool") < 1f);
		Assert.Equal(count - 1, (int)p.grenadesCount);
		Assert.Equal((count - 1).ToString(), p.grenadesCountStringLabel.text);
		Grenade g = null;
		Frames(() => (g = UnityEngine.Object.FindObjectOfType<Grenade>()) != null);
		Vector3 v = p.CalculateVelocity(g.transform.position, g.wannaBangPosition, N(p, "fragReachTime"));
		Assert.True((g.rigidbody.velocity - v).magnitude < 1e-3f && (g.wannaBangPosition - aim).magnitude < 0.01f);
		// The arc meets the aim point, where the grenade goes off well before its 3 s fuse.
		Play.Do("seconds " + (N(p, "fragReachTime") + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.True(g == null && Time.time < g.timeToBang);
		Play.Do("seconds 0.5");
		Assert.Equal(1f, N(p, "fragCool"));

		// The top-right touch zone aims, the ring following the finger; released back there it cancels. Without grenades V does nothing.
		Play.Do("touch 1270 710 down");
		Assert.True(B(p, "isFragMode"));
		aim = Ahead(p, 2f);
		Play.Do("touch " + At(aim) + " move");
		Assert.True((p.fragRing.transform.position - aim).magnitude < 0.01f);
		Play.Do("touch 1270 710 up");
		Host.RunFrames(1);
		Assert.True(!B(p, "isFragMode") && p.grenadesCount == count - 1 && p.playingActionName == "");
		p.grenadesCount = 0;
		Key("V");
		Assert.False(B(p, "isFragMode"));

		// The test character places a claymore where it aims, within 2 of itself, even just past its own body as the camera sees it.
		p.grenadesCount = 2;
		p.mySBPC.gameObject.AddComponent<SBPC_test>();
		aim = Ahead(p, 1f);
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(aim));
		Key("V");
		Assert.True(p.transform.Find("ring_greenRange").gameObject.activeSelf && (p.fragRing.transform.position - aim).magnitude < 0.01f);
		Play.Do("click " + At(aim));
		Host.RunFrames(1);
		Assert.Equal("PlaceClaymore", p.playingActionName);
		Play.Do("seconds 1.5");
		Assert.True(p.grenadesCount == 1 && p.playingActionName == "");
	}

	[Fact]
	public void J35_MeleeStepsFrontBehindAndUnmeleeable()
	{
		shooterRoot p = Play.Stage();
		Play.Do("stick L 0 1");
		Play.Do("seconds 1");
		Play.Do("stick L 0 0");
		Mob mob = MakeMob(p.transform.position + Vector3.forward * 3f);
		float d = N(p, "meleeDamage"), hp = mob.hitPoint;
		// Front hits: melee damage plus a tenth of the mob's hit points, the third step twice the melee damage.
		float[] hits = { d + 500f, d + 500f, 2f * d + 500f, 5000f + d };
		// A fresh combo starts within 1.2, the next steps within 1.6; from behind after a combo, within 0.8, which the player reaches by walking into the soldier's back.
		Vector3[] range = { Vector3.forward * 1.1f, Vector3.forward * 1.4f, Vector3.forward * 1.4f, new Vector3(0.3f, 0f, 2f) };
		for (int step = 1; step <= 4; step++)
		{
			// The mob stands in reach; the fourth time it has turned its back, a walk ahead and a little aside.
			mob.transform.position = p.transform.position + range[step - 1];
			mob.transform.rotation = Quaternion.LookRotation(step < 4 ? -Vector3.forward : Vector3.forward);
			Play.Do("stick L 0 1");
			Frames(() => p.playingActionName != "");
			Play.Do("stick L 0 0");
			Assert.Equal("MeleeB", p.playingActionName);
			Assert.Equal(step < 4 ? step : 1, (sbyte)Get(p, "meleeBState"));
			Assert.True(B(p, "isImmortal"));
			// The step's clip raises MeleeA, MeleeB or MeleeC, and the swing lands on it.
			Assert.Equal(step < 4 ? step : 1, MeleeEvent(p));
			Host.RunFrames(1);
			hp -= hits[step - 1];
			Assert.Equal(hp, mob.hitPoint, 2);
			Frames(() => p.playingActionName == "");
		}
		Assert.True(mob == null);

		Mob turret = MakeMob(p.transform.position + Vector3.forward * 1.4f, Mob.MobType.turret);
		Play.Do("stick L 0 1");
		Play.Do("seconds 0.5");
		Assert.True(p.playingActionName == "" && turret.hitPoint == 5000f);
	}

	[Fact]
	public void J36_SneakScouterHideInABarrelAndPick()
	{
		shooterRoot p = Play.Stage();
		UISprite icon = (UISprite)Get(p, "sneakCoolUIFilledSprite");
		Key("C");
		Assert.True(p.isSneakMode && icon.color == new Color(0.9f, 0.6f, 0.1f, 1f));
		Assert.Same(p.transform.Find("ShootPivot/[forward]"), p.followingCameraRoot.theTarget);
		Key("C");
		Assert.True(p.isSneakMode && N(p, "sneakCool") < 1f);

		// A touch while sneaking sends the scouter out and the camera after it.
		Play.Do("seconds 0.6");
		Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(Ahead(p, 2f)), phase = TouchPhase.Began });
		Host.RunFrames(1);
		Assert.True(p.myScouter.gameObject.activeSelf && p.myScouter.scoutTouchFingerId == 0);
		Assert.Same(p.myScouter.transform, p.followingCameraRoot.theTarget);
		Input.SetTouches();
		Host.RunFrames(1);
		Key("C");
		Assert.True(!p.isSneakMode && icon.color == Color.white && icon.fillAmount < 1f);

		// A barrel of the stage: picked with C when near, the player hides in it; C again throws it off.
		GameObject barrel = new GameObject("Barrel");
		barrel.transform.position = p.transform.position + Vector3.forward * 0.8f;
		barrel.AddComponent<Rigidbody>().useGravity = false;
		MvO_Barrel hidable = barrel.AddComponent<MvO_Barrel>();
		hidable.myColliders = new Collider[] { barrel.AddComponent<CapsuleCollider>(), barrel.AddComponent<SphereCollider>() };
		barrel.AddComponent<Pickable>().receiver = barrel;
		Play.Do("seconds 0.7");
		Key("C");
		Assert.Equal("HideInObject", p.playingActionName);
		Play.Do("seconds 0.6");
		Assert.True(p.theHidable == hidable && barrel.transform.parent == p.transform && p.isShootDisabled && !p.isSneakMode);
		Assert.True(barrel.rigidbody.isKinematic && !hidable.myColliders[1].enabled && p.mySBPC.myAnimator.transform.localScale.x < 0.7f);
		Assert.False(p.getPickTarget());
		Vector3 drift = barrel.rigidbody.velocity;
		Key("C");
		Assert.True(p.theHidable == null && barrel.transform.parent == null && !barrel.rigidbody.isKinematic && hidable.myColliders[0].enabled);
		// Thrown back against the way the player went in, and up.
		Assert.True((barrel.rigidbody.velocity - drift - new Vector3(0f, 4f, -4f)).magnitude < 1e-3f);
	}

	[Fact]
	public void J37_HitTypesHpBarRegenerationAndWhenHitsAreIgnored()
	{
		shooterRoot p = Play.Stage();
		float max = p.hitPointMax, hp = p.hitPoint;
		Vector3 foe = p.transform.position + Vector3.forward * 2f;
		Assert.True(p.StartHit(foe, 1, 0f, 100f));
		Assert.Equal("HitNormal", p.playingActionName);
		hp -= 100f;
		Assert.Equal(hp, p.hitPoint, 2);
		Assert.Equal(0.29f + 0.7f * hp / max, ((UISprite)Get(p, "myHPUIFilledSprite")).fillAmount, 4);
		Assert.Equal((int)hp + "/" + max, ((StringLabel)Get(p, "myHPStringLabel")).text);
		// Pushed away from the attacker; no healing for a second after the hit, then every second.
		Play.Do("seconds 0.9");
		Assert.True(p.playingActionName == "" && p.transform.position.z < -0.5f);
		Assert.Equal(hp, p.hitPoint, 2);
		Play.Do("seconds 1.2");
		Assert.True(p.hitPoint > hp + 1f);

		Assert.True(p.StartHit(foe, 2, 50f, 10f));
		Assert.Equal("HitKnockBack", p.playingActionName);
		Play.Do("seconds 0.6");
		Assert.True(p.StartHit(foe, 2, 5f, 10f));
		Assert.Equal("KnockDown", p.playingActionName);
		Play.Do("seconds 1.6");

		// The Beast's rush carries the player its way (type 3) or away from the given point (type 4).
		BossBeast beast = Beast(Vector3.right, Vector3.zero);
		hp = p.hitPoint;
		float x = p.transform.position.x;
		Assert.True(p.StartHit(foe, 3, 0f, 10f));
		Assert.Equal("HitByBeastRush", p.playingActionName);
		Play.Do("seconds 0.9");
		Assert.True(p.playingActionName == "" && p.transform.position.x > x + 6f);
		Assert.Equal(hp - 10f - beast.damageA, p.hitPoint, 2);
		Assert.True(p.StartHit(foe, 4, 0f, 10f));
		Assert.Equal(foe, p.moveDirection);
		Play.Do("seconds 0.9");

		hp = p.hitPoint;
		p.isImmortal = true;
		Assert.False(p.StartHit(foe, 1, 0f, 100f));
		p.isImmortal = false;
		Assert.True(p.StartHit(foe, 0, 0f, 0f));
		Host.RunFrames(1);
		Assert.True(p.isDead && p.hitPoint == 0f);
		Assert.False(p.StartHit(foe, 1, 0f, 100f));
	}

	[Fact]
	public void J37_KnockBackKnockUpShockAreaAndBeastBite()
	{
		shooterRoot p = Play.Stage();
		p.StartKnockBack(p.transform.position + Vector3.forward, 2f);
		Assert.Equal("KnockBack", p.playingActionName);
		Play.Do("seconds 0.5");
		Assert.True(p.playingActionName == "" && p.transform.position.z < -1f);

		p.KnockUp(0.6f);
		Play.Do("seconds 0.15");
		Assert.True(p.transform.position.y > 0.3f);
		Play.Do("seconds 1");
		Assert.True(p.transform.position.y < 0.01f);

		// A shock close by knocks the player down and up; farther than its radius, only up.
		p.IfInShockArea(p.transform.position + Vector3.right * 5f, 4f);
		Assert.True(p.playingActionName == "" && N(p, "fallSpeed") < 0f);
		p.IfInShockArea(p.transform.position + Vector3.right, 4f);
		Assert.Equal("KnockDown", p.playingActionName);
		Play.Do("seconds 2");

		// Bitten, the player hangs under the Beast's horn, is thrown and lands: damageB in all.
		BossBeast beast = Beast(Vector3.right, p.transform.position + new Vector3(0f, 3f, 2f));
		float hp = p.hitPoint;
		p.StartBoomUpByBeast(0.6f, Vector3.right);
		Host.RunFrames(1);
		Assert.True(p.playingActionName == "BoomUpByBeast" && p.transform.position == beast.myHorn.position - Vector3.up);
		Assert.Equal(beast.myHorn.position, p.mySBPC.myRagdollControl.ragdollBones[6].transform.position);
		Play.Do("seconds 3");
		Assert.True(p.playingActionName == "" && !B(p, "isNoHeal") && p.transform.position.x > beast.myHorn.position.x + 5f);
		Assert.Equal(hp - beast.damageB, p.hitPoint, 2);
	}

	[Fact]
	public void J38_FlameBurningDestinyAndGolamFlame()
	{
		shooterRoot p = Play.Stage();
		float flame = 5f + 0.5f * p.NowStageLevel;
		Play.Do("stick L 1 0");
		Play.Do("seconds 1");
		float speed = p.moveSpeed, hp = p.hitPoint;
		ParticleSystem fx = p.transform.Find("effect_debuffFlame").particleSystem;
		// One hit, then slowed for 0.2 s.
		p.StartDebuffFlame(0);
		Assert.True(p.debuffFlameDamage == flame && fx.isPlaying && p.mySBPC.myAnimator.speed == 0.6f);
		Assert.Equal(hp - flame, p.hitPoint, 2);
		Play.Do("seconds 0.15");
		Assert.Equal(speed * 0.6f, p.moveSpeed, 2);
		Play.Do("seconds 0.2");
		Assert.True(p.debuffFlameDamage == 0f && !fx.isPlaying && p.mySBPC.myAnimator.speed == 1f);
		Assert.Equal(speed, p.moveSpeed, 2);
		Play.Do("stick L 0 0");

		// Burning: 1 to 5 every 0.2 s for 2 s.
		Set(p, "timeToRegenerateHPAgain", float.MaxValue);
		hp = p.hitPoint;
		p.StartDebuffFlame(1);
		Assert.True(p.transform.Find("effect_debuffBurning").particleSystem.isPlaying);
		Play.Do("seconds 2.2");
		Assert.InRange(hp - p.hitPoint, 10f, 50f);
		Assert.False(p.transform.Find("effect_debuffBurning").particleSystem.isPlaying);

		// The destiny flame slows without a hit; the golam flame hits once.
		hp = p.hitPoint;
		p.StartDebuffFlameDestiny();
		Assert.True(p.isDebuffed && p.debuffFlameDestinyDamage == flame && p.hitPoint == hp && fx.isPlaying);
		Play.Do("seconds 0.25");
		Assert.True(!p.isDebuffed && p.debuffFlameDestinyDamage == 0f);
		p.StartGolamDebuffFlame();
		Assert.True(p.debuffGolamFlameDamage == flame && p.hitPoint == hp - flame);
		Play.Do("seconds 0.25");
		Assert.Equal(0f, p.debuffGolamFlameDamage);
		p.isImmortal = true;
		p.StartDebuffFlame(0);
		p.StartGolamDebuffFlame();
		Assert.True(p.debuffFlameDamage == 0f && p.debuffGolamFlameDamage == 0f && p.hitPoint == hp - flame);
	}

	[Fact]
	public void J38_BleedingParalyzeDebuffsAndStopAll()
	{
		shooterRoot p = Play.Stage();
		Set(p, "timeToRegenerateHPAgain", float.MaxValue);
		float bleed = 2f + 0.2f * p.NowStageLevel, hp = p.hitPoint;
		ParticleSystem fx = p.transform.Find("effect_debuffBleeding").particleSystem;
		p.StartDebuffBleeding();
		Assert.True(p.isDebuffed && p.debuffBleedingDamage == bleed && fx.isPlaying);
		Assert.Equal(hp - bleed, p.hitPoint, 2);
		// A second bleed restarts the count of ten ticks of the one running; it does not bleed twice as fast.
		Play.Do("seconds 0.5");
		p.StartDebuffBleeding();
		hp = p.hitPoint;
		Play.Do("seconds 1");
		Assert.InRange(hp - p.hitPoint, 4f * bleed, 6f * bleed);
		Play.Do("seconds 1.2");
		Assert.True(!p.isDebuffed && p.debuffBleedingDamage == 0f && !fx.isPlaying);
		// Bleeding never kills.
		p.hitPoint = 2.5f * bleed;
		p.StartDebuffBleeding();
		Play.Do("seconds 2.5");
		Assert.True(!p.isDead && Mathf.Abs(p.hitPoint - 0.5f * bleed) < 1e-3f);
		p.hitPoint = p.hitPointMax;

		// Paralyzed, the stick works the other way round.
		p.StartDebuffParalyze(0.6f);
		Play.Do("stick L 1 0");
		Play.Do("seconds 0.5");
		Assert.True(p.isParalized && p.transform.position.x < -0.2f);
		Play.Do("seconds 0.5");
		float x = p.transform.position.x;
		Play.Do("seconds 0.5");
		Assert.True(!p.isParalized && p.transform.position.x > x + 0.2f);
		Play.Do("stick L 0 0");

		// A named debuff effect of the player's: ticks of 10 + a tenth of the level until it ends, then the effect goes off on its own.
		GameObject effect = new GameObject("effect_poison");
		effect.transform.parent = p.transform;
		selfOffInTime off = effect.AddComponent<selfOffInTime>();
		ParticleSystem poison = effect.AddComponent<ParticleSystem>();
		hp = p.hitPoint;
		p.StartDebuff("effect_poison", 0.5f);
		Assert.True(p.isDebuffed && effect.activeSelf && !off.enabled && poison.isPlaying && p.mySBPC.myAnimator.speed == 0.6f);
		Play.Do("seconds 0.7");
		Assert.Equal(hp - 3f * (10f + 0.1f * p.NowStageLevel), p.hitPoint, 2);
		Assert.True(!p.isDebuffed && off.enabled && !poison.isPlaying && p.mySBPC.myAnimator.speed == 1f);
		Play.Do("seconds 1.1");
		Assert.False(effect.activeSelf);
		hp = p.hitPoint;
		p.StartDebuff2();
		Assert.True(p.isDebuffed && p.mySBPC.myAnimator.speed == 0.7f);
		Play.Do("seconds 2.1");
		Assert.True(!p.isDebuffed && p.hitPoint == hp && p.mySBPC.myAnimator.speed == 1f);

		// Leaving through the pause menu's supply button stops every running debuff.
		p.StartDebuffBleeding();
		p.StartDebuffParalyze(5f);
		Key("Escape");
		Play.Do("seconds 1");
		Play.Do("press ButtonSet_supply");
		Play.Do("seconds 1");
		Assert.True(!p.isDebuffed && !p.isParalized && p.debuffBleedingDamage == 0f && !fx.isPlaying);
	}
}
