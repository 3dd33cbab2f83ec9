/*
 * Runs timed status effects on this character (flame, bleeding, paralysis), several player actions
 * (grenade throw, claymore placement, landing, a three-step melee combo), menu and fire button
 * handlers, and dash-target selection. Each Start method for a debuff returns early while
 * isImmortal or isDead is set. It then uses a damage field or flag as a "running" marker, so a
 * repeat call does not start a second coroutine. Actions start through StartAction and only when
 * playingActionName is empty; the action coroutines end with StopAction. Combo progress is carried
 * from one MeleeB to the next by lastMeleeBState and the RememberMeleeB timer.
 * StartCheckDashTarget polls getDashTarget and restarts DisplayDashTarget whenever the chosen
 * target changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class shooterRoot : MonoBehaviour {

	/// <summary>
	/// Cancels the flame debuff at once. It clears the damage marker so StartDebuffFlame can start
	/// again, restores animator speed, and stops both the flame and burning effects.
	/// </summary>
	private void StopDebuffFlame(){
		debuffFlameDamage = 0;
		if(mySBPC!=null){
			mySBPC.myAnimator.speed = 1f;
		}
		myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
		myTransform.FindChild("effect_debuffBurning").particleSystem.Stop();
		StopCoroutine("DebuffFlame");
	}
	
	public void StartDebuffFlame(int type){
		if(isImmortal){
			return;
		}
		if(isDead){
			return;
		}
		// Zero damage is the "not running" marker: DebuffFlame sets it on entry and clears it
		// after its 0.2 s wait, so calls inside that window do nothing. Type 1 stops and restarts
		// Burning, so a repeat call resets it rather than stacking.
		if(debuffFlameDamage==0){
			if(type==1){
				StopCoroutine("Burning");
				StartCoroutine("Burning");
			}else{
			StartCoroutine("DebuffFlame");
			}
		}
	}
	private IEnumerator DebuffFlame(){
	// A single hit scaled by stage: at NowStageLevel 4 it deals 5+0.5*4 = 7.
	debuffFlameDamage = 5+0.5f*NowStageLevel;//5
	if(mySBPC!=null){
		if(!isTumbling){
			mySBPC.myAnimator.speed = 0.6f;
		}
	}
	myTransform.FindChild("effect_debuffFlame").particleSystem.Play();
	DamageHitPoint(debuffFlameDamage);
	if((float)hitPoint<1){
		StartHit(Vector3.zero, 0, 0, 5f);
	}
	// The slowdown to 0.6 applies only when not tumbling, but the reset to speed 1 after the 0.2 s
	// wait is unconditional.
	yield return new WaitForSeconds(0.2f);
	debuffFlameDamage = 0;
	if(mySBPC!=null){
		mySBPC.myAnimator.speed = 1f;
	}
	myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
	}
	
	private IEnumerator DebuffFlame2(){
	// Weaker variant of the same sequence: at stage level 4 it deals 2+0.2*4 = 2.8.
	debuffFlameDamage = 2+0.2f*NowStageLevel;
	if(mySBPC!=null){
		if(!isTumbling){
			mySBPC.myAnimator.speed = 0.6f;
		}
	}
	myTransform.FindChild("effect_debuffFlame").particleSystem.Play();
	DamageHitPoint(debuffFlameDamage);
	if((float)hitPoint<1){
		StartHit(Vector3.zero, 0, 0, 5f);
	}
	yield return new WaitForSeconds(0.2f);
	debuffFlameDamage = 0;
	if(mySBPC!=null){
		mySBPC.myAnimator.speed = 1f;
	}
	myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
	}
	
	private void StopDebuffFlameDestiny(){
		debuffFlameDestinyDamage = 0;
		if(mySBPC!=null){
			mySBPC.myAnimator.speed = 1f;
		}
		myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
		StopCoroutine("DebuffFlameDestiny");
	}
	
	public void StartDebuffFlameDestiny(){
		if(isImmortal){
			return;
		}
		if(isDead){
			return;
		}
		if(debuffFlameDestinyDamage==0){
			StartCoroutine("DebuffFlameDestiny");
		}
	}
	private IEnumerator DebuffFlameDestiny(){
		// Same 0.2 s slowdown and effect as DebuffFlame, but it deals no damage;
		// debuffFlameDestinyDamage only marks it as running, and isDebuffed is held for the
		// window.
		isDebuffed = true;
		debuffFlameDestinyDamage = 5+0.5f*NowStageLevel;//5
		if(mySBPC!=null){
			if(!isTumbling){
				mySBPC.myAnimator.speed = 0.6f;
			}
		}
		myTransform.FindChild("effect_debuffFlame").particleSystem.Play();
		
		yield return new WaitForSeconds(0.2f);
		debuffFlameDestinyDamage = 0;
		if(mySBPC!=null){
			mySBPC.myAnimator.speed = 1f;
		}
		myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
		isDebuffed = false;
	}

	public void StartDebuffBleeding(){
		if(isImmortal){
			return;
		}
		if(isDead){
			return;
		}
		// Every call refills the counter to 2, even while bleeding is running, so repeated hits
		// extend the bleed instead of starting a second coroutine.
		BleedingCounter = 2f;
		if(debuffBleedingDamage==0){
			StartCoroutine("DebuffBleeding");
		}
	}
	private IEnumerator DebuffBleeding(){
		isDebuffed = true;
		debuffBleedingDamage = 2+0.2f*NowStageLevel;
		// Each 0.2 s tick removes 0.2, so a fresh bleed lasts about ten ticks, roughly two
		// seconds. At stage level 4 each tick deals 2+0.2*4 = 2.8.
		while(BleedingCounter>0){
			BleedingCounter -= 0.2f;
			if(mySBPC!=null){
				if(!isTumbling){
					mySBPC.myAnimator.speed = 0.6f;
				}
			}
			myTransform.FindChild("effect_debuffBleeding").particleSystem.Play();
			// A tick lands only while hitPoint is above the tick damage, so bleeding alone cannot
			// bring hitPoint to zero.
			if((float)hitPoint>debuffBleedingDamage){
				DamageHitPoint(debuffBleedingDamage);
			}
			// Breaking before the wait still runs the cleanup below, which resets the marker so
			// that the next StartDebuffBleeding starts fresh.
			if(mustCloseCoroutine)break;
			yield return new WaitForSeconds(0.2f);
		}
		debuffBleedingDamage = 0;
		BleedingCounter = 0;
		if(mySBPC!=null){
			mySBPC.myAnimator.speed = 1f;
		}
		myTransform.FindChild("effect_debuffBleeding").particleSystem.Stop();
		isDebuffed = false;
	}
	
	public void StartDebuffParalyze(float duration){
		if(isImmortal){
			return;
		}
		if(isDead){
			return;
		}
		// A new duration replaces the remaining one, and the running paralysis ticks it down.
		ParalyzeCounter = duration;
		if(!isParalized){
			StartCoroutine(DebuffParalyze());
		}
	}
	private IEnumerator DebuffParalyze(){
		isParalized = true;
		isDebuffed = true;
		while(ParalyzeCounter>0){
			ParalyzeCounter -= 0.2f;
			if(mySBPC!=null){
				if(!isTumbling){
					// Paralysis slows the animator to 0.2, harder than the 0.6 used by flame and
					// bleeding. Each tick replays the effect.
					mySBPC.myAnimator.speed = 0.2f;
				}
			}
			myTransform.FindChild("effect_debuffParalize").particleSystem.Play();
			if(mustCloseCoroutine)break;
			yield return new WaitForSeconds(0.2f);
		}
		ParalyzeCounter = 0;
		if(mySBPC!=null){
			mySBPC.myAnimator.speed = 1f;
		}
		myTransform.FindChild("effect_debuffParalize").particleSystem.Stop();
		isParalized = false;
		isDebuffed = false;
	}
	
	public void StartGolamDebuffFlame(){
		if(isImmortal){
			return;
		}
		if(isDead){
			return;
		}
		if(debuffGolamFlameDamage==0){
			StartCoroutine("DebuffGolamFlame");
		}
	}
	private IEnumerator DebuffGolamFlame(){
	// Deals damage like DebuffFlame but never slows the animator, although it still forces the
	// speed back to 1 afterward.
	debuffGolamFlameDamage = 5+0.5f*NowStageLevel;//5
	myTransform.FindChild("effect_debuffFlame").particleSystem.Play();
	DamageHitPoint(debuffGolamFlameDamage);
	if((float)hitPoint<1){
		StartHit(Vector3.zero, 0, 0, 5f);
	}
	yield return new WaitForSeconds(0.2f);
	debuffGolamFlameDamage = 0;
	if(mySBPC!=null){
		mySBPC.myAnimator.speed = 1f;
	}
	myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
	}
	
	private void StopFragReal(){
		StopAction();
	}
	
	private void StartFragReal(Vector3 screenPoint){
		if(isFragTesting){
			if(FragTestIsWellDone()){
				isFragTesting = false;
			}
		}
		
		// The pending fragPoint is copied and cleared before any early return, so an aim point is
		// used up even when the throw is refused. A throw needs a passed frag test (when one is
		// running), a touch outside zone 6, a grenade and no playing action.
		screenPoint_FragReal = screenPoint;
		fragPoint_FragReal = fragPoint;
		fragPoint = Vector3.zero;
		myLineRenderer.enabled = false;
		if(isFragTesting){
			return;
		}
		if(WhatZoneInTouchScreen(screenPoint)==6){
			return;
		}
		if(grenadesCount<1){
			return;
		}
		switch(playingActionName){
		case "":
			break;
		default:
			return;
		}
		StartAction("FragReal");
	}
	
	private IEnumerator FragReal(){
		// The grenade count, its label and the cooldown update before the turn below, so the
		// grenade is spent even if the action is stopped while turning.
		GrenadeUsed++;
		grenadesCount--;
		QuitHideInObject();
		DoVibrate(0.2f, 0.07f);
		grenadesCountStringLabel.SetText(grenadesCount.ToString(), 0);
		StartCoroutine(RecoverFragCool());
		IncrementAchievementById(Achievement.GrenadeCode[0], 1);
		MobsManager.timeToPeace = Time.time + 1f;
		
		codeNumberOfAnimator = 117;
		moveDirection = SetDirection(fragPoint_FragReal - myTransform.position, true);
		moveSpeed = 0;
		
		// 回転をフレンドリにする
		float tCounter = 0;
		// Turns toward the aim point for 0.5 s with a frame-rate-scaled lerp, with moveSpeed held
		// at 0, before Frag releases the grenade.
		while(tCounter<0.5f){
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(moveDirection), 10*Time.deltaTime);
		yield return null;
		tCounter+=Time.deltaTime;
		}
		
		Frag(true, screenPoint_FragReal);
		StopAction();
	}

	private void StopPlaceClaymore(){
		if(mySBPC){
			mySBPC.myAnimator.speed = 1f;
		}
		StopAction();
	}
	
	private void StartPlaceClaymore(){
		// Uses the same copy-then-clear step as StartFragReal; the spot must be within 2 units of
		// the player.
		position_PlaceClaymore = fragPoint;
		fragPoint = Vector3.zero;
		if(DistanceToPlayer(position_PlaceClaymore)>2f){
			return;
		}
		if(grenadesCount<1){
			return;
		}
		switch(playingActionName){
		case "":
			break;
		default:
			return;
		}
		StartAction("PlaceClaymore");
	}
	
	private IEnumerator PlaceClaymore(){
		isInputable = true;
		lookingRotationIsOutControlled = false;
		
		Vector3 direction = position_PlaceClaymore - myTransform.position;
		direction.y = 0;
		float distance = direction.magnitude;
		moveDirection = direction.normalized;
		// Approach speed is the distance minus the 0.4 stop radius, doubled: at 1.5 units this
		// gives 1.1, then 2.2. At 0.6 units or less the player turns in place for 0.6 s instead,
		// at up to 400 degrees per second.
		moveSpeed = distance - 0.4f;
		if(moveSpeed>0.2f){
			moveSpeed *= 2;
			// Nothing in this loop moves the player; it only waits until the distance falls to
			// 0.4.
			while(Vector3.Distance(myTransform.position, position_PlaceClaymore)>0.4f){
				yield return null;
			}
			moveSpeed = 0;
		}else{
			moveSpeed = 0;
			// 回転をフレンドリにする
			float tCounter = 0;
			while(tCounter<0.6f){
				myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.LookRotation(moveDirection), 400*Time.deltaTime);
				yield return null;
				tCounter+=Time.deltaTime;
			}
		}
		
		codeNumberOfAnimator = 131;
		if(mySBPC){
			mySBPC.myAnimator.speed = 2f;
		}
		// The mine spawns and the grenade count drops only after this 1 s wait, so stopping
		// earlier costs no grenade. StopPlaceClaymore puts the doubled animator speed back to 1.
		yield return new WaitForSeconds(1f);
		
		Instantiate(one.gos[15], position_PlaceClaymore, one.gos[15].transform.rotation);
		grenadesCount--;
		grenadesCountStringLabel.SetText(grenadesCount.ToString(), 0);
		
		if(mySBPC){
			mySBPC.myAnimator.speed = 1f;
		}
		StopAction();
	}
	
	private void StopLanding(){
		StopAction();
	}
	
	internal void StartLanding(){
		// Landing may interrupt a Tumble, but no other action.
		switch(playingActionName){
		case "":
			break;
		case "Tumble":
			StopTumble();
			break;
		default:
			return;
		}
		StartAction("Landing");
	}
	
	private IEnumerator Landing(){
		// Lasts 1 s in all: 0.2 s moving forward, then the impact (sound when on stage, noise
		// range raised to at least 10, vibration), 0.2 s, the landing sound, and 0.6 s of
		// recovery.
		codeNumberOfAnimator = 116;
		moveDirection = myTransform.forward;
		
		yield return new WaitForSeconds(0.2f);
		moveSpeed = 0;
		// 振動
		if(isOnStage){
			myAudio_effect.PlayOneShot(audioClips[5], AudioListener.volume);
		}
		if(wannaNoiseRange<10){
			wannaNoiseRange = 10;
		}
		DoVibrate(1f, 0.1f);
		yield return new WaitForSeconds(0.2f);
		myAudio_effect.PlayOneShot(audioClips[28], AudioListener.volume);//着地音源
		yield return new WaitForSeconds(0.6f);
		
		StopAction();
	}
	
	private void StopMeleeB(){
		// Remembers the interrupted step, so the combo window still applies after a cancel.
		StartRememberMeleeB(meleeBState);
		meleeBState = 0;
		StopAction();
	}
	
	private void StartMeleeB(Transform closeMob){
		switch(playingActionName){
		case "":
			break;
		default:
			return;
		}
		meleeBMob = closeMob;
		StartAction("MeleeB");
	}
	private IEnumerator MeleeB(){
		isInputable = true;
		MeleeShoot = false;

		// The step follows the remembered last step: 1 leads to 2 and 2 leads to 3. Anything else,
		// including the 3 that RememberMeleeB writes when the window closes, restarts at 1.
		if(lastMeleeBState==1){
			meleeBState = 2;
		}else if(lastMeleeBState==2){
			meleeBState = 3;
		}else{
			meleeBState = 1;
		}
		
		Mob mob = meleeBMob.GetComponent<Mob>();

		if(mob!=null){
			// 相手が前のモブと違ったら最初から
			if(mob!=lastMeleeBMob){
				meleeBState = 1;
			}
			lastMeleeBMob = mob;
		}

		
		StartZoomCamera();
		float duration = 0;
		float hitTime = 0;
		if(meleeBState==1){
			// Each step has a minimum range. In step 1, being closer than 0.8 with the two facings
			// more than 120 degrees apart drops the combo for a short dash attack after a small
			// nudge. Steps 2 and 3 do the same under 0.9 and 1.2, whatever the facing.
			if(Vector3.Distance(myTransform.position, meleeBMob.position)<0.8f){
				if(Quaternion.Angle(myTransform.rotation, meleeBMob.rotation)>120){
					MeleeShoot = false;
					meleeBState = 0;
					charaCon.Move(moveDirection*0.4f+Vector3.Cross(moveDirection, Vector3.up)*-0.1f);
					StopAction();
					target_DashAttack = meleeBMob;
					StartDashAttackShort();
					yield break;
				}
			}
			if(mySBPC!=null){
				mySBPC.myAnimator.speed = 1.2f;
			}
			// Swing lengths are 0.416, 0.583 and 0.833 s for steps 1 to 3; the loop below runs for
			// that time unless mustCloseCoroutine is set.
			duration = 0.416f;
			hitTime = 0.166f;
		}else if(meleeBState==2){
			if(Vector3.Distance(myTransform.position, meleeBMob.position)<0.9f){
				MeleeShoot = false;
				meleeBState = 0;
				charaCon.Move(moveDirection*0.4f+Vector3.Cross(moveDirection, Vector3.up)*-0.1f);
				StopAction();
				target_DashAttack = meleeBMob;
				StartDashAttackShort();
				yield break;
			}
			if(mySBPC!=null){
				mySBPC.myAnimator.speed = 1.2f;
			}
			duration = 0.583f;
			hitTime = 0.25f;
		}else if(meleeBState==3){
			if(Vector3.Distance(myTransform.position, meleeBMob.position)<1.2f){
				MeleeShoot = false;
				meleeBState = 0;
				charaCon.Move(moveDirection*0.4f+Vector3.Cross(moveDirection, Vector3.up)*-0.1f);
				StopAction();
				target_DashAttack = meleeBMob;
				StartDashAttackShort();
				yield break;
			}
			if(mySBPC!=null){
				mySBPC.myAnimator.speed = 1.2f;
			}
			duration = 0.833f;
			hitTime = 0.333f;
			myAudio_effect.PlayOneShot(audioClips[18]);//突き音源
		}

		moveDirection = SetDirection(meleeBMob.position - myTransform.position, true);
		moveSpeed = 0;
		bool isHitted = false;

		// BeImmortal runs for 0.2 s from the start of the swing.
		StartCoroutine(BeImmortal(0.2f));

		float tCounter = 0;
		while(tCounter<duration){
			if(mustCloseCoroutine){
				break;
			}
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(moveDirection), 10*Time.deltaTime);
			wannaNoiseRange = 2;
			// 判定イベントを吸う
			if(MeleeEvent>0 && isHitted==false){
				// 攻撃

				if(mob != null){
					// With facings less than 120 degrees apart, a hit deals
					// (hitPointMax+meleeDamage)*multiplier: for hitPointMax 100 and meleeDamage 20
					// that is 120 against a humanoid and 24 otherwise. Other hits deal
					// meleeDamage*multiplier plus 10% of hitPointMax, with the first part doubled
					// on step 3: 20*2+10 = 50.
					float MeleeMultiply = 1f;
					if(isHumanoid(mob) == false){
						MeleeMultiply = 0.2f;
					}
					
					if(Quaternion.Angle(myTransform.rotation, mob.transform.rotation)<120){
						DoVibrate(0.8f, 0.15f);
						mob.StartHit((mob.hitPointMax+meleeDamage)*MeleeMultiply, Mob.AttackType.melee, myTransform.position - moveDirection);
						IncrementAchievementById(Achievement.BackAttackCode[0], 2);
					}else if(meleeBState==3){
						DoVibrate(1f, 0.15f);
						mob.StartHit(meleeDamage*MeleeMultiply*2+mob.hitPointMax*0.1f, Mob.AttackType.meleeF, myTransform.position - moveDirection);
					}else if(meleeBState==2){
						DoVibrate(0.8f, 0.1f);
						mob.StartHit(meleeDamage*MeleeMultiply+mob.hitPointMax*0.1f, Mob.AttackType.meleeF, myTransform.position - moveDirection);
					}else{
						DoVibrate(0.8f, 0.1f);
						mob.StartHit(meleeDamage*MeleeMultiply+mob.hitPointMax*0.1f, Mob.AttackType.melee, myTransform.position - moveDirection);
					}
				}
				
				StartCoroutine(ShakeScreen(0.4f, 0.4f));
				if(Random.Range(0, 2)==0){
					myAudio_effect.PlayOneShot(audioClips[6]);//殴り音源
				}else{
					myAudio_effect.PlayOneShot(audioClips[7]);//殴り音源
				}
				if(wannaNoiseRange<2){
					wannaNoiseRange = 2;
				}
				// Setting isHitted and clearing MeleeEvent limit each swing to one hit, even if
				// more events arrive.
				isHitted = true;
				MeleeEvent = 0;
				
			}else if(isHitted){
				if(meleeBMob!=null){
					if(meleeBMob.GetComponentInChildren<ShootableObject>()!=null){
						// After the hit, a set MeleeShoot cuts the swing short: the step's nudge
						// is applied, the action stops, and the player locks onto the mob's
						// ShootableObject.
						if(MeleeShoot){
							// ロックするモブが正常だったらショートカットに入る
							if(meleeBState==1){
								charaCon.Move(moveDirection*0.7f+Vector3.Cross(moveDirection, Vector3.up)*0.3f);
							}else if(meleeBState==2){
								charaCon.Move(moveDirection*0.8f);
							}else if(meleeBState==3){
								charaCon.Move(moveDirection*0.4f+Vector3.Cross(moveDirection, Vector3.up)*-0.1f);
							}

							meleeBState = 0;
							StopAction();
							MeleeShoot = false;
							
							LockOn(meleeBMob.GetComponentInChildren<ShootableObject>());
						}
					}
				}
			}
		
			yield return null;
			tCounter+=Time.deltaTime;
		}

		MeleeEvent = 0;
		// meleeBState is advanced here but forced to 0 before StopAction, so only lastMeleeBState
		// carries the combo on. The nudge for each step is applied one frame later.
		StartRememberMeleeB(meleeBState);
		if(meleeBState==1){
			meleeBState = 2;
			yield return null;
			charaCon.Move(moveDirection*0.7f+Vector3.Cross(moveDirection, Vector3.up)*0.3f);
		}else if(meleeBState==2){
			meleeBState = 3;
			yield return null;
			charaCon.Move(moveDirection*0.8f);
		}else if(meleeBState==3){
			meleeBState = 0;
			yield return null;
			charaCon.Move(moveDirection*0.4f+Vector3.Cross(moveDirection, Vector3.up)*-0.1f);
		}
		meleeBState = 0;
		StopAction();
	}

	private void StartRememberMeleeB(sbyte _lastMeleeBState){
		StopCoroutine("RememberMeleeB");
		lastMeleeBState = _lastMeleeBState;
		StartCoroutine("RememberMeleeB");
	}
	
	private IEnumerator RememberMeleeB(){
		// Combo window: after step 1 or 2 the remembered step lasts 1 s, so a MeleeB within that
		// second continues the combo. Afterward, or at once after step 3, it becomes 3 and the
		// next attack restarts at step 1. StartRememberMeleeB stops the old timer first, so only
		// the newest window counts.
		float delay = 0;
		if(lastMeleeBState==1){
			delay = 1f;
		}else if(lastMeleeBState==2){
			delay = 1f;
		}else if(lastMeleeBState==3){
			delay = 0;
		}
		yield return new WaitForSeconds(delay);
		lastMeleeBState = 3;
	}

	private float[] TenFloats(float a, float b, float c, float d, float e, float f, float g, float h, float i, float j	){
		// Returns a new array holding the ten arguments in order, from a at index 0 to j at index
		// 9.
		float[] returnArray = new float[10];
		returnArray[0]= a;
		returnArray[1]= b;
		returnArray[2]= c;
		returnArray[3]= d;
		returnArray[4]= e;
		returnArray[5]= f;
		returnArray[6]= g;
		returnArray[7]= h;
		returnArray[8]= i;
		returnArray[9]= j;
		
		return returnArray;
	}


//--ボタンエフェクト関連
	private void ButtonM(GameObject button){
		// Toggles the menu button: the first press shows the arrow and ButtonSet_MenuOn, the
		// second marks the arrow isBreaked and hides the set through ButtonMOff. Ignored during
		// auto play.
		if(isAutoPlaying) return;

		if(buttonMIsPressed==false){
			buttonMIsPressed = true;
			GameObject arrow = button.transform.parent.parent.Find("Sprite_arrow").gameObject;
			arrow.SetActive(true);
			arrow.GetComponent<SpotSprite>().StartShuttleEffect(arrow.transform.TransformPoint(Vector3.up*1.6f), 0.6f,0,0);
			// ボタン有効に
			button.transform.parent.parent.Find("ButtonSet_MenuOn").gameObject.SetActive(true);
		}else{
			buttonMIsPressed = false;
			button.transform.parent.parent.Find("Sprite_arrow").GetComponent<SpotSprite>().isBreaked = true;
			StartCoroutine(ButtonMOff(button.transform.parent.parent.Find("ButtonSet_MenuOn").gameObject));
		}
	}
	
	private IEnumerator ButtonMIng(GameObject button){
		// ButtonMenuOn is activated only if the press lasts over 1 s; releasing earlier or
		// mustCloseCoroutine ends the wait without it.
		float timeToOpen = Time.time+1f;
		while(buttonMIsPressed){
			if(Time.time>timeToOpen){
				button.transform.parent.Find("ButtonMenuOn").gameObject.SetActive(true);
				break;
			}
			if(mustCloseCoroutine)break;
			yield return null;
		}
	}
	
	private void ButtonMOn(){
		// Opens the pause menu when both states are -1 and closes it from state 1; any other state
		// is ignored.
		if(pauseMenuState== -1 && gameOverMenuState== -1){
			StartCoroutine(SetPauseMenu(true, true));
		}else if(pauseMenuState==1){
			StartCoroutine(SetPauseMenu(false, false));
		}
	}
	
	private IEnumerator ButtonMOff(GameObject button){
		yield return new WaitForSeconds(0.1f);
		// Fades the sprite alpha from 0.6 to 0 over 0.6 s only when pauseMenuState is 11;
		// otherwise the set is hidden right after the 0.1 s delay.
		if(pauseMenuState==11){
			float counter = 0.6f;
			while(counter>0){
                button.GetComponentInChildren<UISprite>().alpha = counter;
				if(mustCloseCoroutine)break;
				yield return null;
				counter -= Time.deltaTime;
			}
		}
		button.SetActive(false);
	}
	
	private void ButtonV(){
        if(!isInputable)return;
		if(isShootDisabledC)return;
		// Aim mode opens only when fragCool is exactly 1 and a grenade remains.
		if(fragCool==1 && grenadesCount>0){
			DoVibrate(0.1f, 0.05f);
			SetFragMode(true);
		}
	}
	private void SetFragMode(bool isOn){
		// テスト中の場合、一時的に投擲操作は無効になる
		if(isFragTesting){
			isFragTesting = false;
		}
		if(isOn){
			isFragMode = true;
			if(isMobilePlatform){
				// On mobile, time almost stops while aiming; turning the mode off restores
				// timeScale 1 on every platform.
				Time.timeScale = 0.00001f;
			}
			fragRing.SetActive(true);
			if(mySBPC.GetComponent<SBPC_test>()!=null){
				myTransform.Find("ring_greenRange").gameObject.SetActive(true);
			}
		}else{
			isFragMode = false;
			fragRing.SetActive(false);
			Time.timeScale = 1;
			if(mySBPC.GetComponent<SBPC_test>()!=null){
				myTransform.Find("ring_greenRange").gameObject.SetActive(false);
			}
		}
	}
	
	private void ButtonHoldFire(){
		myAudio_effect.PlayOneShot(audioClips[2]);
		// Releases both locked targets and latches and turns off shoot modes 0, 1 and 2.
		if(apL.lockedTarget!=null){
			apL.lockedTarget.LockOffMe();
		}
		if(apR.lockedTarget!=null){
			apR.lockedTarget.LockOffMe();
		}
		latchingFingerL = -1;
		latchingFingerR = -1;
		apL.isLatching = false;
		apR.isLatching = false;
		SetShootMode(0, false,0,0);
		SetShootMode(1, false,0,0);
		SetShootMode(2, false,0,0);
	}
	private void ButtonA(){
        if(!isInputable)return;
		// ここで行動変更
		SelectButtonAAction();
	}
	
	private void ButtonK(){
        if(!isInputable)return;
        if(!myAEPIsOn)return;
		SelectButtonKAction();
	}

	private IEnumerator DisplayDashTarget(){
		DashTargetIcon.SetActive(true);
		// Keeps the icon 1 unit above the target each frame until DashTarget becomes null, then
		// hides it.
		while(DashTarget!=null){
			DashTargetIcon.transform.position = DashTarget.position + Vector3.up*1f;
			yield return null;
		}
		DashTargetIcon.SetActive(false);
	}
	private IEnumerator StartCheckDashTarget(){
		while(true){
			Transform oldDashTarget = DashTarget;
			// Polled every 0.1 s. Only at full KickCool is a target searched for; the display
			// restarts only when the target changes, and myAEPUIFilledSprite2 replaces the first
			// sprite while a target exists.
			if(KickCool==1){
				DashTarget = getDashTarget();
				
				if(DashTarget!=null){
					if(oldDashTarget!=DashTarget){
						StopCoroutine("DisplayDashTarget");
						StartCoroutine("DisplayDashTarget");
					}
					myAEPUIFilledSprite.GetComponent<UISprite>().enabled = false;
					myAEPUIFilledSprite2.GetComponent<UISprite>().enabled = true;
				}else{
					myAEPUIFilledSprite.GetComponent<UISprite>().enabled = true;
					myAEPUIFilledSprite2.GetComponent<UISprite>().enabled = false;
				}
			}else{
				// While cooling down, a target is kept only while KickCool is 0.5 or less and is
				// cleared above that.
				if(KickCool>0.5f){
					DashTarget = null;
				}
				myAEPUIFilledSprite.GetComponent<UISprite>().enabled = true;
				myAEPUIFilledSprite2.GetComponent<UISprite>().enabled = false;
			}

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public Transform getDashTarget(){
		Transform result = null;
		Vector3 direction = moveDirection;
		// Uses the stick direction while there is input, otherwise the current move direction.
		if(moveSpeed_input>0){
			direction = moveDirection_input;
		}
		direction.Normalize();
		float angle = 1;
		// Candidates are colliders within 3 units of the shoot pivot on layerMasks[9], traced
		// through their rigidbody's ShootableObject to its myShotMaster.
		Collider[] cols = Physics.OverlapSphere(transform_ShootPivot.position, 3.0f, layerMasks[9].value);
		for(int i = 0; i <cols.Length; i++) {
			if(cols[i].attachedRigidbody != null){
				ShootableObject shootable = cols[i].attachedRigidbody.GetComponent<ShootableObject>();
				if(shootable != null){
					if(shootable.myShotMaster	!=null){
						Transform targetTransform = null;
						Mob mob = shootable.myShotMaster.GetComponent< Mob >();
						PvPBot pvpBot = shootable.myShotMaster.GetComponent< PvPBot >();
						if(mob != null){
							// A mob is offered as a dash target only when isUnableMelee is false and
							// it is not distorted; pvp bots skip both checks.
							if(isUnableMelee(mob)==false && mob.isDistorted==false){
								targetTransform = mob.transform;
							}
						}else if(pvpBot != null){
								targetTransform = pvpBot.transform;
						}
						if(targetTransform != null){
							// Only targets less than 1 unit above or below the player count.
							if(targetTransform.position.y-myTransform.position.y<1){
								if(targetTransform.position.y-myTransform.position.y>-1){
									Vector3 targetDirection = SetDirection(targetTransform.position-myTransform.position, true);
									// The score is the distance between the two direction vectors,
									// 0 when they match. The starting bound of 1 rejects scores of
									// 1 or more, the smallest score wins, and null is returned
									// when nothing qualifies.
									float tempAngle = Vector3.Distance(targetDirection,direction);
									if(tempAngle<angle){
										angle = tempAngle;
										result = targetTransform;
									}
								}
							}
						}
					}
				}
			}
		}
		
		return result;
	}
}
