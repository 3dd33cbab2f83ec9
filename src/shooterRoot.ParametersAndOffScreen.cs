/*
 * Derives the player's combat stats from level and attribute values and pushes them onto the guns,
 * grows a karma penalty when crimes come in quick succession, and runs two end-of-stage
 * transitions. StartOffScreenOn and StartOffScreen each destroy the boss manager, force a garbage
 * collection and start a coroutine that hides the UI, fades music and screen, waits, and stops
 * game coroutines. Only OffScreenOn then judges whether the stage was cleared, advances the stage
 * counters, picks the next scene and starts it. Small helpers classify mob types and refresh the
 * key counter.
 */
using System;
using System.Collections;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class shooterRoot : MonoBehaviour
{
	public void SetParameters()
	{
		// Example: Damage 5 and level 10 give 60 + 10 + 20 = 90.
		RealDamage = 60 + 2 * (int)Damage + 2 * (int)theLevel;
    
		RealAccuracy = 0.6f + 0.02f * (int)Accuracy + 0.01f * (int)theLevel;
    
		int baseHP = 1000;
		hitPointMax = baseHP + 10 * (int)theLevel + (int)Armor * 50;	
		// Regeneration per tick scales with max HP but never drops below 3. At level 0 with Armor
		// 0, 1000 / 500 = 2, which is raised to 3.
		addHP = hitPointMax / 500;
		if (addHP < 3)
		{
			addHP = 3;
		}
		meleeDamage =  45 + 2 * (int)theLevel + 2 * (int)Armor;

		// Example: Speed 20 gives 1.0 + 0.1 = 1.1.
		RealSpeed = 1.0f + (int)Speed * 0.005f;

	
		if (mySBPC != null) // If Basic Player Character
		{
			if (mySBPC.myLookLeft != null && mySBPC.myLookRight != null) // Player has 2 gun
			{
				Gun gunL = mySBPC.myLookLeft.myGun;
				Gun gunR = mySBPC.myLookRight.myGun;

				gunL.myShooterRoot = this;
				gunR.myShooterRoot = this;

				// The guns are linked to this root before this return, so without JAManager they
				// keep their existing damage and timing values.
				if (JAManager.I == null)
				{
					return;
				}

					gunL.damageMin = RealDamage;
					gunR.damageMin = RealDamage;
					gunL.damageRandom = 0f;
					gunR.damageRandom = 0f;

					gunL.baseShootDelay = 1f / 3f;
					gunR.baseShootDelay = 1f / 3f;
					gunL.shootAccuracy = RealAccuracy;
					gunR.shootAccuracy = RealAccuracy;
					gunL.fineDistance = 12;
					gunR.fineDistance = 12;
					gunL.noiseRange = 10;
					gunR.noiseRange = 10;
			}
			else  // Player has 1 gun
			{
				// The single-gun case scales with level only, not with Damage or Accuracy. At
				// level 10, damageMin is 100 + 20 = 120 and damageRandom is 30 + 6 = 36.
				Gun gunS = mySBPC.GetComponentInChildren<Gun>();
				gunS.myShooterRoot = this;
				gunS.shootAccuracy = 0.7f + 0.006f * (int)theLevel;
				float rangeDamage = 100f;
				gunS.damageMin = rangeDamage + rangeDamage * 0.02f * (int)theLevel;

				rangeDamage = 30f;
				gunS.damageRandom = rangeDamage + rangeDamage * 0.02f * (int)theLevel;
			}
		}
	}

	void SetKarmaPoint(int thisPoint)
	{
		this.karmaPoint = Mathf.Clamp(thisPoint, 0, 9999);
	}

	public void GetKarmaPoint(int point)
	{
		// A crime within 10 seconds of the previous one raises the penalty by 10, capped at 200
		// once it passes 190. A slower crime resets it to 50. Three quick crimes add 50, 60 and 70
		// karma.
		if (Time.time < this.timeOf_lastCrime + 10)
		{
			if (karmaPenaltyPoint < 191)
			{
				this.karmaPenaltyPoint += 10;
			}
		}
		else
		{
    
			karmaPenaltyPoint = 50;
		}
    
		this.timeOf_lastCrime = Time.time;
    
		// Karma is clamped to 0..9999.
		this.SetKarmaPoint(this.karmaPoint + karmaPenaltyPoint);
	}

	public IEnumerator OffScreenOff()
	{
		this.panel__Public.StartFadeNGUIPanel(1, 1);
		StartBlackScreen(1, 0, 0.5f);
		yield return new WaitForSeconds(2f);
		// Start Regenerate
		if (GenerateHP != null)
		{
			// Stopping the previous handle keeps two regeneration loops from running at once.
			StopCoroutine(GenerateHP);
		}
		GenerateHP = StartCoroutine(RegenerateHitPoint());
	}

    public void StartOffScreenOn(float delay)
	{
		if (JHDungeonBossMng.I != null)
		{
			Destroy(JHDungeonBossMng.I);
		}
		System.GC.Collect();
		StartCoroutine(OffScreenOn(delay));
	}
    
	IEnumerator OffScreenOn(float delay)
	{
		QuitHideInObject();
		StopAllDebuff();
		this.isOnStage = false;
		this.OutOfStage = true;
		DeleteUISet_Boss();
		StartCoroutine("BGMFadeOut", 4);
		yield return new WaitForSeconds(1f);
		this.panel__Play.StartFadeNGUIPanel(0, 1, true);
		this.panel__Public.StartFadeNGUIPanel(0, 1, true);
		StartBlackScreen(1, 1, 0.5f);
		yield return new WaitForSeconds(delay);
		if (hpUIFill != null && hpUILabel != null)
		{
			// The HP bar is removed through the label's grandparent object.
			Destroy(this.hpUILabel.transform.parent.parent.gameObject);
		}
        
		StopGameCoroutines();
		
		// Increse Level
		bool isClear = true;
		
		// if player is dead
		if (isDead)
		{
			isClear = false;
		}
		// if RescueBot killed
		if (RescueBot.oneThis != null)
		{
			if (RescueBot.oneThis.isDead)
			{
				isClear = false;
				RescueBot.oneThis.isMetChasers = false;
			}
		}
		
		// A stage counts as cleared only if the player is alive and any rescue bot survived.
		// stageLevel advances only while it stays below MAX_STAGE.
		if (isClear)
		{
			this.stagePhaseNumber = this.stagePhaseNumber + 1;
			if ((int) this.MAX_STAGE > RandomStage.stageLevel + 1)
			{
				RandomStage.stageLevel++;
			}
		}
		string nextStage = NextStageName();
		// Reaching the title scene moves the title stage index forward, unless this is a replay,
		// and saves it. Replay resets the phase and reloads that mission. Quick-next loads a
		// mission only while the index is within StageLimit.
		if (nextStage == titleSceneName)
		{
			if (JAManager.I != null)
			{
				if (JAManager.I.m_nTitleBStageIndex < (int) this.MAX_STAGE
				    && isPlayAgain == false)
				{
					JAManager.I.m_nTitleBStageIndex++;
				}
				ObscuredPrefs.SetInt("lastStageIndex", JAManager.I.m_nTitleBStageIndex);
				if (isPlayAgain)
				{
					this.stagePhaseNumber = 0;
					isPlayAgain = false;
					SetMission(JAManager.I.m_nTitleBStageIndex);
					nextStage = NextStageName();
				}
				
				if (isQuickNext)
				{
					this.stagePhaseNumber = 0;
					isQuickNext = false;
					
					Debug.Log ("StageIndex = " + JAManager.I.m_nTitleBStageIndex + "StageLimit = " + this.StageLimit);
					
					
					if (JAManager.I.m_nTitleBStageIndex <= (int) this.StageLimit)
					{
						SetMission(JAManager.I.m_nTitleBStageIndex);
						nextStage = NextStageName();
					}
					
					Debug.Log ("nextStageName = " + nextStage);
					
				}
			}
		}

		// The index can exceed StageLimit after the increment above, so it is pulled back here.
		if (JAManager.I != null && JAManager.I.m_nTitleBStageIndex > (int) this.StageLimit)
		{
			JAManager.I.m_nTitleBStageIndex = (int)this.StageLimit;
		}
		isQuickNext = false;
		isPlayAgain = false;
		this.jtjPanel.wigets[4].SetActive(false);
		this.jtjPanel.wigets[5].SetActive(false);

		StopAllDebuff();
		StartCoroutine(StartStage(nextStage));
	}

	public void StartOffScreen(float delay)
	{
		if (JHDungeonBossMng.I != null)
		{
			Destroy(JHDungeonBossMng.I);
		}
		System.GC.Collect();
		StartCoroutine(OffScreen(delay));
	}
    
	/// <summary>
	/// Same teardown as OffScreenOn, but with no clear check, no stage advance and no next stage
	/// started.
	/// </summary>
	IEnumerator OffScreen(float delay)
	{
		QuitHideInObject();
		StopAllDebuff();
		this.isOnStage = false;
		this.OutOfStage = true;
		
		DeleteUISet_Boss();
		StartCoroutine("BGMFadeOut", 4);
		
		yield return new WaitForSeconds(1f);
		this.panel__Play.StartFadeNGUIPanel(0, 1, true);
		this.panel__Public.StartFadeNGUIPanel(0, 1, true);
		StartBlackScreen(1, 1, 0.5f);
		yield return new WaitForSeconds(delay);
		if (hpUIFill != null && hpUILabel != null)
		{
			Destroy(this.hpUILabel.transform.parent.parent.gameObject);
		}
        
		StopGameCoroutines();
		
		if (JAManager.I != null && JAManager.I.m_nTitleBStageIndex > (int) this.StageLimit)
		{
			JAManager.I.m_nTitleBStageIndex = (int)this.StageLimit;
		}
		isQuickNext = false;
		isPlayAgain = false;
		this.jtjPanel.wigets[4].SetActive(false);
		this.jtjPanel.wigets[5].SetActive(false);
        
		StopAllDebuff();
	}

	public bool isHumanoid (Mob myMob)
	{
		bool humanoid =  myMob.myMobType == Mob.MobType.soldier || 
			myMob.myMobType == Mob.MobType.sniper || 
			myMob.myMobType == Mob.MobType.elite ||
			myMob.myMobType == Mob.MobType.zombie ||
				myMob.myMobType == Mob.MobType.GangFat;
		
		return humanoid;
	}
    
	public bool isUnableMelee (Mob myMob)
	{
		// Big mobs are excluded from melee whatever their type.
		bool excludedFromMelee = myMob.myMobType == Mob.MobType.turret || 
			myMob.myMobType == Mob.MobType.spider ||
				myMob.myMobType == Mob.MobType.psoldier || 
					myMob.myMobType == Mob.MobType.fire || 
						myMob.myMobType == Mob.MobType.golam || 
							myMob.m_bBigMob;
		
		return excludedFromMelee;
	}
    
	private void StageJumpButton()
	{
		StartOffScreenOn(0.1f);
	}

	internal void WalkSound()
	{
		myAudio_effect.PlayOneShot(this.audioClips[0], 1f);
	}
    
	public void UpdateKeyUI()
	{
		// The key widget shows while keys are required or held, and hides only when both counts
		// are zero.
		if ((mustHaveKeysCount > 0 && panel__Play.wigets[10].activeSelf == false) || haveKeysCount > 0)
		{
			panel__Play.wigets[10].SetActive(true);
		}
		else if (mustHaveKeysCount == 0 && haveKeysCount == 0)
		{
			panel__Play.wigets[10].SetActive(false);
		}
        
		// Example label text is "x 2 / 5", or "x 2" when no keys are required.
		StringBuilder sb = new StringBuilder();
		sb.Append("x ");
		sb.Append(haveKeysCount.ToString());
		if (mustHaveKeysCount > 0)
		{
			sb.Append(" / ");
			sb.Append(mustHaveKeysCount.ToString());
		}
		panel__Play.wigets[11].GetComponent<UILabel>().text = sb.ToString();
	}
}
