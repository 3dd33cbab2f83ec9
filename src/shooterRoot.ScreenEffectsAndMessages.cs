/*
 * Drives the player's camera and on-screen feedback: follow targets, zoom, shake, flash and
 * black-screen fades, plus quest text, item pickups, pop-up messages and the title menu buttons.
 * The camera methods change the target, offset and smoothFollow of followingCameraRoot and set the
 * two "OutControlled" flags. The timed effects are coroutines, and each loop checks
 * mustCloseCoroutine so it can end early. Several coroutines are started and stopped by string
 * name, so StopCoroutine then StartCoroutine restarts them. Because of this, their arguments go
 * through fields (toAlpha_BlackScreen, speed_BlackScreen, the getItem* fields) that must be set
 * before the start call.
 */
using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class shooterRoot : MonoBehaviour
{
	/// <summary>
	/// Gives the camera back to the player with smoothFollow 3 and no offset. If mySBPC is null,
	/// the previous target is kept.
	/// </summary>
	public void ResetCameraPivot()
	{
		followingCameraRootIsOutControlled = false;

		followingCameraRoot.smoothFollow = 3;

		if (mySBPC != null) {
			followingCameraRoot.theTarget = mySBPC.chestBoneTransform;
		}

		followingCameraRoot.offset = Vector3.zero;
		cameraPivotisOutControlled = false;
	}


	/// <summary>
	/// Follows the named boss directly, 1 unit above its origin, while the pivot stays under player
	/// control. GameObject.Find throws here if no object has that name.
	/// </summary>
	public void SetCameraFollow(string bossName){
		cameraPivotisOutControlled = false;
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = GameObject.Find(bossName).transform;
		followingCameraRoot.offset = Vector3.up * 1.0f;
		followingCameraRoot.smoothFollow = 3;
	}


	/// <summary>
	/// Aims at the shared "BetweenPosition" object and hands it the boss transform as its second
	/// pivot. The camera then follows that object with a 2-unit lift and slower smoothing.
	/// </summary>
	public void SetCameraPivotForBoss(string bossName)
	{
		cameraPivotisOutControlled = true;
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = GameObject.Find("BetweenPosition").transform;
		followingCameraRoot.theTarget.GetComponent<BetweenPosition>().pivotBTransform = GameObject.Find (bossName).transform;
		followingCameraRoot.offset = Vector3.up * 2.0f;
		followingCameraRoot.smoothFollow = 2;
	}


	/// <summary>
	/// Same as SetCameraPivotForBoss, but also writes ratio into the BetweenPosition component's
	/// factor.
	/// </summary>
	public void SetCameraPivotForBossRatio(string bossName, float ratio)
	{
		cameraPivotisOutControlled = true;
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = GameObject.Find("BetweenPosition").transform;
		followingCameraRoot.theTarget.GetComponent<BetweenPosition>().pivotBTransform = GameObject.Find (bossName).transform;
		followingCameraRoot.theTarget.GetComponent<BetweenPosition>().factor = ratio;
		followingCameraRoot.offset = Vector3.up * 2.0f;
		followingCameraRoot.smoothFollow = 2;
	}

	/// <summary>
	/// Needs the current target to carry a BetweenPosition component, as set by the two methods
	/// above. Otherwise GetComponent returns null and this line throws.
	/// </summary>
	public void SetCameraPivotRatio(float ratio){
		followingCameraRoot.theTarget.GetComponent<BetweenPosition>().factor = ratio;
	}


	/// <summary>
	/// Changes only the target and smoothing; the offset and both control flags keep their current
	/// values.
	/// </summary>
	public void SetCameraPivotForBossFinale (Transform target){
		followingCameraRoot.theTarget = target;
		followingCameraRoot.smoothFollow = 1.0f;
	}

	/// <summary>
	/// Shows goLeviathan for 10 seconds from 5 units above, then returns to transform_ShootPivot.
	/// Both control flags are still true when it finishes, so a later reset is needed to give
	/// control back.
	/// </summary>
	public IEnumerator ComeBackCameraPivot()
	{
		cameraPivotisOutControlled = true;
		followingCameraRootIsOutControlled = true;
		followingCameraRoot.theTarget = goLeviathan.transform;
		followingCameraRoot.offset = Vector3.up * 5.0f;
		followingCameraRoot.smoothFollow = 2;

		yield return new WaitForSeconds(10.0f);

		followingCameraRoot.theTarget = transform_ShootPivot;
		followingCameraRoot.offset = Vector3.zero;
		followingCameraRoot.smoothFollow = 2;

		yield return new WaitForSeconds(1.0f);

		followingCameraRoot.smoothFollow = 2.0f;
	}


	/// <summary>
	/// On: the camera root snaps to the scouter, because smoothFollow is 0. Off: following goes
	/// back to the player. In sneak mode the target is the "[forward]" child of the shoot pivot;
	/// otherwise it is the chest bone.
	/// </summary>
	public void SwapCameraRootAnchor(bool isOn)
	{
		if (isOn) {
			followingCameraRootIsOutControlled = true;
			followingCameraRoot.smoothFollow = 0.0f;
			followingCameraRoot.theTarget = myScouter.transform;
		} else {
			followingCameraRootIsOutControlled = false;
			followingCameraRoot.smoothFollow = 3.0f;
			if (isSneakMode) {
				followingCameraRoot.theTarget = transform_ShootPivot.Find("[forward]");
			} else if (mySBPC != null) {
				followingCameraRoot.theTarget = mySBPC.chestBoneTransform;
			}

			// Stamps a moment 0.6 s ahead in timeTo_SwapCameraRootAnchor for code elsewhere that
			// reads it.
			timeTo_SwapCameraRootAnchor = Time.time + 0.6f;
		}
	}


	private void StartZoomCamera()
	{
		// No zoom punch in the "Up002" level.
		if (Application.loadedLevelName == "Up002") {
			return;
		}

		StopCoroutine("ZoomCamera");
		StartCoroutine("ZoomCamera");
	}

	/// <summary>
	/// Pulls cameraCenter toward z=15 for 0.4 s, pauses 0.2 s, then moves it back out at 4 units/s
	/// until it reaches cameraCenterDistance.
	/// </summary>
	private IEnumerator ZoomCamera()
	{
		float zLength = cameraCenter.localPosition.z;
		float thetime = 0;

		while (thetime < 0.4f) {
			// Exponential approach: at 60 fps the factor is 0.1, so each frame closes a tenth of
			// the remaining gap to 15.
			zLength = Mathf.Lerp(zLength, 15, Time.deltaTime * 6.0f);
			cameraCenter.localPosition = Vector3.forward * zLength;

			if (mustCloseCoroutine) {
				break;
			}

			yield return null;

			thetime += Time.deltaTime;
		}

		yield return new WaitForSeconds(0.2f);

		while (zLength < cameraCenterDistance) {
			zLength += Time.deltaTime * 4.0f;
			cameraCenter.localPosition = Vector3.forward * zLength;

			if (mustCloseCoroutine) {
				break;
			}

			yield return null;
		}

		// Snaps to the resting distance even after an early break, so an interrupted zoom never
		// leaves the camera pulled in.
		zLength = cameraCenterDistance;
		cameraCenter.localPosition = Vector3.forward * zLength;
	}


	/// <summary>
	/// Moves at a constant speed, then snaps to toLength when the time runs out. For example, going
	/// from 10 toward 20 at speed 5 for 1 s reaches 15, then jumps to 20.
	/// </summary>
	public IEnumerator ZoomCameraSimple(float toLength, float speed, float duration)
	{
		// Stops the punch zoom so it does not fight this move over cameraCenter.
		StopCoroutine("ZoomCamera");

		float zLength = cameraCenter.localPosition.z;
		float thetime = 0;

		while (thetime < duration) {
			zLength = Mathf.MoveTowards(zLength, toLength, speed * Time.deltaTime);
			cameraCenter.localPosition = Vector3.forward * zLength;

			if (mustCloseCoroutine) {
				break;
			}

			yield return null;

			thetime += Time.deltaTime;
		}
			
		cameraCenter.localPosition = Vector3.forward * toLength;
	}



	public void MeetExplosion()
	{
		StopCoroutine("FlashScreen");
		StartCoroutine("FlashScreen");
	}


	/// <summary>
	/// Jitters the child "Camera" around its starting position, then puts it back. Intensity is (T
	/// - t) * power, clamped to 0.1..0.5. With power 1 and T 2: t=0 gives 0.5, t=1.8 gives 0.2, and
	/// t=1.95 gives 0.05, which is raised to 0.1.
	/// </summary>
	public IEnumerator ShakeScreen(float _power, float _timeForShaking)
	{
		Transform cameraTransform = cameraCenter.Find("Camera");
		Vector3 beforePosition = cameraTransform.localPosition;
		float thetime = 0;

		while (thetime < _timeForShaking) {
			float theintensity = (_timeForShaking - thetime) * _power;

			if (theintensity > 0.5f) {
				theintensity = 0.5f;
			}
			
			if (theintensity < 0.1f) {
				theintensity = 0.1f;
			}
			
			cameraTransform.localPosition = beforePosition + UnityEngine.Random.onUnitSphere * theintensity;

			if (mustCloseCoroutine) {
				break;
			}

			yield return null;
			thetime += Time.deltaTime;
		}

		cameraTransform.localPosition = beforePosition;
	}


	/// <summary>
	/// Here intensity is (T - t) * t * power / T, a curve that is zero at both ends and peaks at t
	/// = T/2 with power*T/4. For example, T 2 and power 1 peak at 0.5, then the 0.1..0.5 clamp
	/// applies.
	/// </summary>
	public IEnumerator ShakeScreenInc(float _power, float _timeForShaking)
	{
		Transform cameraTransform = cameraCenter.Find("Camera");
		Vector3 beforePosition = cameraTransform.localPosition;
		float thetime = 0;

		while (thetime < _timeForShaking) {
			float theintensity = (_timeForShaking - thetime) * thetime * _power / _timeForShaking;

			if (theintensity > 0.5f) {
				theintensity = 0.5f;
			}

			if (theintensity < 0.1f) {
				theintensity = 0.1f;
			}
			
			cameraTransform.localPosition = beforePosition + UnityEngine.Random.onUnitSphere * theintensity;

			if (mustCloseCoroutine) {
				break;
			}

			yield return null;
			thetime += Time.deltaTime;
		}

		cameraTransform.localPosition = beforePosition;
	}


	/// <summary>
	/// After 0.1 s, shows an orange overlay at alpha 0.5. It then runs 20 steps 0.1 s apart,
	/// raising green and blue and multiplying alpha by 0.8. After the last step alpha is about
	/// 0.006, and the overlay is turned off.
	/// </summary>
	public IEnumerator FlashScreen()
	{
		yield return new WaitForSeconds(0.1f);

		flashScreen.enabled = true;
		flashScreen.color = new Color(1.0f, 0.75f, 0.25f, 0.5f);
		Color theColor = flashScreen.color;

		int i = 0;

		while (i < 20) {
			theColor.g += 0.05f;
			theColor.b += 0.15f;
			theColor.a *= 0.8f;
			
			flashScreen.color = theColor;

			if (mustCloseCoroutine) {
				break;
			}

			yield return new WaitForSeconds(0.1f);
			i++;
		}

		flashScreen.enabled = false;
	}


	/// <summary>
	/// White overlay whose alpha falls linearly from 0.5 to 0 over _durationTime. With a duration
	/// of 0 or less, the loop is skipped and the overlay only blinks on and off.
	/// </summary>
	public IEnumerator FlashScreenB (float _durationTime)
	{
		flashScreen.enabled = true;

		Color theColor = Color.white;
		theColor.a = 0.5f;

		float thetime = 0;

		while (thetime < _durationTime) {
			theColor.a = (_durationTime - thetime) / _durationTime * 0.5f;
			flashScreen.color = theColor;

			if (mustCloseCoroutine) {
				break;
			}

			yield return new WaitForEndOfFrame();
			thetime += Time.deltaTime;
		}

		flashScreen.enabled = false;
	}


	public void StartFlashScreenC(float durationToKeep, float durationToFadeOut)
	{
		StartCoroutine(FlashScreenC(durationToKeep, durationToFadeOut));
	}

	/// <summary>
	/// Holds white at alpha 0.5 for durationToKeep. It then fades linearly to 0 over
	/// durationToFadeOut, counting down with frame time.
	/// </summary>
	private IEnumerator FlashScreenC (float durationToKeep, float durationToFadeOut)
	{
		flashScreen.enabled = true;

		Color theColor = Color.white;
		theColor.a = 0.5f;
		flashScreen.color = theColor;

		yield return new WaitForSeconds(durationToKeep);

		float thetime = durationToFadeOut;
		
		while (thetime > 0) {
			theColor.a = thetime / durationToFadeOut * 0.5f;
			flashScreen.color = theColor;
			
			if (mustCloseCoroutine) {
				break;
			}
			
			yield return null;
			thetime -= Time.deltaTime;
		}
		
		flashScreen.enabled = false;
	}


	/// <summary>
	/// Sets depth and the target values before restarting BlackScreen. The coroutine reads them
	/// from fields because it is started by name without arguments.
	/// </summary>
	public void StartBlackScreen(int depth, float toAlpha, float speed)
	{
		StopCoroutine("BlackScreen");

		screenCover.depth = depth;
		toAlpha_BlackScreen = toAlpha;
		speed_BlackScreen = speed;
		
		StartCoroutine("BlackScreen");
	}
	
	/// <summary>
	/// Fades screenCover's alpha from its current value to the target at speed alpha units per real
	/// second. For example, 0 to 1 at speed 2 takes 0.5 s.
	/// </summary>
	private IEnumerator BlackScreen()
	{
		float fromAlpha = screenCover.alpha;
		float toAlpha = toAlpha_BlackScreen;
		float speed = speed_BlackScreen;

		// A speed of 0 or less leaves the cover exactly as it is.
		if (speed <= 0) {
			yield break;
		}

		screenCover.gameObject.SetActive(true);

		if (toAlpha > fromAlpha) {
			// Uses realtimeSinceStartup rather than deltaTime, so the fade still runs when
			// Time.timeScale is 0.
			float realTime = Time.realtimeSinceStartup;
			float alpha = fromAlpha;
			
			while (alpha < toAlpha) {
				screenCover.alpha = alpha;
				realTime = Time.realtimeSinceStartup;
				yield return null;
				float nowRealTime = Time.realtimeSinceStartup;
				alpha += (nowRealTime-realTime) * speed;
			}

		} else {
			float realTime = Time.realtimeSinceStartup;
			float alpha = fromAlpha;
			
			while (alpha > toAlpha) {
				screenCover.alpha = alpha;
				realTime = Time.realtimeSinceStartup;
				yield return null;
				float nowRealTime = Time.realtimeSinceStartup;
				alpha -= (nowRealTime-realTime) * speed;
			}
		}

		// The last step can overshoot, so the exact target is written here. Equal from and to
		// values skip both loops and land here directly.
		screenCover.alpha = toAlpha;

		// A fully clear cover is deactivated.
		if (toAlpha == 0) {
			screenCover.gameObject.SetActive(false);
		}
	}


	internal void SetQuest(int index)
	{
		// Looks up the quest text by index in the "TextDatas/Mission" string store, so index must
		// lie within that list.
		String _text = GameObject.Find ("TextDatas/Mission").GetComponent<StringStore_Google> ().strings () [index];

		Quest.gameObject.SetActive(true);
		Quest.SetText( _text, 0 );

		// Rewinding the TweenScale before playing makes every call replay the pop-in, even while a
		// quest is already shown.
		Quest.GetComponent<TweenScale>().ResetToBeginning();
		Quest.GetComponent<TweenScale>().PlayForward();
	}

	
	internal void SetQuest(string text)
	{
		Quest.gameObject.SetActive(true);
		Quest.SetText( text, 0 );
		
		Quest.GetComponent<TweenScale>().ResetToBeginning();
		Quest.GetComponent<TweenScale>().PlayForward();
	}


	internal void SetQuest(int index, string AddText)
	{
		String _text = GameObject.Find ("TextDatas/Mission").GetComponent<StringStore_Google> ().strings () [index] + AddText;

		Quest.gameObject.SetActive(true);
		Quest.SetText( _text, 0 );

		Quest.GetComponent<TweenScale>().ResetToBeginning();
		Quest.GetComponent<TweenScale>().PlayForward();
	}


	/// <summary>
	/// Awards experience only for exp above 0; clip 9 is the clear sound.
	/// </summary>
	internal void ClearQuest(int exp, bool playSound)
	{
		if (exp > 0) {
			GetExperiencePoint (exp);
		}

		if (playSound) {
			myAudio_effect.PlayOneShot(audioClips[9]);
		}

		Quest.SetText( string.Empty, 0 );

		Quest.gameObject.SetActive(false);
	}


	private void ClearKarmaButton()
	{
		SetKarmaPoint(0);
	}


	private void StopGuiltyMessage()
	{

	}


	public void GetItem(int code)
	{
		// Code -1 rolls a random pickup. In Abyss mode: 10% credits (0), 50% bullets (2), 16%
		// grenades (3), 4% heart (1), 15% magazine (9), 5% cross (10). When theLevel is more than
		// 10 above NowStageLevel: 60/33/5/1/1% for 2/3/9/1/10. Otherwise: 50/26/4/15/5% for
		// 2/3/1/9/10.
		if (code == -1) {
			float coinFlip = UnityEngine.Random.value;

			if (GameMode == ENUMgameMode.Abyss) {
				if (coinFlip < 0.1f) {
					code = 0;
				} else if (coinFlip < 0.60f) {
					code = 2;
				} else if (coinFlip < 0.76f) {
					code = 3;
				} else if (coinFlip < 0.80f) {
					code = 1;
				} else if (coinFlip < 0.95f) {
					code = 9;
				} else {
					code = 10;
				}
			} else if (NowStageLevel + 10 < theLevel) {
				if (coinFlip < 0.60f) {
					code = 2;
				} else if (coinFlip < 0.93f) {
					code = 3;
				} else if (coinFlip < 0.98f) {
					code = 9;
				} else if (coinFlip < 0.99f) {
					code = 1;
				} else {
					code = 10;
				}
			} else {
				if (coinFlip < 0.50f) {
					code = 2;
				} else if (coinFlip < 0.76f) {
					code = 3;
				} else if (coinFlip < 0.8f) {
					code = 1;
				} else if (coinFlip < 0.95f) {
					code = 9;
				} else {
					code = 10;
				}
			}
		}

		// Code -2 uses the same tables without the heart. Abyss: 10/50/15/20/5% for 0/2/3/9/10.
		// Over-levelled: 60/30/9/1% for 2/3/9/10. Otherwise: 50/25/20/5% for 2/3/9/10.
		if (code == -2) {
			float coinFlip = UnityEngine.Random.value;

			if (GameMode == ENUMgameMode.Abyss) {
				if (coinFlip < 0.1f) {
					code = 0;
				} else if (coinFlip < 0.60f) {
					code = 2;
				} else if (coinFlip < 0.75f) {
					code = 3;
				} else if (coinFlip < 0.95f) {
					code = 9;
				} else {
					code = 10;
				}
			} else if (NowStageLevel + 10 < theLevel) {
				if (coinFlip < 0.60f) {
					code = 2;
				} else if (coinFlip < 0.90f) {
					code = 3;
				} else if (coinFlip < 0.99f) {
					code = 9;
				} else {
					code = 10;
				}
			} else {
				if (coinFlip < 0.50f) {
					code = 2;
				} else if (coinFlip < 0.75f) {
					code = 3;
				} else if (coinFlip < 0.95f) {
					code = 9;
				} else {
					code = 10;
				}
			}
		}

		string[] itemComments = one.transform.Find("TextDatas/GetItemComment").GetComponent<StringStore_Google>().strings();

		// The final code indexes the comment list, so that list needs an entry for every code that
		// can reach here.
		string comment = itemComments[code];
		string iconName = string.Empty;
		string itemMessage = string.Empty;

		int soundNumber = 21;	//popup


		switch (code) {
		case 0:
			iconName = "icon_Credit";
			int credits = UnityEngine.Random.Range(100,(int)AbyssLevel*50);
			itemMessage = "+" + credits.ToString();
			GetAbyssScore(credits);
			break;

		case 1:
			iconName = "Item_Heart_03";
			DemonHeart++;
			break;

		case 2:
			iconName = "icon_Bullet";
			// The integer Random.Range excludes its upper bound, so this adds 10 to 29 bullets,
			// capped at maxBullet.
			int addedBullets = UnityEngine.Random.Range(10, 30);
			itemMessage = "+" + addedBullets.ToString();
			bulletsCount = bulletsCount + addedBullets;

			if (bulletsCount > maxBullet) {
				bulletsCount = maxBullet;
			}

			myBulletsStringLabel.SetText( (int)bulletsCount + "/" + (int)maxBullet, 0);
			break;

		case 3:
			iconName = "icon_Grenade";
			// Adds 1 or 2 grenades, capped at 30.
			int addedGrenades = UnityEngine.Random.Range(1, 3);
			itemMessage = "+" + addedGrenades.ToString();
			grenadesCount = grenadesCount + addedGrenades;

			if( grenadesCount > 30 ){
				grenadesCount = 30;
			}

			grenadesCountStringLabel.SetText(grenadesCount.ToString(), 0);
			break;

		case 9:
			iconName = "Icon_Magazine";
			maxBullet = maxBullet + 10;
			bulletsCount = bulletsCount + 10;
			itemMessage = "+10";

			myBulletsStringLabel.SetText( bulletsCount + "/" + maxBullet.ToString(), 0);

			if (maxBullet >= 2000) {
				UnlockAchievementById(Achievement.UpgradeCodes[5]);
			}

			if (maxBullet > 9999) {
				maxBullet = 9999;
			}

			fragCoolUIFilledSprite.fillAmount = (float)bulletsCount/(float)maxBullet;
			break;

		case 10:
			iconName = "Icon_Cross";

			// Continues are capped at 30, and the gauge fills by Continue/30. For example, 15
			// shows "15/30" and fills to 0.5.
			Continue = Continue + 1;
			
			if( Continue >30 ){
				Continue = 30;
			}

			itemMessage = "+1";

			string continueText = Continue.ToString() + "/30";
			myCrossLabel.SetText( continueText, 0);

			float toFill = (float)Continue / 30.0f;

			if (toFill > 1.0f) {
				toFill = 1.0f;
			}

			myCrossFill.fillAmount = toFill;
			break;

		case 4:
			iconName = "icon_Boots";
			itemMessage = "New";
			break;

		case 5:
			iconName = "icon_Boots";
			itemMessage = "New";
			break;

		case 6:
			iconName = "icon_Gun";
			itemMessage = "New";
			break;

		case 7:
			haveKeysCount += 1;
			iconName = "Key";

			string text = string.Empty;

			// With a required key count the message reads like "(2/3)"; without one it is just the
			// count, like "2".
			if (mustHaveKeysCount > 0) {
				text = "(";
			}
			
			text += haveKeysCount.ToString();
			
			if (mustHaveKeysCount > 0) {
				text += "/" + mustHaveKeysCount + ")";
			}

			itemMessage = text;

			UpdateKeyUI();

			soundNumber = 19;	//key
			KeyEvent = 1;
			break;

		case 8:
			iconName = "Icon_Health";
			// Heals 500 through SetHitPoint, so whatever limits that method applies also apply
			// here.
			SetHitPoint((float)hitPoint + 500.0f);
			break;


		default:
			iconName = "icon_Boots";
			break;
		}

		// Every code, including ones with no effect, shows the pickup window. IdleReload is then
		// restarted by name.
		StartItemMessage(iconName, comment, itemMessage, soundNumber);
		StartCoroutine("IdleReload");
	}


	private void StartItemMessage(string _getItemIconName, string _getItemComment, string _getItemQuantityText, int _getItemSoundNumber)
	{
		// Stops a running message first, so a quick second pickup restarts the animation with the
		// new contents.
		StopItemMessage();

		getItemIconName = _getItemIconName;
		getItemComment = _getItemComment;
		getItemQuantityText = _getItemQuantityText;
		getItemSoundNumber = _getItemSoundNumber;

		StartCoroutine("ItemMessage");
	}


	private void StopItemMessage()
	{
		StopCoroutine("ItemMessage");
	}

	
	/// <summary>
	/// Timeline: over 0.2 s the window grows from 120 to 230 high and fades in. The icon and
	/// quantity then scale in over 0.4 s while the comment types out and the sound plays. After 1.2
	/// s everything shrinks and fades out over 0.2 s.
	/// </summary>
	private IEnumerator ItemMessage()
	{
		NGUIPanel thisNGUIPanel = one.oneUIRoot.transform.GetChild(0).Find("GameUI/Panel_ItemMessage").GetComponent<NGUIPanel>();

		TweenHeight window = thisNGUIPanel.transform.Find ("Center/Sprite_window").GetComponent<TweenHeight> ();
		TweenAlpha windowA = thisNGUIPanel.transform.Find ("Center/Sprite_window").GetComponent<TweenAlpha> ();
		UISprite icon = thisNGUIPanel.transform.Find ("Center/Sprite_icon").GetComponent<UISprite> ();
		icon.spriteName = getItemIconName;
		UILabel quantity = thisNGUIPanel.transform.Find ("Center/Label_quantity").GetComponent<UILabel> ();
		quantity.text = getItemQuantityText;
		UILabel comment = thisNGUIPanel.transform.Find ("Center/Label_comment").GetComponent<UILabel> ();

		thisNGUIPanel.StartFadeNGUIPanel(1.0f, 4.0f, false);

		SetTweenHeight (window, 120, 230, 0.2f);
		SetTweenAlpha (windowA, 0.5f, 1.0f, 0.2f);
		yield return new WaitForSeconds(0.2f);

		SetTweenScale (icon.GetComponent<TweenScale> (), new Vector3 (0, 0, 1), new Vector3 (0.0006f, 0.0006f, 1), 0.4f);
		SetTweenScale (quantity.GetComponent<TweenScale> (), new Vector3 (0, 0, 1), new Vector3 (0.0005f, 0.0005f, 1), 0.4f);
		comment.GetComponent<TypewriterEffectB> ().StartDo (getItemComment);

		myAudio_effect.PlayOneShot(audioClips[getItemSoundNumber]);

		yield return new WaitForSeconds(1.2f);

		thisNGUIPanel.StartFadeNGUIPanel(0.0f, 4.0f, true);

		SetTweenHeight (window, 230, 120, 0.2f);
		SetTweenAlpha (windowA, 1.0f, 0.0f, 0.2f);
		SetTweenScale (icon.GetComponent<TweenScale> (), new Vector3 (0.0006f, 0.0006f, 1), new Vector3 (0, 0, 1), 0.2f);
		SetTweenScale (quantity.GetComponent<TweenScale> (), new Vector3 (0.0005f, 0.0005f, 1), new Vector3 (0, 0, 1), 0.2f);
		
		comment.text = string.Empty;
	}


	public void ResetAllStageMessege()
	{
		// Hides widgets 1–3 and 5–11; widgets 0 and 4 are left as they are.
		StopCoroutine("StageStartComment");
		if (popUp != null) StopCoroutine(popUp);
		panel__Public.wigets[1].SetActive (false);
		panel__Public.wigets[2].SetActive (false);
		panel__Public.wigets[3].SetActive (false);
		panel__Public.wigets[5].SetActive (false);
		panel__Public.wigets[6].SetActive (false);
		panel__Public.wigets[7].SetActive (false);
		panel__Public.wigets[8].SetActive (false);
		panel__Public.wigets[9].SetActive (false);
		panel__Public.wigets[10].SetActive (false);
		panel__Public.wigets[11].SetActive (false);
	}


	public void ResetAllPopUp()
	{
		// Hides only the pop-up labels and their companion widgets, not the stage-start ones.
		if (popUp != null) StopCoroutine(popUp);
		panel__Public.wigets[5].SetActive (false);
		panel__Public.wigets[6].SetActive (false);
		panel__Public.wigets[7].SetActive (false);
		panel__Public.wigets[8].SetActive (false);
		panel__Public.wigets[10].SetActive (false);
		panel__Public.wigets[11].SetActive (false);
		panel__Public.wigets[1].SetActive (false);
	}


	public void StartPopUpMessage(string message, float waitSeconds, byte popupMessageCode = 0)
	{
		ResetAllPopUp();

		// Codes 1 and 2 share label 10, at font size 30 or 80 and different heights. Code 3 uses
		// label 11, and any other value uses label 1.
		switch (popupMessageCode) {
		case 1:
			popupMessage = panel__Public.wigets[10].GetComponent<UILabel>();
			popupMessage.fontSize = 30;
			popupMessage.transform.localPosition = Vector3.up * -0.1f;
			break;

		case 2:
			popupMessage = panel__Public.wigets[10].GetComponent<UILabel>();
			popupMessage.fontSize = 80;
			popupMessage.transform.localPosition = Vector3.up * 0.04f;
			break;

		case 3:
			popupMessage = panel__Public.wigets[11].GetComponent<UILabel>();
			break;

		default:
			popupMessage = panel__Public.wigets[1].GetComponent<UILabel>();
			break;
		}

		// Keeps the Coroutine handle so the next call or reset can stop this exact instance.
		popUp = StartCoroutine(PopUpMessage(message, waitSeconds));
	}


	private IEnumerator PopUpMessage(string text, float WaitTime)
	{
		popupMessage.gameObject.SetActive (true);
		popupMessage.text = text;

		// Fading in from the label's current alpha lets a message that was cut off resume from
		// where it stopped. At 3 alpha per second, a fade from 0 takes about a third of a second.
		float fromAlpha = popupMessage.alpha;

		#region FadeIn
		for (float alpha = fromAlpha; alpha < 1.0f; alpha += Time.deltaTime * 3.0f)
		{
			popupMessage.alpha = alpha;
			yield return null;
		}
		#endregion FadeIn
		
		popupMessage.alpha = 1.0f;
		
		yield return new WaitForSeconds(WaitTime);
		
		#region FadeOut
		// The fade-out always starts from fully opaque.
		for (float alpha = 1.0f; alpha > 0.0f; alpha -= Time.deltaTime * 3.0f)
		{
			popupMessage.alpha = alpha;
			yield return null;
		}
		#endregion FadeOut
		
		popupMessage.alpha = 0.0f;

		popupMessage.gameObject.SetActive (false);
	}


	public void StartMenuButton()
	{
		// Ignores presses while menu A is fading or disabled, so a double tap cannot run the
		// switch twice.
		if ( !panel_TitleMenuA.isInputable) {
			return;
		}

		if (JAPrefabMng.I != null) {
			JAPrefabMng.I.DestroyPrefabs();
		}

		// Locks menu A, then cross-fades from menu A to menu B over the same rate.
		panel_TitleMenuA.isInputable = false;
		panel_TitleMenuA.StartFadeNGUIPanel (0.0f, 2.0f, false);
		panel_TitleMenuB.StartFadeNGUIPanel (1.0f, 2.0f, false);

		StartCoroutine(BGMFadeIn(1, 10.0f, 1.0f));
	}


	public void SetMission(int index)
	{
		// The stage level comes from JAStruckMng's stage table at the same index used for the
		// stage name, so both tables must line up.
		SetStageLevel (JAStruckMng.I.m_pStageInfo [index].m_nStageLevel);
		Set_stagePhaseSet (index);

		string[] stageNames = theOne.oneThis.transform.Find ("TextDatas/StageNames").GetComponent<StringStore_Google_Stages> ().Title ();

		nowStageName = stageNames [index];
		nowStageNumber = index;
		ButtonDifficulty.BD.SetToggle ();

		playSceneName = NextStageName();
	}

	
	public void StartPvpMenu()
	{
		if (JAPrefabMng.I != null) {
			JAPrefabMng.I.DestroyPrefabs();
		}
		
		panel_TitleMenuA.isInputable = false;
		panel_TitleMenuA.StartFadeNGUIPanel (0.0f, 2.0f, false);
		
		// Puts the PvP menu prefab under "Pop_Offset"; JAPrefabMng files it for the next
		// DestroyPrefabs.
		JAPrefabMng.I.CreatePrefab("Pop_Offset", E_JA_RESOURCELOAD.E_JIAN, "prf_PvPMenu", -1.0f, string.Empty, string.Empty);
	}


	public void SetCheatOnOff(bool isOn)
	{
		CheatMenu = isOn;

		if (panel_TitleMenuA.isInputable) {
		}
	}


	internal void SubMenuButtonGo()
	{
		// Only acts while menu B accepts input, and locks it at once so the stage starts only
		// once.
		if ( !panel_TitleMenuB.isInputable) {
			return;
		}

		// Saves the selected stage index through ObscuredPrefs under "lastStageIndex".
		ObscuredPrefs.SetInt("lastStageIndex", JAManager.I.m_nTitleBStageIndex);

		panel_TitleMenuB.isInputable = false;
		panel_TitleMenuB.StartFadeNGUIPanel (0.0f, 1.0f, false);
		// Finds the scroll view by the "(Clone)" name that CreatePrefab leaves on its copies.
		JAPrefabMng.I.DestroyPrefab("prf_TitleBScrollView(Clone)");
		SetSomethingsOffWhenExitTitleScene();
		
		StartCoroutine(BGMFadeOut(0.1f));
		// Starts playSceneName, which SetMission chose earlier.
		StartCoroutine(StartStage(playSceneName));
	}
	
	
	private void SubMenuButton(GameObject thisButton)
	{
		if ( !panel_TitleMenuB.isInputable) {
			return;
		}

		// Chooses the action by the name of the button's parent. The start case repeats
		// SubMenuButtonGo's steps and also resets MenuDepth.
		switch (thisButton.transform.parent.name) {
		case "ButtonSet_cancel":
			SubMenuButton_Cancel ();
			MenuDepth = 0;
			break;
		
		case "ButtonSet_start":
			ObscuredPrefs.SetInt("lastStageIndex", JAManager.I.m_nTitleBStageIndex);
			panel_TitleMenuB.isInputable = false;
			panel_TitleMenuB.StartFadeNGUIPanel (0.0f, 1.0f, false);
			JAPrefabMng.I.DestroyPrefab("prf_TitleBScrollView(Clone)");
			SetSomethingsOffWhenExitTitleScene();
			StartCoroutine(BGMFadeOut(0.1f));
			StartCoroutine(StartStage(playSceneName));
			MenuDepth = 0;
			break;
		
		case "ButtonSet_levelUp":
			break;
		
		case "ButtonSet_levelDn":
			break;

		default:
			break;
		}
	}


	/// <summary>
	/// Reverses StartMenuButton: drops the sub-menu prefabs, locks and fades out menu B, then
	/// unlocks and fades in menu A with its music and left menu.
	/// </summary>
	public void SubMenuButton_Cancel()
	{
		JAPrefabMng.I.SetMainUISetting();

		JAManager.I.m_pCharSelectScript.SetState(true);
		panel_TitleMenuB.isInputable = false;
		panel_TitleMenuB.StartFadeNGUIPanel (0.0f, 1.0f, false);
		panel_TitleMenuA.isInputable = true;
		panel_TitleMenuA.StartFadeNGUIPanel (1.0f, 1.0f, false);
		StartCoroutine(BGMFadeIn(0, 10.0f, 1.0f));
		JAManager.I.SetLeftMenuFade(true, 3.0f);
	}
}
