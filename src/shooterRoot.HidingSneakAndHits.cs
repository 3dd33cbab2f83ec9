/*
 * Runs the player character's short timed actions and hit reactions: closing a spawn gate, hiding
 * inside a barrel, being knocked back, being bitten and thrown by the boss beast, and being
 * struck, plus auto-targeting, sneak toggling and controller vibration. Most actions follow one
 * pattern: a public Start method accepts the request only when playingActionName is empty, or
 * first stops the running action in the hit-reaction case, then stores its arguments in fields and
 * calls StartAction with a name equal to a coroutine defined here. That coroutine reads those
 * fields, sets moveDirection, moveSpeed, codeNumberOfAnimator and animator speed frame by frame,
 * usually breaks out early when mustCloseCoroutine is set, and ends with StopAction. Shared state
 * such as theHidable, isShootDisabled, isInputable and isWellHidden ties the barrel, sneak and hit
 * code together.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public partial class shooterRoot : MonoBehaviour
{
    /// <summary>
    /// Accepts the request only when no action is playing; the gate is kept in closingSpawnGate for
    /// the coroutine, which is started by its string name so that it can also be stopped by name.
    /// </summary>
    public void StartCloseSpawnGateJH(MobSpawnGate gate)
    {
        switch (playingActionName)
        {
            case "":
                break;
            default:
                return;
        }
        closingSpawnGate = gate;
        StartCoroutine("CloseSpawnGateJH");
    }

    /// <summary>
    /// After a one second wait, shrinks the gate by 0.24 scale units per second until its x scale
    /// is no more than 0.2. From a scale of 1 that takes about 0.8 / 0.24 ≈ 3.3 seconds. It then
    /// resets the gates, destroys the gate, shows the strike effect, grants experience and cleans
    /// up one second later.
    /// </summary>
    IEnumerator CloseSpawnGateJH()
    {
        yield return new WaitForSeconds(1);

        // Parenting the effect to the gate makes it follow the gate's transform, including the
        // shrinking scale.
        effect_closingSpawnGate = Instantiate(one.effects[7], closingSpawnGate.transform.position, Quaternion.identity) as GameObject;
        effect_closingSpawnGate.transform.parent = closingSpawnGate.transform;
        effect_closingSpawnGate.SetActive(true);

        while (closingSpawnGate.transform.localScale.x > 0.2f)
        {
            closingSpawnGate.transform.localScale -= Vector3.one * 0.24f*Time.deltaTime;
            if (mustCloseCoroutine)
                break;
            yield return null;
        }
        // The effect is unparented first because Destroy on the gate's GameObject would also
        // destroy its children.
        closingSpawnGate.transform.parent = null;

        int remain = MobSpawnGateManager.oneThis.ResetMyMobSpawnGates();


        Destroy(closingSpawnGate.gameObject);

        myAudio_effect.PlayOneShot(audioClips[22]);

        // The strike child is detached before effect_closingSpawnGate is destroyed one second
        // later, so it survives its parent and keeps playing.
        GameObject effect_holyFire = effect_closingSpawnGate.transform.Find("HolyFireStrike").gameObject;
        effect_holyFire.transform.parent = null;
        effect_holyFire.SetActive(true);
        // Experience grows with the stage: at stage level 3 this grants 100 + 30 = 130 points.
        GetExperiencePoint(100 + 10 * NowStageLevel);
        yield return new WaitForSeconds(1);

        Destroy(effect_closingSpawnGate);
        closingSpawnGate = null;
        StopAction();
    }


    /// <summary>
    /// Returns the held barrel to physics and ends hiding. It does nothing when no barrel is held,
    /// so callers may call it unconditionally. It also undoes the 0.6 character scale set by
    /// HideInObject and clears isWellHidden and isShootDisabled.
    /// </summary>
    void QuitHideInObject()
    {
        if (theHidable == null)
            return;

        theHidable.transform.parent = null;
        theHidable.rigidbody.isKinematic = false;
        theHidable.myColliders[0].enabled = true;
        theHidable.myColliders[1].enabled = true;

        // VelocityChange ignores mass; with moveDirection (0,0,1) the barrel gets a velocity
        // change of (0,4,-4), behind and above the character.
        theHidable.rigidbody.AddForce(-moveDirection * 4 + Vector3.up * 4, ForceMode.VelocityChange);
        theHidable.rigidbody.AddTorque(Vector3.right * 10, ForceMode.VelocityChange);

        theHidable = null;

        if (mySBPC != null)
            mySBPC.myAnimator.transform.localScale = Vector3.one;

        // Stores the same timestamp that DisableShootAWhile records.
        timeOf_startWallMode = Time.time;
        SwapCameraRootAnchor(false);
        isWellHidden = false;
        isShootDisabled = false;
    }

    /// <summary>
    /// Cancels the movement and the faster animator that HideInObject sets mid-animation, then
    /// drops the barrel and ends the action; the hit reactions use it to interrupt hiding.
    /// </summary>
    void StopHideInObject()
    {
        moveSpeed = 0;
        isTumbling = false;
        if (mySBPC != null)
            mySBPC.myAnimator.speed = 1;

        QuitHideInObject();
        StopAction();
    }

    /// <summary>
    /// Returns false while hiding. Otherwise it checks a sphere of radius 1 around the shoot pivot
    /// on layerMasks[0], sends SendPick to the first collider found that has a Pickable, and
    /// returns true; with no such collider it returns false.
    /// </summary>
    public bool getPickTarget()
    {
        if (theHidable != null)
            return false;

        Vector3 thisDirection = moveDirection;
        if (moveSpeed_input > 0)
            thisDirection = moveDirection_input;
        thisDirection.Normalize();
        float distanceOfKill = 1;

        Collider[] hitColliders = Physics.OverlapSphere(transform_ShootPivot.position, distanceOfKill, layerMasks[0].value);
        int i = 0;
        while (i < hitColliders.Length)
        {
            if (hitColliders[i].gameObject.transform.GetComponent<Pickable>() != null)
            {
                hitColliders[i].gameObject.transform.GetComponent<Pickable>().SendPick();
                return true;
            }
            i++;
        }

        return false;
    }

    /// <summary>
    /// Ignored while another action plays. If a barrel is already held, a second call drops it,
    /// leaves moveSpeed at 2 and returns without starting a new hide.
    /// </summary>
    public void StartHideInObject(MvO_Barrel thisHidable)
    {
        switch (playingActionName)
        {
            case "":
                break;
            default:
                return;
        }


        // This is the toggle-off path, so achievements are counted only when entering a barrel.
        if (theHidable != null)
        {
            QuitHideInObject();
            moveSpeed = 2;
            return;
        }

        isHideInObjectTesting = false;

        theHidable = thisHidable;


        IncrementAchievementById(Achievement.BarrelCode[0], 1);

        if (Application.loadedLevelName == "Desert001")
            UnlockAchievementById(Achievement.StageHiddenCode[33]);

        StartAction("HideInObject");
    }

    /// <summary>
    /// Runs in two phases. In 0.3 s the barrel rises one unit and turns upright while the character
    /// walks under it and shrinks to 0.6 scale. In a further 0.2 s the barrel, now parented to the
    /// character, is lowered to 0.7 above the character's feet.
    /// </summary>
    IEnumerator HideInObject()
    {
        if (mySBPC == null)
            yield break;

        // Kinematic with both colliders off, the barrel can be moved by script without physics
        // fighting it or pushing the character.
        theHidable.rigidbody.isKinematic = true;
        theHidable.myColliders[0].enabled = false;
        theHidable.myColliders[1].enabled = false;

        Vector3 fromPosition = theHidable.transform.position;
        Vector3 toPosition = fromPosition + Vector3.up;
            
        Quaternion fromRotation = theHidable.transform.rotation;
        Quaternion toRotation = Quaternion.identity;

        isTumbling = true;

        codeNumberOfAnimator = 113;
        if (mySBPC != null)
            mySBPC.myAnimator.speed = 4;
        
        // Approach speed is four times the distance, clamped to 6..10: a barrel 2 units away gives
        // 8, and one 1 unit away gives the minimum 6.
        float thisMoveSpeed = Mathf.Clamp(Vector3.Distance(myTransform.position, theHidable.transform.position) * 4, 6, 10);

        float duration = 0.3f;
        
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            theHidable.transform.position = Vector3.Lerp(fromPosition, toPosition, timer / duration);
            theHidable.transform.rotation = Quaternion.Lerp(fromRotation, toRotation, timer / duration);

            Vector3 direction = theHidable.transform.position - myTransform.position;
            direction.y = 0;
            float distance = direction.magnitude;

            // Within 0.1 horizontal units the character stops, so it settles under the rising
            // barrel instead of overshooting it.
            if (distance > 0.1f)
            {
                moveDirection = direction.normalized;
                moveSpeed = thisMoveSpeed;
            }
            else
                moveSpeed = 0;

            if (mySBPC != null)
                mySBPC.myAnimator.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.6f, timer / duration);

            if (mustCloseCoroutine)
                break;
            yield return null;
        }

        // The loop exits before timer / duration reaches 1, so the end pose is set exactly here.
        theHidable.transform.position = toPosition;
        theHidable.transform.rotation = toRotation;
        // From now on the barrel follows the character until QuitHideInObject unparents it.
        theHidable.transform.parent = myTransform;

        moveSpeed = 0;
        isTumbling = false;

        codeNumberOfAnimator = 0;
        if (mySBPC != null)
            mySBPC.myAnimator.speed = 1;


        // The character counts as well hidden only if it was last watched more than 0.6 s ago:
        // last watched at 10.0 with the time now 10.5 leaves isWellHidden false.
        if (Time.time > timeOf_lastWatched + 0.6f)
            isWellHidden = true;

        // fromPosition is reused as the lowering target: it keeps the barrel's starting x and z,
        // with y set 0.7 above the character.
        fromPosition.y = 0.7f + myTransform.position.y;
        duration = 0.2f;

        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            theHidable.transform.position = Vector3.Lerp(toPosition, fromPosition, timer / duration);
            yield return null;
        }

        theHidable.transform.position = fromPosition;


        StopAction();
        // Shooting stays disabled while the barrel is held; QuitHideInObject and EnableShoot clear
        // it.
        isShootDisabled = true;
    }

    /// <summary>
    /// Locks onto the nearest shootable object within range (13, or 20 on Up002) that is in the
    /// camera frame, enabled, active and not blocked. When a melee state is active it only flags
    /// MeleeShoot. When nothing qualifies it plays the miss sound and sets DoLatching to 1.
    /// </summary>
    void ButtonAutoTarget()
    {
        if (!isInputable)
            return;

        float distanceOfKill = 13;
        if (Application.loadedLevelName == "Up002")
            distanceOfKill = 20;
        
    
        int nearestIDX = -1;
        LockOnRing.doBeat();

        if (meleeBMob!=null && meleeBState!=0)
        {
            MeleeShoot = true;
            return;
        }

        GameObject[] collidableObjects = GameObject.FindGameObjectsWithTag("ShootableObject");
        if (collidableObjects.Length == 0)
        {
            myAudio_effect.PlayOneShot(audioClips[12]);
            DoLatching = 1;
            return;
        }

        // distanceOfKill is lowered to each accepted distance, so later candidates must be
        // strictly nearer; on a tie the earlier index wins.
        for (int i=0; i<collidableObjects.Length; i++)
        {
            Transform thisTransform = collidableObjects[i].transform;

            if (thisTransform == null)
                continue;

            float thisDistance = Vector3.Distance(myTransform.position,thisTransform.position);

            bool isVisible = false;
            
            Vector3 thisScreenPosition = Camera.main.WorldToViewportPoint(thisTransform.position);
            // Viewport coordinates from 0 to 1, in front of the camera (z above 0), mean the point falls
            // within the camera frame.
            if (thisScreenPosition.x>=0 && thisScreenPosition.x<=1 && thisScreenPosition.y >= 0 && thisScreenPosition.y <= 1 && thisScreenPosition.z > 0)
                isVisible = true;

            if (thisTransform.GetComponent<ShootableObject>() == null)
                continue;

            {
                if (!thisTransform.GetComponent<ShootableObject>().enabled)
                    isVisible = false;


                // Each side that already locks this target adds 2 to its distance, so the choice
                // moves on: a locked target at 5 counts as 7 and loses to another target at 6.
                if (one.oneShooterRoot.apL.lockedTarget == thisTransform.GetComponent<ShootableObject>())
                    thisDistance += 2;

                if (one.oneShooterRoot.apR.lockedTarget == thisTransform.GetComponent<ShootableObject>())
                    thisDistance += 2;
                    
                if ((thisDistance < distanceOfKill) && isVisible && thisTransform.GetComponent<ShootableObject>().gameObject.activeSelf && !one.oneShooterRoot.IsBlocked(thisTransform.GetComponent<ShootableObject>()))
                {
                    nearestIDX = i;
                    distanceOfKill = thisDistance;
                }
            }
        }

        if (nearestIDX >= 0)
            LockOn(collidableObjects[nearestIDX].GetComponent<ShootableObject>());
        else
        {
            myAudio_effect.PlayOneShot(audioClips[12]);
            DoLatching = 1;
        }

    }

    /// <summary>
    /// Only acts on mobile platforms: it clears both latching finger ids to -1 and both latch
    /// flags, then sets DoLatching to 2.
    /// </summary>
    void ButtonAutoTargetOff()
    {
        if (!isMobilePlatform)
            return;

        latchingFingerL = -1;
        latchingFingerR = -1;
        apL.isLatching = false;
        apR.isLatching = false;

        DoLatching = 2;
    }

    /// <summary>
    /// Ignored when input is off or sneaking is disabled. Pressing it while hiding drops the barrel
    /// first. A pending isSneakTesting is used up and skips the cooldown check; otherwise sneakCool
    /// must equal exactly 1.
    /// </summary>
    void ButtonSneak()
    {
        if (!isInputable)
            return;

        if (isSneakDisabled)
            return;

        if (theHidable != null)
            QuitHideInObject();

        if (isSneakTesting)
            isSneakTesting = false;
        else
        {
            if (sneakCool != 1)
                return;
        }
        SneakTouched = true;


        SetSneakMode(0);
    }

    void ButtonSneakOff()
    {
        SneakTouched = false;
     }

    /// <summary>
    /// The switch sets isSneakMode and the block below then flips it, so -1 ends with sneak mode
    /// off, 1 ends with it on, and any other value such as 0 toggles the current state.
    /// </summary>
    void SetSneakMode(sbyte codeNumber)
    {
		switch (codeNumber)
		{
			case -1:
				isSneakMode = true;
				break;
			case 1:
				isSneakMode = false;
				break;
		}

        if (!isSneakMode)
        {
            isSneakMode = true;
            // The cooldown sprite turns orange while sneaking and back to white when sneak mode
            // ends.
            sneakCoolUIFilledSprite.color = new Color(0.9f, 0.6f, 0.1f, 1);

            // Camera anchor and target change only when the camera target has no BetweenPosition
            // component; while sneaking the target becomes the pivot's "[forward]" child.
            if (followingCameraRoot.theTarget.GetComponent<BetweenPosition>() == null)
               SwapCameraRootAnchor(false);

            if (isSneakCheatMode)
                Distortion(true);

            if (followingCameraRoot.theTarget.GetComponent<BetweenPosition>() == null)
                followingCameraRoot.theTarget = transform_ShootPivot.Find("[forward]");
         }
        else
        {
            isSneakMode = false;
            sneakCoolUIFilledSprite.color = new Color(1f, 1f, 1f, 1);

            Distortion(false);

            if (followingCameraRoot.theTarget.GetComponent<BetweenPosition>() == null)
                SwapCameraRootAnchor(false);
        }

        // Stopping by name before restarting keeps a single RecoverSneakCool instance running
        // after each mode change.
        StopCoroutine("RecoverSneakCool");
        StartCoroutine("RecoverSneakCool");
    }

    void StopKnockBack()
    {
        StopAction();
    }

    /// <summary>
    /// Ignored while another action plays; the center and power are stored for the KnockBack
    /// coroutine.
    /// </summary>
    public void StartKnockBack(Vector3 centerOfPower, float power)
    {
        switch (playingActionName)
        {
            case "":
                break;
            default:
                return;
        }
        centerOfPower_KnockBack = centerOfPower;
        power_KnockBack = power;
        StartAction("KnockBack");
    }

    /// <summary>
    /// Pushes the character away from the center at power × 6 for the first 0.1 s and power × 3 for
    /// the next 0.1 s: power 2 gives 12, then 6. moveSpeed is left at its last value while
    /// moveDirection turns to face backward for the final 0.2 s wait.
    /// </summary>
    IEnumerator KnockBack()
    {
        moveDirection = SetDirection(myTransform.position - centerOfPower_KnockBack,true);

        float duration = 0.2f;
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            if (timer < 0.1f)
                moveSpeed = power_KnockBack * 6;
            else if (timer < 0.2f)
                moveSpeed = power_KnockBack * 3;

            if (mustCloseCoroutine)
                break;
            yield return null;
        }
        moveDirection = -myTransform.forward;
        yield return new WaitForSeconds(0.2f);

        StopAction();
    }

    #region ~~BoomUpByBeast

    /// <summary>
    /// Undoes what BoomUpByBeast sets up (ragdoll, disabled animator, blast effect, no healing)
    /// when that action is cut short.
    /// </summary>
    void StopBoomUpByBeast()
    {
        if (mySBPC != null)
        {
            mySBPC.myAnimator.enabled = true;
            mySBPC.myRagdollControl.MakeMonster();
            mySBPC.myAnimator.speed = 1;
        }
        myTransform.Find("effect_blast").gameObject.SetActive(false);
        isNoHeal = false;

        StopAction();
    }

    /// <summary>
    /// Ignored while another action plays; the bite time and throw direction are kept in fields for
    /// the coroutine.
    /// </summary>
    public void StartBoomUpByBeast(float biteDuration, Vector3 throwDirection)
    {
        switch (playingActionName)
        {
            case "":
                break;
            default:
                return;
        }
        biteDuration_BoomUpByBeast = biteDuration;
        throwDirection_BoomUpByBeast = throwDirection;
        StartAction("BoomUpByBeast");
    }

    /// <summary>
    /// Runs in three stages. First the ragdolled character is held at the beast's horn for
    /// biteDuration. Then it is thrown along the given direction for one second. Finally it lands
    /// with a blast. Damage arrives in chunks of 0.2, 0.2, 0.2 and 0.4 of damageB, so with damageB
    /// 50 it totals 50. The second chunk comes only if the bite lasts longer than 0.4 s.
    /// </summary>
    IEnumerator BoomUpByBeast()
    {
        isNoHeal = true;
        moveSpeed = 0;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.enabled = false;
            mySBPC.myRagdollControl.MakeCorpse();
            // Bone 6 is made kinematic so it can be pinned to the horn each frame while the rest
            // of the ragdoll hangs from it.
            mySBPC.myRagdollControl.ragdollBones[6].rigidbody.isKinematic = true;
        }

        DoVibrate(0.5f, 1);
        myAudio_effect.PlayOneShot(audioClips[4]);
        DamageHitPoint(BossBeast.oneThis.damageB * 0.2f);
        StartZoomCamera();

        bool isScreamed = false;

        Transform jaw = BossBeast.oneThis.myHorn;

        for (float timer = 0; timer < biteDuration_BoomUpByBeast; timer += Time.deltaTime)
        {
            myTransform.position = jaw.position - Vector3.up * 1;
            if (mySBPC != null)
                mySBPC.myRagdollControl.ragdollBones[6].transform.position = jaw.position;

            if (!isScreamed && timer>0.4f)
            {
                // The integer Random.Range excludes its upper bound, so this plays clip 3 or 4.
                myAudio_effect.PlayOneShot(audioClips[UnityEngine.Random.Range(3, 5)]);
                DamageHitPoint(BossBeast.oneThis.damageB * 0.2f);
                StartZoomCamera();
                isScreamed = true;
            }

            if (mustCloseCoroutine)
                break;
            yield return null;
        }
        

        moveDirection = throwDirection_BoomUpByBeast;
        if (mySBPC != null)
        {
            mySBPC.myAnimator.enabled = true;
            mySBPC.myRagdollControl.MakeMonster();
        }
        codeNumberOfAnimator = 133;
        KnockUp(0.6f);
        StartCoroutine(ShakeScreen(1, 0.4f));
        myAudio_effect.PlayOneShot(audioClips[4]);
        DamageHitPoint(BossBeast.oneThis.damageB * 0.2f);

        for (float timer = 0; timer < 1; timer += Time.deltaTime)
        {
            // Turning toward -moveDirection makes the character fly backward along the throw.
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(-moveDirection), 10 * Time.deltaTime);

            // Throw speed steps down from 16 to 8 to 4 at 0.2 s and 0.4 s; input is reopened from
            // 0.6 s.
            if (timer < 0.2f)
                moveSpeed = 16;
            else if (timer < 0.4f)
                moveSpeed = 8;
            else
                moveSpeed = 4;

            if (timer < 0.6f)
            {
                if (mySBPC != null)
                    mySBPC.myAnimator.speed = 0.4f;
            }
            else
            {
                if (mySBPC != null)
                    mySBPC.myAnimator.speed = 0.6f;

                isInputable = true;
            }

            if (mustCloseCoroutine)
                break;
            yield return null;
        }
        
        moveSpeed = 0;

        isInputable = false;

        DoVibrate(1, 0.2f);
        StartCoroutine(ShakeScreen(1, 0.4f));
        myTransform.Find("effect_blast").gameObject.SetActive(true);
        myAudio_effect.PlayOneShot(audioClips[5]);
        if (mySBPC != null)
            mySBPC.myAnimator.speed = 1;
        DamageHitPoint(BossBeast.oneThis.damageB * 0.4f);

        yield return new WaitForSeconds(0.4f);
        codeNumberOfAnimator = 0;
        myTransform.Find("effect_blast").gameObject.SetActive(false);

        yield return new WaitForSeconds(1);
        isNoHeal = false;
        StopAction();

        // The death check runs after StopAction, so dying starts only once this action has ended.
        if (hitPoint <= 0)
            StartCoroutine(Die());
    }
    #endregion

    /// <summary>
    /// Plays the reload pose (code 150) for 1.8 s only when not in shoot mode and no other animator
    /// code is set; at the end it resets the code to 0 whatever was set meanwhile.
    /// </summary>
    IEnumerator IdleReload()
    {
        if (isShootMode)
            yield break;

        if (codeNumberOfAnimator != 0)
            yield break;

        codeNumberOfAnimator = 150;
        yield return new WaitForSeconds(1.8f);
        codeNumberOfAnimator = 0;
    }


    /// <summary>
    /// One value drives three things: fallSpeed becomes -power, the exceptional fall lasts power
    /// seconds, and moveSpeed becomes power. KnockUp(0.6) therefore lasts 0.6 s.
    /// </summary>
    public void KnockUp(float power)
    {
        fallSpeed = -power;
        timeTo_stopExceptionalFalling = Time.time + power;
        moveSpeed = power;
    }

    /// <summary>
    /// Knocks down with power 5 inside half the radius and power 3 inside the full radius, but
    /// calls KnockUp(0.4) at any distance. With distance 10: a player 4 away gets power 5, one 7
    /// away gets power 3, and one 12 away only gets knocked up.
    /// </summary>
    public void IfInShockArea(Vector3 position, float distance)
    {
        float thisDistance = Vector3.Distance(myTransform.position, position);

        if (thisDistance < distance * .5f)
            StartKnockDown(position, 5);
        else
            if (thisDistance < distance)
                StartKnockDown(position, 3);

        KnockUp(0.4f);
    }

    /// <summary>
    /// Duration is scaled by 0.8 and measured in real time, so timeScale does not affect it.
    /// VibTimer is only ever pushed later: a 0.5 s call at time 10 sets it to 10.4 unless it
    /// already ends later. Strengths are overwritten each call.
    /// </summary>
    public void DoVibrate(float strength, float duration)
    {
        if (useVibration)
        {
            duration *= 0.8f;
            isVibrate = true;
            VibStrengthL = strength;
            VibStrengthR = strength;
            if ((Time.realtimeSinceStartup + duration) > VibTimer)
                VibTimer = Time.realtimeSinceStartup + duration;
        }
    }

    public void DoVibrate(float strengthL, float strengthR, float duration)
    {
        if (useVibration)
        {
            duration *= 0.8f;
            isVibrate = true;
            VibStrengthL = strengthL;
            VibStrengthR = strengthR;
            if ((Time.realtimeSinceStartup + duration) > VibTimer)
                VibTimer = Time.realtimeSinceStartup + duration;
        }
    }

    /// <summary>
    /// Same knockdown as IfInShockArea without the knock-up, with a caller-chosen power; returns
    /// whether the player was inside the radius.
    /// </summary>
    public bool IfInShockAreaB(Vector3 position, float distance, float power)
    {
        if (DistanceToPlayer(position) < distance)
        {
            StartKnockDown(position, power);
            return true;
        }
        return false;
    }

    public void EnableShoot()
    {
        isShootDisabled = false;
    }

    public void DisableShoot()
    {
        isShootDisabled = true;
    }

    public void DisableShootAWhile()
    {
        timeOf_startWallMode = Time.time;
    }

    /// <summary>
    /// Returns false only when immortal or dead; otherwise it applies damage and returns true even
    /// if the chosen reaction is refused by the running action. Hit points below 100 set inFaint,
    /// and regeneration is held off for one second.
    /// </summary>
    public bool StartHit(Vector3 attackerPosition, int hitType, float damageToKnock, float damage)
    {
        if (isImmortal)
            return false;


        if (isDead)
            return false;

        ImHit++;
        DamageHitPoint(damage);

        if (hitPoint < 100)
            inFaint = true;

        timeToRegenerateHPAgain = Time.time + 1f;


        switch (hitType) // 0=Die 1=Normal 2=KnockBack
        {
            case 0:
                StartCoroutine(Die());
                break;

            case 1:
                StartHitNormal(attackerPosition);
                break;

            // A hit whose damage exceeds damageToKnock becomes a knockdown with power 3; a weaker
            // one becomes a knockback with power 2.
            case 2:
                if (damage > damageToKnock)
                    StartKnockDown(attackerPosition,3);
                else
                    StartHitKnockBack(attackerPosition, 2);

                break;

            case 3:
            // Beast Rush
            StartHitByBeastRush(BossBeast.oneThis.moveDirection);
            break;

			case 4:
				// Beast Rush
				StartHitByBeastRush(attackerPosition);
				break;

            default:
                break;
        }

        // Each hit moves buttonACool halfway to full: 0.4 becomes 0.7 and 0.7 becomes 0.85.
        if (buttonACool < 1)
        {
            buttonACool += (1 - buttonACool)/2;
            myAEPUIFilledSprite.fillAmount = buttonACool;
            myAEPUIFilledSprite2.fillAmount = buttonACool;
        }
        
        return true;
    }
    void StopHitNormal()
    {
        StopAction();
    }

    /// <summary>
    /// Interrupts only the listed actions through their Stop methods. Any other running action,
    /// such as KnockBack, HitNormal or BoomUpByBeast, makes it return with no reaction.
    /// </summary>
    void StartHitNormal(Vector3 attackerPosition)
    {
        switch (playingActionName)
        {
            case "":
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
                StopDashAttack();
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
            default:
                return;
        }
                
        // This also covers a character that still holds a barrel after HideInObject has finished.
        if (theHidable != null)
            QuitHideInObject();

        attackerPosition_HitNormal = attackerPosition;
        StartAction("HitNormal");
    }


    /// <summary>
    /// Plays the hit effects and then pushes the character away from the attacker for 0.3 s at 2.4,
    /// then 2, then 1.6. A stick pushed at least 0.3 bends the push toward the input, stops the
    /// facing turn, and in the last 0.1 s moves along the input at 2.4. This loop has no
    /// mustCloseCoroutine check.
    /// </summary>
    IEnumerator HitNormal()
    {
        isInputable = true;

        codeNumberOfAnimator = 112;

        Set_effect_simpleHit(transform_ShootPivot.position);

        // The integer Random.Range(0, 2) returns 0 or 1, so each hit sound plays about half the
        // time.
        if (UnityEngine.Random.Range(0, 2) == 0)
            AudioSource.PlayClipAtPoint(audioClips[6], transform.position);

        else
            AudioSource.PlayClipAtPoint(audioClips[7], transform.position);


				int random = UnityEngine.Random.Range(0, 3);

				if (random == 0)
						myAudio_effect.PlayOneShot (audioClips [3]);
				else if (random == 1)
						myAudio_effect.PlayOneShot (audioClips [4]);
				else
						myAudio_effect.PlayOneShot (audioClips [27]);
				


        StartCoroutine(ShakeScreen(1, 0.2f));

        DoVibrate(0.5f, 0.05f);


        Vector3 pushingDirection = SetDirection(myTransform.position - attackerPosition_HitNormal, true);
        Vector3 wannaGoingDirection = Vector3.zero;
        if (joyLposition.magnitude >= 0.3f)
        {
            wannaGoingDirection = new Vector3(moveDirection_input.x, 0, moveDirection_input.z).normalized;
            // A 0.4 blend of push (1,0,0) with input (0,0,1) gives (0.6,0,0.4), which normalizes
            // to about (0.83,0,0.55).
            pushingDirection = Vector3.Lerp(pushingDirection, wannaGoingDirection, 0.4F).normalized;
            lookingRotationIsOutControlled = false;
        }

        moveDirection = pushingDirection;

        for (float timer = 0; timer < 0.3f; timer += Time.deltaTime)
        {
            if (lookingRotationIsOutControlled)
            {

                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(-pushingDirection), 4 * Time.deltaTime);
            }

            if (timer < 0.1f)
                moveSpeed = 2.4f;
            else if (timer < 0.2f)
                moveSpeed = 2;
            else
            {
                if (wannaGoingDirection == Vector3.zero)
                    moveSpeed = 1.6f;
                else
                {
                    moveDirection = wannaGoingDirection;
                    moveSpeed = 2.4f;
                }
            }



            yield return null;
        }

        StopAction();

        if (hitPoint <= 0)
            StartCoroutine(Die());
    }

    /// <summary>
    /// A random offset within 0.4 units keeps repeated hit effects from piling up on one point;
    /// each effect keeps the prefab's own rotation.
    /// </summary>
    public void Set_effect_simpleHit(Vector3 position)
    {
        GameObject hitEffectOriginal = theOne.oneThis.effect_simpleHit_original;
        position += UnityEngine.Random.insideUnitSphere * 0.4f;
        UnityEngine.Object.Instantiate(hitEffectOriginal, position, hitEffectOriginal.transform.rotation);
    }

    void StopHitKnockBack()
    {
        StopAction();
    }

    /// <summary>
    /// Same gate as StartHitNormal, except that a running KnockBack can also be interrupted; the
    /// stored center and power feed the HitKnockBack coroutine.
    /// </summary>
    void StartHitKnockBack(Vector3 centerOfPower, float power)
    {
        switch (playingActionName)
        {
            case "":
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
                StopDashAttack();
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
        if (theHidable != null)
            QuitHideInObject();

        centerOfPower_HitKnockBack = centerOfPower;
        power_HitKnockBack = power;
        StartAction("HitKnockBack");
    }
}
