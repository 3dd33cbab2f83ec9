using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Jobs J31–J38: the player's moves, actions, aim, grenades, melee, sneak, hits and debuffs in a stage started from the title.
public class StageJobsTests
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static object Get(object o, string f) { return o.GetType().GetField(f, Any).GetValue(o); }
	static void Set(object o, string f, object v) { o.GetType().GetField(f, Any).SetValue(o, v); }
	// A number field of the player, plain or obscured.
	static float N(shooterRoot p, string f)
	{
		object v = Get(p, f);
		return v is ObscuredFloat ? (ObscuredFloat)v : v is ObscuredInt ? (ObscuredInt)v : Convert.ToSingle(v);
	}
	static bool B(shooterRoot p, string f) { return (bool)Get(p, f); }
	static void Key(string key) { Play.Do("key " + key + " down"); Host.RunFrames(1); Play.Do("key " + key + " up"); }

	// A mob of the stage: the Mob, its ShootableObject body with a kinematic rigidbody and a collider, facing the player.
	static Mob MakeMob(shooterRoot p, Vector3 at, Mob.MobType type = Mob.MobType.soldier)
	{
		GameObject go = new GameObject("Mob");
		go.tag = "ShootableObject";
		go.transform.position = at;
		go.transform.rotation = Quaternion.LookRotation(p.transform.position - at);
		Mob mob = go.AddComponent<Mob>();
		mob.myMobType = type;
		mob.hitPointMax = mob.hitPoint = 5000f;
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<CapsuleCollider>();
		go.AddComponent<ShootableObject>().myShotMaster = go.transform;
		return mob;
	}

	// The model's animation events (ActionEvent), as the character's animations send them.
	static ActionEvent Events(shooterRoot p)
	{
		ActionEvent e = p.mySBPC.gameObject.AddComponent<ActionEvent>();
		Host.RunFrames(1);
		return e;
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

		Mob mob = MakeMob(p, p.transform.position + p.moveDirection * 2.5f);
		ActionEvent events = Events(p);
		Play.Do("seconds 0.2");
		Assert.Same(mob.transform, p.DashTarget);
		Key("Space");
		Assert.Equal("DashAttack", p.playingActionName);
		Play.Do("seconds 0.12");
		Assert.True(B(p, "isImmortal"));
		Play.Do("seconds 0.2");
		events.DashAttack();
		Host.RunFrames(1);
		Assert.Equal(5000f - (N(p, "meleeDamage") * 5f + 1000f), mob.hitPoint, 3);
		Assert.True(N(p, "KickCool") < 1f);
		Play.Do("seconds 1");
		Assert.Equal(1f, N(p, "KickCool"));

		Key("Q");
		Assert.Equal("DashAttackShort", p.playingActionName);
	}
}
