/*
 * Static setters that scale each boss's hit points, attack damage, evasion and experience reward
 * from a stage level. They write into a boss instance, either the class's oneThis or one passed
 * in. For some attacks they also write into the projectile or stone prefab components the boss
 * spawns. Most setters first check the game mode on theOne.oneThis.oneShooterRoot and, in Abyss
 * mode, halve the level's distance from 30. Some also branch on HardMode. No setter null-checks
 * the boss it is given or looks up.
 */
using UnityEngine;
using DarkArtsStudios.ScreenshotCreator.Runtime;
using System.Xml.Serialization;
using System; 	// typeof

/// <summary>
/// Holds only static methods, so callers never need an instance of this ScriptableObject.
/// </summary>
public class BossAllParameter : ScriptableObject
{
    // 보스 : 즈레비자
	public static void BossZelevatorSet( int level ) {
		// The level is used as passed, with no Abyss adjustment; level 10 gives 34000+4000 = 38000
		// hit points.
		BossZelevator bz = BossZelevator.oneThis;
		bz.hitPointMax = 34000+400*level;
	}
	// 보스:아자젤
	public static void BossAzazelSet( int level ) {
		if ( theOne.oneThis.oneShooterRoot.GameMode==shooterRoot.ENUMgameMode.Abyss ) {
			// Integer division truncates toward zero, so level 50 becomes 40, level 31 becomes 30,
			// and level 20 becomes 30 + (-10)/2 = 25. Levels under 30 are pulled up toward 30, not
			// down.
			level = 30 + (level-30)/2;
		}
		BossAzazel bb = BossAzazel.oneThis;
		if ( theOne.oneThis.oneShooterRoot.HardMode ) {
			// Only hard mode scales with level; the else branch uses fixed values whatever the
			// level.
			bb.hitPointMax = 50000+500*level;
			bb.damage_thinLaser = 50+4*level;
			// Each damage field is set first and then copied onto the matching component of the
			// spawn template, here the "realProjectile" child, so later copies carry the new
			// value.
			bb.laserTrailExplosion0.transform.Find("realProjectile").GetComponent<ProjectileHit_BossAzazel>().damage = bb.damage_thinLaser;
			// Scaled down by 0.05, so level 10 gives 400*0.05 = 20, the same as the fixed
			// normal-mode value.
			bb.damage_bigLaser = (300+10*level)*0.05f;
			bb.damage_forceField = 200+8*level;
			bb.damage_handShoot = 50+5*level;
			bb.projectile0.GetComponent<ProjectilePop>().pop0.GetComponent<ProjectileHitBounce>().damage = bb.damage_handShoot;
			bb.damage_stone = 100+8*level;
			bb.stone0.GetComponent<BossAzazelStone>().myDamage = bb.damage_stone;
			bb.hitPointMax_stone = 2000+10*level;
			bb.stone0.GetComponent<BossAzazelStone>().hitPointMax = bb.hitPointMax_stone;
			bb.damage_spear = 400+10*level;
		} else {
			bb.hitPointMax = 66666;
			bb.damage_thinLaser = 150;
			bb.laserTrailExplosion0.transform.Find("realProjectile").GetComponent<ProjectileHit_BossAzazel>().damage = bb.damage_thinLaser;
			bb.damage_bigLaser = 20;
			bb.damage_forceField = 200;
			bb.damage_handShoot = 50*2;
			bb.projectile0.GetComponent<ProjectilePop>().pop0.GetComponent<ProjectileHitBounce>().damage = bb.damage_handShoot;
			bb.damage_stone = 100*2;
			bb.stone0.GetComponent<BossAzazelStone>().myDamage = bb.damage_stone;
			bb.hitPointMax_stone = 2000;
			bb.stone0.GetComponent<BossAzazelStone>().hitPointMax = bb.hitPointMax_stone;
			bb.damage_spear = 500;
		}
	}
	// 보스 : 다이나모
	public static void BossDynamoSet( int level ) {
		if ( theOne.oneThis.oneShooterRoot.GameMode==shooterRoot.ENUMgameMode.Abyss ) {
			level = 30 + (level-30)/2;
		}
		BossDynamo bd = BossDynamo.oneThis;
		bd.hitPointMax = 8000+1000*level;
		bd.damage_DualCannonShoot = 40+4*level; // 총알자체
		bd.effect_railGunTrail0.GetComponent<ProjectileHit_BossDynamo>().damage = bd.damage_DualCannonShoot;
		// Float result: level 20 gives 50+10 = 60 damage per cluster projectile.
		bd.damage_ClusterShoot = 100*0.5f + 0.5f * level;
		bd.projectile_cluster0.GetComponent<ProjectileHit_BossDynamo>().damage = bd.damage_ClusterShoot;
		bd.damage_PlasmaShootSlow = 40+4*level;
		bd.projectile_plasma0.GetComponent<ProjectileHitBounce>().damage = bd.damage_PlasmaShootSlow;
		bd.damage_PlasmaShootBig = 120+5*level;	// 즉발
		bd.projectile_plasmaBig0.GetComponent<ProjectileHit>().damage = bd.damage_PlasmaShootBig;
		bd.damage_rush = 80+8*level;
		bd.damage_jump = 150+10*level;
		bd.BossExperiencePoint = 200+100*level;
	}
	// 보스:디스티니
	public static void BossDestinySet( BossDestiny bd, int level ) {
		if ( theOne.oneThis.oneShooterRoot.GameMode==shooterRoot.ENUMgameMode.Abyss ) {
			level = 30 + (level-30)/2;
		}
		if (theOne.oneThis.oneShooterRoot.HardMode) {
			bd.hitPointMax = 30000+500*level;
			bd.evasionRate = 1.0f;
		} else {
			bd.hitPointMax = 36000;
			bd.evasionRate = 0.8f;
		}

		// Fresh ObscuredFloat arrays are allocated on every call, so the slash and rush attacks
		// index fixed sizes of 3 and 4 with entries in this order.
		bd.threeSlashDamages = new CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[3];
		bd.threeSlashDamages[0] = 100+4*level;
		bd.threeSlashDamages[1] = 100+4*level;
		bd.threeSlashDamages[2] = 200+4*level;
		bd.chargeSlashDamage = 150+8*level;
		bd.rushDamages = new CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[4];
		bd.rushDamages[0] = 200+8*level;
		bd.rushDamages[1] = 150+6*level;
		bd.rushDamages[2] = 100+4*level;
		bd.rushDamages[3] = 80+4*level;
		bd.finalSlashDamage = 1000+10*level;
		bd.paperDamage = 100+5*level;
		bd.BossExperiencePoint = 200+100*level;
	}
	// 보스 : 티모아트로포스x베인
	public static void BossTeemoVayneSet( int level ) {
		if (theOne.oneThis.oneShooterRoot.GameMode == shooterRoot.ENUMgameMode.Abyss) {
			level = 30 + (level - 30)/2;
		}
		BossTeemoVayne bs =  BossTeemoVayne.oneThis;
		bs.hitPointMax = 20000+400*level;
		bs.myGun.shootAccuracy = 0.5f + 0.005f*level;
		bs.myGun.damageMin = 80+2*level;
		bs.myGun.damageRandom = 0;
		bs.damagePhaseBall = 120+8*level;
		bs.damageMushroomMine = 300+10*level;
		
		// Rises by 0.01 per level and is capped at 0.6, which is reached at level 50 (0.1+0.5).
		bs.evasionRate = 0.1f+0.01f*level;
		if ( bs.evasionRate > 0.6f )
			bs.evasionRate = 0.6f;
		bs.BossExperiencePoint = 200+100*level;
	}
	// 보스 : 미트호그
	public static void BossBeastSet( int level) {
		if (theOne.oneThis.oneShooterRoot.GameMode == shooterRoot.ENUMgameMode.Abyss) {
			level = 30 + (level - 30) / 2;
		}
		BossBeast bb = BossBeast.oneThis;
		bb.maxHitPoint = 35000+500*level;
		bb.damageA = 300+15*level;
		bb.damageB = 150+10*level;
		bb.evasionRate = -0.8f;
		
		// Grows by 0.005 per level and is capped at 0.25 from level 50 onward.
		bb.berserkCunningRate = 0.005f*level;
		if ( bb.berserkCunningRate > 0.25f )
			bb.berserkCunningRate = 0.25f;
		bb.BossExperiencePoint = 200+100*level;
	}
	// 보스:DEMON King's Head
	public static void BossPangSet( BossPang bp, int level ) {
		if ( theOne.oneThis.oneShooterRoot.GameMode==shooterRoot.ENUMgameMode.Abyss ) {
			level = 30 + (level-30)/2;
		}
		bp.damage = 100+5*level;
		bp.hitPointMax = 500+40*level;
		// Refills current hit points to the new maximum so the boss starts at full health.
		bp.hitPoint= bp.hitPointMax;
		bp.evasionRate = 0+0.01f*level;
		bp.BossExperiencePoint = 200+100*level;
	}

	// 보스:Donbalbalchious
	public static void LeviathanSet( Leviathan l, int level ) {
		if ( theOne.oneThis.oneShooterRoot.GameMode==shooterRoot.ENUMgameMode.Abyss ) {
			level = 30 + (level-30)/2;
		}

		l.maxHitPoint = 10000+1000*level;
		l.damageA = 100+10*level;
		l.damageB = 100+10*level;
		l.damageC = 100+10*level;
		// The level term is multiplied by zero, so evasion stays -1 at every level.
		l.evasionRate = -1+0*level;
		l.BossExperiencePoint = 200+100*level;
	}


	// 보스 : 아파치 헬기
	public static void BossApacheSet( int level ) {
		if ( theOne.oneThis.oneShooterRoot.GameMode==shooterRoot.ENUMgameMode.Abyss ) {
			level = 30 + (level-30)/2;
		}
		BossApache ba = BossApache.oneThis;
		ba.damage_gun = 50+2*level;
		ba.damage_rocket = 100+8*level;
		ba.hitPointMax = 8000+400*level;
		// As with BossPang, current hit points are reset to the freshly computed maximum.
		ba.hitPoint = ba.hitPointMax;
		ba.evasionRate = -1.0f;
		ba.BossExperiencePoint = 200+100*level;
	}
}
