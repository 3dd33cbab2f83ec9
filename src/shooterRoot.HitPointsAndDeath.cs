/*
 * Handles the player character's hit reactions, hit points, death and respawn, along with audio
 * fades and scripted camera-pivot moves. Each Start* hit method stops the action named in
 * playingActionName, stores the hit parameters in fields and calls StartAction with a new action
 * name. The coroutine of that name reads those fields and drives moveSpeed, moveDirection and
 * rotation frame by frame. Every hit-point change goes through SetHitPoint, and each reaction
 * coroutine checks hitPoint when it ends and starts Die once it has reached zero. Most loops poll
 * mustCloseCoroutine so they can exit early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public partial class shooterRoot : MonoBehaviour {

	/// <summary>
	/// Pushes the character away from centerOfPower_HitKnockBack for 0.5 s while turning it to face
	/// the source. Speed follows power times 2, 4, 3 and 2 in successive 0.1 s windows, then times
	/// 1. For example, power 5 gives 10, 20, 15, 10 and then 5.
	/// </summary>
	private IEnumerator HitKnockBack()
	{
		codeNumberOfAnimator = 112;
		moveDirection = SetDirection(myTransform.position-centerOfPower_HitKnockBack, true);
		StartCoroutine (ShakeScreen(1f, 0.5f));
		DoVibrate (1f, 0.2f);
		float duration = 0.5f;
		float tCount = 0f;
		while(tCount < duration ){
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, 
			                                      Quaternion.LookRotation(-moveDirection), 
			                                      10f * Time.deltaTime);

			if(tCount < 0.1f){
				moveSpeed = power_HitKnockBack*2f;
			}else if(tCount < 0.2f){
				moveSpeed = power_HitKnockBack*4f;
			}else if(tCount < 0.3f){
				moveSpeed = power_HitKnockBack*3f;
			}else if(tCount < 0.4f){
				moveSpeed = power_HitKnockBack*2f;
			}else{
				moveSpeed = power_HitKnockBack*1f;
			}

			// Checked before the yield, so a close request ends the loop at once; the cleanup
			// after the loop still runs.
			if(mustCloseCoroutine){
				break;
			}
			yield return null;
			tCount += Time.deltaTime;
		}
		// The character was turned toward the push source during the loop, so -forward points away
		// from it.
		moveDirection = -myTransform.forward;
		StopAction ();
		
		// Death is checked only after the push ends, so damage that empties HP during the push
		// leads to Die here.
		if(hitPoint <= 0){
			StartCoroutine(Die());
		}
	}

	
	private void StopKnockDown(){
		StopAction ();
	}

	/// <summary>
	/// Only the actions in this switch can be interrupted. Any other playingActionName, including
	/// "KnockDown" itself, reaches default and returns, so the knockdown is ignored. An empty name
	/// means no action is playing.
	/// </summary>
	private void StartKnockDown(Vector3 centerOfPower, float power){ //쓰러지는 힘과 방향

		switch (playingActionName) {
		case "": //기본
			break;
		case "FragReal":
			StopFragReal();
			break;
		case "PlaceClaymore":
			StopPlaceClaymore();
			break;
		case "CloseSpawnGate":
			StopCloseSpawnGate();
			break;
		case "HideInObject":
			StopHideInObject();
			break;
		case "MeleeB":
			StopMeleeB();
			break;
		case "DashAttack":
			StopDashAttack ();
			break;
		case "DashAttackShort":
			StopDashAttackShort();
			break;
		case "ShortJump":
			StopShortJump();
			break;
		case "Tumble":
			StopTumble();
			break;
		case "Landing":
			StopLanding();
			break;
		case "KnockBack":
			StopKnockBack();
			break;
		default:
			return;
		}
		// theHidable is checked again after the stops above, so any remaining hiding is ended
		// before the knockdown starts.
		if(theHidable != null){
			QuitHideInObject ();
		}

		// Stored in fields because the KnockDown coroutine reads them instead of taking
		// parameters.
		centerOfPower_KnockDown = centerOfPower;
		power_KnockDown = power;
		StartAction ("KnockDown");
	}

	/// <summary>
	/// Plays one of three hit clips, since the int Random.Range(0,3) yields 0, 1 or 2. Power is
	/// floored at 3, so power 1 becomes 3 and gives speeds 6, 12, 9, 6 and then 3. Input is
	/// re-enabled after 0.4 s while the slide continues. A surviving character then waits 0.6 s,
	/// plays clip 29 and waits 0.4 s before StopAction, about 1.5 s in total.
	/// </summary>
	IEnumerator KnockDown()
	{
		codeNumberOfAnimator = 133;
		StartCoroutine (ShakeScreen(1f, 0.5f));
		DoVibrate (1f, 0.2f);
		int random = Random.Range(0,3);
		if(random == 0){
			myAudio_effect.PlayOneShot (audioClips [3]);
		}else if(random == 1){
			myAudio_effect.PlayOneShot (audioClips [4]);
		}else{
			myAudio_effect.PlayOneShot (audioClips [27]);
		}
		moveDirection = SetDirection(myTransform.position-centerOfPower_KnockDown, true);
		// Vector3 is a struct, so this is a snapshot; facing uses the initial push direction even
		// if moveDirection changes during the loop.
		Vector3 moveDirectionXZ = moveDirection;
		if(power_KnockDown < 3f){
			power_KnockDown = 3f;
		}
		float tCount = 0f;
		while(tCount < 0.5f){
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, 
			                                       Quaternion.LookRotation(-moveDirectionXZ), 
			                                       10f * Time.deltaTime);
			if(tCount < 0.1f){
				moveSpeed = power_KnockDown*2f;
			}else if(tCount < 0.2f){
				moveSpeed = power_KnockDown*4f;
			}else if(tCount < 0.3f){
				moveSpeed = power_KnockDown*3f;
			}else if(tCount < 0.4f){
				moveSpeed = power_KnockDown*2f;
			}else{
				isInputable = true;
				moveSpeed = power_KnockDown*1f;
			}
			if(mustCloseCoroutine){
				break;
			}
			yield return null;
			tCount += Time.deltaTime;
		}
		moveSpeed = 0f;
		codeNumberOfAnimator = 0;
		isInputable = true;
		
		// yield break makes Die, not StopAction, end the knockdown once HP is gone.
		if(hitPoint <= 0){
			StartCoroutine(Die());
			yield break;
		}
		
		yield return new WaitForSeconds (0.6f);
		myAudio_effect.PlayOneShot(audioClips[29]);
		yield return new WaitForSeconds (0.4f);
		moveDirection = -myTransform.forward;
		StopAction ();
	}

	/// <summary>
	/// Reverses the state HitByBeastRush sets: healing is re-enabled and the ragdoll is switched
	/// back to the animated monster state.
	/// </summary>
	private void StopHitByBeastRush(){
		isNoHeal = false;
		if(mySBPC != null){
			mySBPC.myAnimator.enabled = true;
			mySBPC.myRagdollControl.MakeMonster();
		}
		StopAction ();
	}
	
	/// <summary>
	/// The interruptible list is shorter than StartKnockDown's. During dash attacks, short jump or
	/// knockback, this hit is ignored through the default return.
	/// </summary>
	private void StartHitByBeastRush(Vector3 pushDirection){

		switch (playingActionName) {
		case "": //기본
			break;
		case "FragReal":
			StopFragReal();
			break;
		case "PlaceClaymore":
			StopPlaceClaymore();
			break;
		case "CloseSpawnGate":
			StopCloseSpawnGate();
			break;
		case "HideInObject":
			StopHideInObject();
			break;
		case "MeleeB":
			StopMeleeB();
			break;
		case "Tumble":
			StopTumble();
			break;
		case "Landing":
			StopLanding();
			break;
		default:
			return;
		}
		if(theHidable != null){
			QuitHideInObject ();
		}
		
		pushDirection_HitByBeastRush = pushDirection;
		StartAction ("HitByBeastRush");
	}
	
	/// <summary>
	/// Runs two phases of 0.4 s each. Damage is split into 60% of BossBeast.oneThis.damageA at the
	/// start and 40% after the push, so damageA 50 gives 30 and then 20. isNoHeal stays true for
	/// the whole reaction, which blocks RegenerateHitPoint.
	/// </summary>
	IEnumerator HitByBeastRush()
	{
		codeNumberOfAnimator = 112;
		isNoHeal = true;
		moveDirection = pushDirection_HitByBeastRush;
		StartCoroutine (ShakeScreen(1f, 0.5f));
		DoVibrate (1f, 0.2f);
		if(BossBeast.oneThis != null){
			DamageHitPoint(BossBeast.oneThis.damageA*0.6f);
		}
		
		float duration = 0.4f;
		{
			float tCount = 0f;
			while(tCount < duration ){
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, 
				                                       Quaternion.LookRotation(-moveDirection), 
				                                       10f * Time.deltaTime);
				fallSpeed = -0.8f;
				// Fixed push speed that does not depend on any power value, unlike the knockback
				// reactions.
				moveSpeed = 20f;
				yield return null;
				tCount += Time.deltaTime;
			} 
		}
		if(BossBeast.oneThis != null){
			DamageHitPoint(BossBeast.oneThis.damageA*0.4f);
		}
		moveDirection = myTransform.forward;
		moveSpeed = 1f;
		codeNumberOfAnimator = 0;

		// Second phase: the animator is disabled and the body goes to the corpse ragdoll while the
		// character moves slowly forward at speed 1.
		if(mySBPC != null){
			mySBPC.myAnimator.enabled = false;
			mySBPC.myRagdollControl.MakeCorpse();
			// Making ragdoll bone 5 kinematic keeps physics from moving that bone while the rest
			// of the ragdoll goes limp.
			mySBPC.myRagdollControl.ragdollBones[5].rigidbody.isKinematic = true;
		}

		{
			float tCount = 0f;
			while(tCount < duration ){
				fallSpeed = -0.2f;

				yield return null;
				tCount += Time.deltaTime;
			}
		}
		if(mySBPC != null){
			mySBPC.myAnimator.enabled = true;
			mySBPC.myRagdollControl.MakeMonster();
		}
		isNoHeal = false;
		StopAction ();
		
		if(hitPoint <= 0){
			StartCoroutine(Die());
		}
	}
	
	/// <summary>
	/// isImmortal blocks all damage through this path. Overkill stops at 0 because SetHitPoint
	/// clamps, and a negative damage value heals.
	/// </summary>
	public void DamageHitPoint(float damage){ //몬스터에 의해 피격... 체력줄이기

		if(isImmortal){
			return;
		}

		SetHitPoint (hitPoint - damage);
	}

	/// <summary>
	/// Decrements the count and refreshes the "count/max" label and the fill sprite. Both values
	/// are cast to int before the float division, so 7 of 10 bullets gives a fill of 0.7.
	/// </summary>
	public void ConsumeBullet(){
		bulletsCount--;
		StringBuilder sb = new StringBuilder();
		sb.Append((int)bulletsCount);
		sb.Append("/");
		sb.Append((int)maxBullet);
		myBulletsStringLabel.SetText(sb.ToString(), 0);

		fragCoolUIFilledSprite.fillAmount = (float)(int)bulletsCount / (float)(int)maxBullet;
	}

	/// <summary>
	/// Ticks once per second until mustCloseCoroutine is set. HP at exactly zero never regenerates,
	/// so a character at 0 HP still reaches the death checks. The faint flag clears once HP exceeds
	/// 100, whichever way HP got there.
	/// </summary>
	IEnumerator RegenerateHitPoint(){
		while(true){
			if(!isNoHeal && Time.time > timeToRegenerateHPAgain && !isDead && hitPoint > 0f){
				SetHitPoint (hitPoint + addHP);
			}

			if(hitPoint > 100f){// 의식회복
				inFaint = false;
			}
			if(mustCloseCoroutine){
				break;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Once GameCleared is set, HP is frozen. The value is clamped to [0, hitPointMax], and the bar
	/// maps that range onto 0.29..0.99, so half HP gives 0.29 + 0.35 = 0.64. The label shows HP
	/// truncated to an int.
	/// </summary>
	void SetHitPoint(float thisHitPoint){

		if(GameCleared){
			return;
		}

		hitPoint = Mathf.Clamp (thisHitPoint, 0f, hitPointMax);
		myHPUIFilledSprite.fillAmount = 0.29f + 0.7f* System.Convert.ToSingle(hitPoint)/ System.Convert.ToSingle(hitPointMax);

		int hp = (int)(float)hitPoint;
		StringBuilder sb = new StringBuilder();
		sb.Append(hp);
		sb.Append("/");
		sb.Append(System.Convert.ToSingle(hitPointMax));
		myHPStringLabel.SetText(sb.ToString(), 0);

	}


	/// <summary>
	/// Started by name so that it can also be stopped by name through StopCoroutine.
	/// </summary>
	public void StartRescueBotDie(){
		StartCoroutine ("RescueBotDie");
	}

	/// <summary>
	/// Points the camera at the RescueBot and takes the player off stage without setting isDead.
	/// previousBGMTime saves the BGM position before the stop. After 2 s the clip in audioClips[10]
	/// plays at full volume, and after one more second the game-over menu opens.
	/// </summary>
	IEnumerator RescueBotDie(){
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = FindObjectOfType<RescueBot>().transform;
		isOnStage = false;
		StopAllAction ();
		previousBGMTime = myAudio_BGM.time;
		myAudio_BGM.Stop();

		yield return new WaitForSeconds (2f);
		myAudio_BGM.clip = audioClips [10];
		myAudio_BGM.volume = 1f;
		myAudio_BGM.Play ();
		yield return new WaitForSeconds (1f);
		StartCoroutine(SetGameOverMenu(true, true));
	}

	/// <summary>
	/// Uses the same game-over timing as the non-PvP branch of Die, but without the ragdoll, plays
	/// animator code 151 and sets canContinue to false before the menu opens. The isDead guard
	/// makes it run at most once.
	/// </summary>
	IEnumerator Despair(){ //기술적 파산

		if(isDead){
			yield break;
		}
		isDead = true;
		isOnStage = false;
		StopAllAction ();
		moveDirection = myTransform.forward;
		moveSpeed = 0f;
		charaCon.Move(Vector3.zero);
		
		codeNumberOfAnimator = 151;
		previousBGMTime = myAudio_BGM.time;
		myAudio_BGM.Stop();

		yield return new WaitForSeconds (2f);
		myAudio_BGM.clip = audioClips [10];
		myAudio_BGM.volume = 1f;
		myAudio_BGM.Play ();
		yield return new WaitForSeconds (1f);
		canContinue = false;
		StartCoroutine(SetGameOverMenu(true, true));
	}

	/// <summary>
	/// inFaint is cleared before the isDead guard, so it resets even on a repeated call. The guard
	/// makes the rest run only once while isDead stays true.
	/// </summary>
	IEnumerator Die(){

		inFaint = false;
		if(isDead){
			yield break;
		}
		isDead = true;
		isOnStage = false;

		SetHitPoint (0f);
		StopAllAction ();
		moveDirection = myTransform.forward;
		moveSpeed = 0f;
		charaCon.Move(Vector3.zero);
		
		cameraPivotisOutControlled = true;
		followingCameraRoot.smoothFollow = 1f;

		if(mySBPC != null){
			mySBPC.myAnimator.enabled = false;
			mySBPC.myRagdollControl.MakeCorpse();
		}
		ring_moveDirection.gameObject.SetActive (false);
		ring_shootDirection.gameObject.SetActive (false);
		ring_noiseRange.gameObject.SetActive (false);
		// PvP: scores[0] holds the remaining lives. The killer's bot name picks the kill slot:
		// PvPBotB uses 3, PvPBotA uses 2 and PvPBotFriend uses 1. An unknown name only logs and
		// leaves pvpKills at 0, so no streak line is shown.
		if(Application.loadedLevelName == GameSetting.Level.PvP.ToString()){
			myLifeCount--;
			PvPScore.oneThis.scores[0] = myLifeCount;
			int pvpKills = 0;
			switch(killMeGun.myPvPBot.name){
			case "PvPBotB":
				PvPScore.oneThis.kills[3] ++;
				pvpKills = PvPScore.oneThis.kills[3];
				break;
			case "PvPBotA":
				PvPScore.oneThis.kills[2] ++;
				pvpKills = PvPScore.oneThis.kills[2];
				break;
			case "PvPBotFriend":
				PvPScore.oneThis.kills[1] ++;
				pvpKills = PvPScore.oneThis.kills[1];
				break;
			default:
				Debug.Log("error");
				break;
			}
			
			PvPScore.oneThis.SetLabel();

			StringBuilder killerName = new StringBuilder();
			killerName.Append("[FF0000]");
			killerName.Append(killMeGun.myPvPBot.myNickName);
			killerName.Append("[-]");

			StringBuilder corpseName = new StringBuilder();
			corpseName.Append("[00FF00]");
			corpseName.Append(JAManager.I.myData.manage.m_stMyInfo.m_sName);
			corpseName.Append("[-]");
			PvPMessage(killerName.ToString(), corpseName.ToString(), pvpKills);
			
			// isOnStage is set back to true before the 3 s wait. If anything clears it during the
			// wait, the respawn is abandoned.
			if(myLifeCount > 0){
				isOnStage = true;
				yield return new WaitForSeconds (3f);
				if(!isOnStage){
					yield break;
				}
				PvPBot[] bots = PvPBotsManager.oneThis.allPvPBots;
				Transform[] others = new Transform[bots.Length];
				float[] distances = new float[bots.Length];
				// Each bot's transform goes to RandomPositionB with distance 1 for a friend and 10
				// otherwise. The returned point is raised 2 units before Resurrect.
				for(int i = 0; i < bots.Length; i++){
					others[i] = bots[i].transform;
					if(bots[i].isFriend){
						distances[i] = 1f;
					}else{
						distances[i] = 10f;
					}
				}
				
				myTransform.position = RandomStage.oneThis.RandomPositionB(others, distances) + Vector3.up*2f;
				Resurrect();

			}else{ // 죽음
				// With no lives left, PvP ends through StartPvPEnd with false instead of
				// respawning.
				StartPvPEnd(false);
			}
			
			
		}else{ //game over

			// Outside PvP, the BGM position is saved before stopping, and the game-over clip
			// starts 2 s later.
			previousBGMTime = myAudio_BGM.time;
			myAudio_BGM.Stop();
			yield return new WaitForSeconds (2f);
			
			myAudio_BGM.clip = audioClips [10];
			myAudio_BGM.volume = 1f;
			myAudio_BGM.Play ();
			if(BossDestiny.phaseNumber == 1 && BossDestiny.oneCenter != null){
				isAutoPlaying = true;
				isAutoPlaySkipping = isAllSkipping;
				isAutoPlaying = false;
			}

			yield return new WaitForSeconds (1f);
			// The two calls differ only in SetGameOverMenu's second argument, chosen by whether a
			// RandomStage exists in the scene.
			if(FindObjectOfType<RandomStage>() != null){ //파워팩 유지
				StartCoroutine(SetGameOverMenu(true, false));
			}else{
				StartCoroutine(SetGameOverMenu(true, true));
			}
		}
	}

	/// <summary>
	/// Runs only while the character is alive and on stage. In the two listed levels, the -8 test
	/// comes first: a y of -5 only detaches the camera, while -9 also blocks continue, bumps the
	/// achievement and starts Die. After GameCleared, a fall below -8 still reaches the camera
	/// branch.
	/// </summary>
	void CheckFallDie(){ //떨어져죽기 체크
		if(isDead || !isOnStage){
			return;
		}
		if(Application.loadedLevelName == "Stage1-3" || 
		   Application.loadedLevelName == GameSetting.Level.Up002.ToString()){
			if(myTransform.position.y < -8f && !GameCleared){
				canContinue = false;
				IncrementAchievementById(Achievement.BungieCode[0], 10f);
				StartCoroutine(Die());
			}else if(myTransform.position.y < -1f){
				cameraPivotisOutControlled = true;
				followingCameraRootIsOutControlled = true;
				followingCameraRoot.smoothFollow = 1f;
			}
		}
		// While the Zelevator boss has HP, a fall below -10 triggers the boss's FallKill. So does
		// falling with no action and fallSpeed over 0.8 while smoothFollow is not yet 1. The
		// second condition fires once, because the branch sets smoothFollow to 1.
		if(BossZelevator.oneThis != null && BossZelevator.oneThis.hitPoint > 0f){
			
			if(myTransform.position.y < -10f || 
			   (followingCameraRoot.smoothFollow != 1f 
			 && playingActionName == string.Empty
			 && fallSpeed > 0.8f)){
				cameraPivotisOutControlled = true;
				followingCameraRootIsOutControlled = true;
				followingCameraRoot.smoothFollow = 1f;
				StartCoroutine(BossZelevator.oneThis.FallKill());
			}
			
		}


	}

	/// <summary>
	/// Detaches the camera with smoothFollow -1 and spawns the drown effect 2 units below the
	/// camera target, in Stage1-3 only. isDrown is set in every level.
	/// </summary>
	private void Drow(){//빠져죽기
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.smoothFollow = -1f;
		if(Application.loadedLevelName == "Stage1-3"){
			GameObject drownEffect = Instantiate(one.gos[22], 
			                              followingCameraRoot.theTarget.position - Vector3.up*2f, 
			                              Quaternion.identity) as GameObject;
			drownEffect.SetActive(true);
		}
		
		isDrown = true;
	}

	/// <summary>
	/// Returns null when slot group 1 of the mob manager has no free entry. Otherwise it places the
	/// mob with RandomPositionC(player position, 16, 20), registers it and sets all its fields
	/// before activating the object.
	/// </summary>
	Mob RandomSpawnMob(GameObject mobPrefab){
		if(one.oneMobsManager.CountEmptyArray(1) <= 0){
			return null;
		}
		#region
		Vector3 thisPos = RandomStage.oneThis.RandomPositionC(myTransform.position, 16f, 20f);
		GameObject mobObject = Instantiate(mobPrefab, thisPos, Quaternion.identity) as GameObject;
		Mob mob = mobObject.GetComponent<Mob>();
		mob.indexNumber = one.oneMobsManager.AddMobB(mobObject.transform, 1);
		mob.textureNumber = 0;
		mob.wakeNumber = 0;
		mob.mustFakeDead = false;
		mob.myItemCode = theOne.GOCode.none;
		mob.isInitiallyHostile = true;
		
		mobObject.SetActive (true);
		#endregion
		
		return mob;
	}
	
	/// <summary>
	/// Template string 2 gets the killer for [a] and the victim for [b]. Kill counts 2 to 5 add a
	/// streak line from strings 3 to 6. Any other count leaves messageB empty, but the newline is
	/// still appended.
	/// </summary>
	public void PvPMessage(string killerName, string corpseName, int pvpKills){
		string messageA = theOne.oneThis.transform.Find ("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[2];
		
		messageA = ReplaceString(messageA, "[a]", killerName);
		messageA = ReplaceString(messageA, "[b]", corpseName);
		
		string messageB = string.Empty;
		switch(pvpKills){
		case 2:
			messageB = theOne.oneThis.transform.Find ("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[3];
			break;
		case 3:
			messageB = theOne.oneThis.transform.Find ("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[4];
			break;
		case 4:
			messageB = theOne.oneThis.transform.Find ("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[5];
			break;
		case 5:
			messageB = theOne.oneThis.transform.Find ("TextDatas/PvPMessage").GetComponent<StringStore_Google>().strings()[6];
			break;
		default:
			break;
		}
		
		messageB = ReplaceString(messageB, "[a]", killerName);
		
		StartPopUpMessage (messageA + System.Environment.NewLine + messageB, 2f, 1);
	}


	/// <summary>
	/// Steps AudioListener.volume linearly by speed per second and snaps to the target at the end.
	/// From 1 to 0 at speed 2 this takes about 0.5 s. Equal volumes skip the loop.
	/// </summary>
	public IEnumerator SoundFade(float toVolume, float speed){ // 사운드페이드아웃
		float fromVolume = AudioListener.volume;
		
		if(fromVolume < toVolume){
			for(float t=fromVolume;t<toVolume;t += Time.deltaTime*speed){
				AudioListener.volume = t;
				yield return null;
			}
		}else{
			for(float t=fromVolume;t>toVolume;t -= Time.deltaTime*speed){
				AudioListener.volume = t;
				yield return null;
			}
		}
		
		AudioListener.volume = toVolume;
	}

	/// <summary>
	/// count is a float compared against an int counter, so 2.5 plays three times. The delay also
	/// follows the last play.
	/// </summary>
	IEnumerator RepeatSound(AudioClip audioClip, float delay, float count){
		for(int i = 0; i < count; i++){
			myAudio_effect.PlayOneShot (audioClip);
			yield return new WaitForSeconds(delay);
		}
	}
	
	public void StartBGMFadeIn(int bgmNumber, float delayTime, float maxVolume){
		StartCoroutine(BGMFadeIn(bgmNumber, delayTime, maxVolume));
	}
	
	/// <summary>
	/// Stopping BGMFadeOut by name works because StartBGMFadeOut starts it by name. If fade-ins
	/// overlap, count_BGMFadeIn exceeds 1, and the first fade to see that after a yield decrements
	/// the count and quits, so one fade finishes. Volume ramps linearly: with delay 2 and max 0.8,
	/// the volume is 0.4 at t = 1. A delay of 0 sets full volume at once.
	/// </summary>
	internal IEnumerator BGMFadeIn(int bgmNumber, float delayTime, float maxVolume){ 
		
		StopCoroutine ("BGMFadeOut");
		previousBGM = bgmNumber;
		myAudio_BGM.clip = GameObject.Find ("BGM").GetComponent<BGMsource> ().BGM [bgmNumber];
		myAudio_BGM.Play ();
		count_BGMFadeIn++; //페이드인이 여러개 중첩되때
		for(float t=0f; t<delayTime; t+= Time.deltaTime){
			myAudio_BGM.volume = maxVolume*(t/delayTime);
			yield return null;
			if(count_BGMFadeIn > 1){
				count_BGMFadeIn--;
				yield break;
			}
		}
		myAudio_BGM.volume = maxVolume;
		count_BGMFadeIn--;
	}

	public void StartBGMFadeOut(float delayTime){
		StartCoroutine("BGMFadeOut", delayTime);
	}

	/// <summary>
	/// Fades linearly from the current volume to near 0. It then restores volume to 1 before
	/// stopping, so the next Play starts at full volume.
	/// </summary>
	internal IEnumerator BGMFadeOut(float delayTime){ 
		float maxVolume = myAudio_BGM.volume;
		for(float t=0f; t<delayTime; t+= Time.deltaTime){
			myAudio_BGM.volume = maxVolume*((delayTime-t)/delayTime);
			yield return null;
		}
		myAudio_BGM.volume = 1f;
		myAudio_BGM.Stop();
	}

	/// <summary>
	/// Chooses itemCaseD or itemCaseC with equal odds and does nothing if that prefab slot is null.
	/// The case keeps the prefab's rotation and is activated explicitly.
	/// </summary>
	public void SpawnItemCaseFromBoss(Vector3 position){
		GameObject itemCasePrefab;
		if(Random.Range(0,2) == 0){
			itemCasePrefab = theOne.oneThis.gos[(int)theOne.GOCode.itemCaseD];
		}else{
			itemCasePrefab = theOne.oneThis.gos[(int)theOne.GOCode.itemCaseC];
		}
		if(itemCasePrefab == null){
			return;
		}
		
		GameObject itemCase = Instantiate (itemCasePrefab, position, itemCasePrefab.transform.rotation) as GameObject;
		itemCase.SetActive (true);
	}

	/// <summary>
	/// Lerps pitch from the current eulerAngles.x with yaw fixed at 180. Mathf.Lerp does not wrap
	/// angles, so going from 350 to 10 sweeps back through 180. The final angle is set even when
	/// the loop breaks early.
	/// </summary>
	internal IEnumerator RotateCameraPivot(float _toAngle, float _time){
		
		cameraPivotisOutControlled = true;
		float firstAngle = cameraPivot.eulerAngles.x;
		for(float t = 0; t < _time; t+= Time.deltaTime ){
			float angle = Mathf.Lerp(firstAngle, _toAngle, t/_time);
			cameraPivot.eulerAngles = new Vector3(angle, 180f, 0f); //cameraPivot의 lonlat
			if(mustCloseCoroutine){
				break;
			}
			yield return null;
		}
		cameraPivot.eulerAngles = new Vector3(_toAngle, 180f, 0f);
	}

	/// <summary>
	/// Turns the pivot one full 360° around y over _time while RotatingCamera is true, then sets
	/// the starting yaw back.
	/// </summary>
	internal IEnumerator RotateCameraPivotY(float Degree, float _time){
		
		cameraPivotisOutControlled = true;
		Vector3 firstAngle = cameraPivot.eulerAngles;
		float _toAngle = firstAngle.y;
		RotatingCamera = true;
		for(float t = 0; t < _time; t+= Time.deltaTime ){
			float angle = firstAngle.y + 360*t/_time;
			cameraPivot.eulerAngles = new Vector3(firstAngle.x, angle, firstAngle.z);
			if(mustCloseCoroutine){
				break;
			}
			yield return null;
		}
		RotatingCamera = false;
		cameraPivot.eulerAngles = new Vector3(firstAngle.x, _toAngle, firstAngle.z);
	}
	
	/// <summary>
	/// Rotates about world up at rotateSpeed degrees per second, so 90 over 2 s turns 180°. Unlike
	/// the other pivot coroutines, it restores the previous cameraPivotisOutControlled value, and
	/// isReset restores the starting rotation.
	/// </summary>
	public IEnumerator RotateCameraPivot2(float rotateSpeed, float duration, bool isReset){ //lonlat 시계방향 도, 초, 원상복귀
		if(duration <= 0f){
			Debug.Log("error");
			yield break;
		}

		Quaternion resetRotation = cameraPivot.rotation;

		bool reset_cameraPivotisOutControlled = cameraPivotisOutControlled;
		cameraPivotisOutControlled = true;
		for(float t = 0; t < duration; t+= Time.deltaTime ){
			
			cameraPivot.Rotate(Vector3.up*rotateSpeed*Time.deltaTime, Space.World);
			yield return null;
		}

		if(isReset){
			cameraPivot.rotation = resetRotation;
		}
		cameraPivotisOutControlled = reset_cameraPivotisOutControlled;
	}

	/// <summary>
	/// Takes control from the player, fades the play panel and shows the boss-name labels from
	/// BossName strings 0 and 1. After 1 s the camera follows the Leviathan.
	/// </summary>
	public IEnumerator RotateCameraPivot_Leviathan(float _toAngle, float _time){

		cameraPivotisOutControlled = true;
		isOnStage = false;
		OutControl (true);
		moveSpeed = 0f;
		panel__Play.StartFadeNGUIPanel (0f, 2f, false);
		isLeviathanShowTime = true;
		
		string[] thisTexts = one.transform.Find ("TextDatas/BossName").GetComponent<StringStore_Google>().strings();
		panel__Public.wigets[7].SetActive(true);
		panel__Public.wigets[8].SetActive(true);
		panel__Public.wigets[7].GetComponent<UILabel> ().text = thisTexts [0];
		panel__Public.wigets[8].GetComponent<UILabel> ().text = thisTexts [1];
		
		yield return new WaitForSeconds(1f);
		
		BetweenPosition thisBetweenPosition = GameObject.Find("BetweenPosition").GetComponent<BetweenPosition>();
		thisBetweenPosition.pivotBTransform = goLeviathan.transform;
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = goLeviathan.transform;
		followingCameraRoot.offset = Vector3.up*5f;
		followingCameraRoot.smoothFollow = 2f;

		float firstAngle = cameraPivot.eulerAngles.x;
		SetTweenAlpha (panel__Public.wigets[7].GetComponent<TweenAlpha> (), 0f, 1f, _time*0.4f);		
		SetTweenAlpha (panel__Public.wigets[8].GetComponent<TweenAlpha> (), 0f, 1f, _time*0.4f);
		// Pitch lerps to _toAngle while yaw sweeps 180 to 540, one full turn. cameraCenter moves
		// out at 10 per second for the first half and back at 9 per second: with _time 4 it
		// reaches 39.8 at 2 s and 21.8 at 4 s, then snaps to 22.3.
		for(float t = 0; t < _time; t+= Time.deltaTime ){
			float angle = Mathf.Lerp(firstAngle, _toAngle, t/_time);
			float angleB = 180f + t/_time*360f;
			if(t < _time*0.5f){
				cameraCenter.localPosition = new Vector3(0f,0f,19.8f + t*10f);
			}else{
				cameraCenter.localPosition = new Vector3(0f,0f,19.8f+_time*0.5f*10f - (t-_time*0.5f)*9f);
			}
			cameraPivot.eulerAngles = new Vector3(angle, angleB, 0f); //cameraPivot의 lonlat
			if(mustCloseCoroutine){
				break;
			}
			yield return null;
		}
		cameraPivot.eulerAngles = new Vector3(_toAngle, 180f, 0f);
		cameraCenter.localPosition = new Vector3(0f,0f,22.3f);
		
		// Afterwards the camera follows BetweenPosition, the labels fade out over 2 s and
		// BossStart fires after 0.5 s. The labels are hidden 1.5 s later.
		followingCameraRoot.theTarget = thisBetweenPosition.transform;
		followingCameraRoot.offset = Vector3.up*2f;
		followingCameraRoot.smoothFollow = 2f;
		SetTweenAlpha (panel__Public.wigets[7].GetComponent<TweenAlpha> (), 1f, 0f, 2f);		
		SetTweenAlpha (panel__Public.wigets[8].GetComponent<TweenAlpha> (), 1f, 0f, 2f);
		yield return new WaitForSeconds(0.5f);
		followingCameraRoot.smoothFollow = 2f;
		GameObject.Find ("BossStart").GetComponent<EAP_Axis21> ().Do();
		yield return new WaitForSeconds (1.5f);
		panel__Public.wigets [7].SetActive (false);	
		panel__Public.wigets [8].SetActive (false);	
		
		isLeviathanShowTime = false;
	}

	/// <summary>
	/// Sets the camera to the end state of the Leviathan intro in one step: same target, offset,
	/// 300° pitch and 22.3 depth.
	/// </summary>
	public void QuickSetCameraPivotForLeviathan() {
		cameraPivotisOutControlled = true;
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = GameObject.Find ("BetweenPosition").transform;
		followingCameraRoot.theTarget.GetComponent<BetweenPosition>().pivotBTransform = goLeviathan.transform;
		followingCameraRoot.offset = Vector3.up*2f;
		followingCameraRoot.smoothFollow = 2f;
		cameraPivot.eulerAngles = new Vector3(300f,180f,0f);
		cameraCenter.localPosition = new Vector3(0f,0f,22.3f);
	}

	/// <summary>
	/// Resets the pivot to its local origin and places the main camera at local (0,4,0) pitched 8°.
	/// </summary>
	public void QuickSetCameraPivotForApache() {
		cameraPivotisOutControlled = true;
		cameraPivot.transform.localPosition = new Vector3(0f, 0f, 0f);
		cameraPivot.eulerAngles = new Vector3(0f,180f,0f);
		Camera.main.transform.localPosition = new Vector3(0f,4f,0f);
		Camera.main.transform.localEulerAngles = new Vector3(8f,-1f,0f);
	}
}
