/*
 * Player move actions for shooterRoot: input selectors pick a kick dash, a tumble or a speed-up,
 * and Start methods pass an action name to StartAction. Start methods check playingActionName
 * first: some run only from idle, others may cut short a listed action, and any other action
 * blocks the move. Each matching coroutine drives moveSpeed, moveDirection, rotation and
 * codeNumberOfAnimator through fixed windows of elapsed time, then calls StopAction. Stop methods
 * reset flags and cap speed for early exits. target_DashAttack and closingSpawnGate must be set
 * before StartAction, because the coroutines read them on their first frame.
 */
#region file header
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

public partial class shooterRoot : MonoBehaviour
{
    public void SelectButtonAAction()
    {
        Debug.Log("SelectButtonAAction");

        // The kick takes priority over button A's tumble. It needs a dash target and KickCool
        // exactly at 1f; RecoverKickCool is started on the same press.
        if (DashTarget != null && KickCool == 1f)
        {
            Debug.Log("StartKick");
            StartCoroutine("RecoverKickCool");
            target_DashAttack = DashTarget;

            if (isKickTesting)
            {
                isKickTesting = false;
            }

            // Targets under 2 units away get the short dash. For example, a target 1.5 away gives
            // DashAttackShort and one 3 away gives DashAttack.
            float distance = DistanceToPlayer(DashTarget.position);

            if (distance < 2f)
            {
                StartDashAttackShort();
            }

            else
            {
                StartDashAttack();
            }
        }

        else if (buttonACool == 1f)
        {
            // The cooldown coroutine starts before mySBPC is checked, so with a null mySBPC the
            // press is still spent and nothing moves.
            StartCoroutine("RecoverButtonACool");
            if (mySBPC != null)
            {
                Debug.Log("mySBPC is Not Null");

                // If mySBPC carries an SBPC_test component, the press triggers its speed-up and
                // sneak mode -1 instead of a tumble.
                SBPC_test getSBPC = mySBPC.GetComponent<SBPC_test>();

                if (getSBPC != null)
                {
                    SetSneakMode(-1);
                    timeOf_startWallMode = Time.time;
                    getSBPC.StartSpeedUp();
                }

                else
                {
                    StartTumble();
                }
            }
        }
    }

    /// <summary>
    /// Same as button A's fallback branch, but without the kick check.
    /// </summary>
    public void SelectTumbleAction()
    {
        Debug.Log("SelectTumbleAction");

        if (buttonACool == 1f)
        {
            StartCoroutine("RecoverButtonACool");
            if (mySBPC != null)
            {
                Debug.Log("mySBPC is Not Null");

                SBPC_test getSBPC = mySBPC.GetComponent<SBPC_test>();

                if (getSBPC != null)
                {
                    SetSneakMode(-1);
                    timeOf_startWallMode = Time.time;
                    getSBPC.StartSpeedUp();
                }

                else
                {
                    StartTumble();
                }
            }
        }
    }

    /// <summary>
    /// The kick path of SelectButtonAAction without the tumble fallback.
    /// </summary>
    public void SelectButtonKAction()
    {
        if (DashTarget != null && KickCool == 1f)
        {
            StartCoroutine("RecoverKickCool");
            target_DashAttack = DashTarget;

            if (isKickTesting)
            {
                isKickTesting = false;
            }

            float distance = DistanceToPlayer(DashTarget.position);

            if (distance < 2f)
            {
                StartDashAttackShort();
            }

            else
            {
                StartDashAttack();
            }
        }
    }

    /// <summary>
    /// Runs when a dash is cut short. It clears immortality and caps speed at 4, so a speed of 14
    /// or 8 from the middle of the dash does not stay in the shared moveSpeed.
    /// </summary>
    private void StopDashAttack()
    {
        isImmortal = false;

        if (moveSpeed > 4f)
        {
            moveSpeed = 4f;
        }

        StopAction();
    }

    private void StartDashAttack()
    {
        // Only idle, MeleeB, HitNormal and KnockDown may turn into a dash; the last three are
        // stopped first. Any other running action returns without dashing.
        switch (playingActionName)
        {
            case "":
                break;
            case "MeleeB":
                StopMeleeB();
                break;
            case "HitNormal":
                StopHitNormal();
                break;
            case "KnockDown":
                StopKnockDown();
                break;
            default:
                return;
        }

        StartAction("DashAttack");
    }

    private IEnumerator DashAttack()
    {
        // 135 is the animator code while this dash runs; it is set back to 0 in the last window.
        codeNumberOfAnimator = 135;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1f;
        }

        // The direction to the target is fixed once at the start, so a target that moves
        // afterwards is not tracked.
        moveDirection = SetDirection(target_DashAttack.position - myTransform.position, true);

        DoVibrate(0.08f, 0.3f);

        StartZoomCamera();

        bool isReached = false;
        bool VoiceOut = true;

        // atkTime adds Time.deltaTime each frame, so every window is in seconds of game time. A
        // single frame longer than 0.1 s can jump past a window.
        for (float atkTime = 0f; atkTime < 0.6f; atkTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
            myTransform.rotation,
            Quaternion.LookRotation(moveDirection),
            10f * Time.deltaTime);

            // Once within 0.6 units of the target, speeds in later windows are divided by 3, so
            // the dash slows near the target.
            if (!isReached && Vector3.Distance(myTransform.position, target_DashAttack.position) < 0.6f)
            {
                isReached = true;
            }

            // Damage is checked only on a frame where MeleeEvent equals 10. The reset to 0 below
            // makes each event count once, and a target beyond 1.4 units on that frame is not
            // retried.
            if (MeleeEvent == 10)
            {
                if (Vector3.Distance(myTransform.position, target_DashAttack.position) < 1.4f)
                {
                    Mob thisMob = target_DashAttack.GetComponent<Mob>();
                    PvPBot thisPvPBot = target_DashAttack.GetComponent<PvPBot>();

                    if (thisMob != null)
                    {
                        // Worked damage, with meleeDamage 10 and hitPointMax 200: humanoid hit
                        // from the front gives 10*5+40=90; non-humanoid gives 10+40=50; either one
                        // within 120 degrees gives 10*10+40=140.
                        float MeleeMultiply = 5f;

                        if (!isHumanoid(thisMob))
                        {
                            MeleeMultiply = 1f;
                        }

                        // A difference under 120 degrees between the two rotations means the
                        // attacker faces roughly the same way as the mob, as from behind. This
                        // overrides the non-humanoid factor.
                        if (Quaternion.Angle(myTransform.rotation, thisMob.transform.rotation) < 120f)
                        {
                            MeleeMultiply = 10;
                        }

                        // The hit origin is a point one unit behind the attacker along the dash
                        // direction.
                        thisMob.StartHit(meleeDamage * MeleeMultiply + thisMob.hitPointMax * 0.2f, Mob.AttackType.dash, myTransform.position - moveDirection);

                        DoVibrate(0.8f, 0.1f);

                        // ACHIEVEMENT FlyingKick - FlyingKick
                        IncrementAchievementById(Achievement.FlyingKickCode[0], 10f);
                        IncrementAchievementById(Achievement.FlyingKickCode[1], 1f);
                    }

                    else if (thisPvPBot != null)
                    {
                        thisPvPBot.StartHitByDashAttack(myTransform.position - moveDirection);
                    }

                    myAudio_effect.PlayOneShot(audioClips[7]);

                    // The noise range is only ever raised to 5 here, never lowered.
                    if (wannaNoiseRange < 5f)
                    {
                        wannaNoiseRange = 5f;
                    }
                    StartCoroutine(ShakeScreen(1f, 0.4f));
                }

                isImmortal = false;
                MeleeEvent = 0;
            }

            if (atkTime < 0.1f)
            {
                moveSpeed = 2f;
            }
            else if (atkTime < 0.2f)
            {
                // A new BeImmortal(0.1f) coroutine starts on every frame in this window; VoiceOut
                // keeps clip 18 to one play per dash.
                StartCoroutine(BeImmortal(0.1f));
                if (VoiceOut)
                {
                    myAudio_effect.PlayOneShot(audioClips[18]);
                    VoiceOut = false;
                }
                // The peak speed is 14, or about 4.67 once the target is reached.
                moveSpeed = 14f;
                if (isReached)
                {
                    moveSpeed /= 3f;
                }
            }
            else if (atkTime < 0.3f)
            {
                moveSpeed = 8f;
                if (isReached)
                {
                    moveSpeed /= 3f;
                }
            }
            else if (atkTime < 0.4f)
            {
                moveSpeed = 4f;
                if (isReached)
                {
                    moveSpeed /= 3f;
                }
            }
            else if (atkTime < 0.5f)
            {
                moveSpeed = 2f;
                if (isReached)
                {
                    moveSpeed /= 3f;
                }
            }
            else if (atkTime < 0.6f)
            {
                // The last window clears the hit event, the animator code and immortality before
                // the loop ends.
                moveSpeed = 1f;
                MeleeEvent = 0;
                codeNumberOfAnimator = 0;
                isImmortal = false;
            }

            // An external close request ends the loop early, but StopAction still runs below.
            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        MeleeEvent = 0;
        StopAction();
    }

    /// <summary>
    /// Same cleanup as StopDashAttack, for the short dash.
    /// </summary>
    private void StopDashAttackShort()
    {
        isImmortal = false;

        if (moveSpeed > 4f)
        {
            moveSpeed = 4f;
        }

        StopAction();
    }

    /// <summary>
    /// Same interrupt rules as StartDashAttack. Clip 18 plays here only when the dash actually
    /// starts.
    /// </summary>
    private void StartDashAttackShort()
    {
        switch (playingActionName)
        {
            case "":
                break;
            case "MeleeB":
                StopMeleeB();
                break;
            case "HitNormal":
                StopHitNormal();
                break;
            case "KnockDown":
                StopKnockDown();
                break;
            default:
                return;
        }

        myAudio_effect.PlayOneShot(audioClips[18]);
        StartAction("DashAttackShort");
    }

    private IEnumerator DashAttackShort()
    {
        // 136 marks the short dash for the animator.
        codeNumberOfAnimator = 136;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1f;
        }

        moveDirection = SetDirection(target_DashAttack.position - myTransform.position, true);

        StartZoomCamera();

        bool isReached = false;

        for (float atkTime = 0f; atkTime < 0.4f; atkTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
                myTransform.rotation,
                Quaternion.LookRotation(moveDirection),
                10f * Time.deltaTime);

            // The short dash counts as having reached the target only within 0.2 units, and after
            // that it halves its speed instead of dividing it by 3.
            if (!isReached && Vector3.Distance(myTransform.position, target_DashAttack.position) < 0.2f)
            {
                isReached = true;
            }

            // Same hit rules as the long dash, but on MeleeEvent 11 and with lower damage. With
            // meleeDamage 10 and hitPointMax 200, a humanoid hit from the front gives 10*4+20=60.
            if (MeleeEvent == 11)
            {
                if (Vector3.Distance(myTransform.position, target_DashAttack.position) < 1.4f)
                {
                    Mob thisMob = target_DashAttack.GetComponent<Mob>();
                    PvPBot thisPvPBot = target_DashAttack.GetComponent<PvPBot>();

                    if (thisMob != null)
                    {
                        float MeleeMultiply = 4f;

                        if (!isHumanoid(thisMob))
                        {
                            MeleeMultiply = 1f;
                        }

                        if (Quaternion.Angle(myTransform.rotation, thisMob.transform.rotation) < 120f)
                        {
                            MeleeMultiply = 10;
                        }

                        DoVibrate(0.8f, 0.1f);
                        thisMob.StartHit(meleeDamage * MeleeMultiply + thisMob.hitPointMax * 0.1f, Mob.AttackType.dash, myTransform.position - moveDirection);
                    }

                    else if (thisPvPBot != null)
                    {
                        thisPvPBot.StartHitByDashAttack(myTransform.position - moveDirection);
                    }

                    myAudio_effect.PlayOneShot(audioClips[7]);

                    if (wannaNoiseRange < 5f)
                    {
                        wannaNoiseRange = 5f;
                    }
                    StartCoroutine(ShakeScreen(1f, 0.4f));
                }

                isImmortal = false;
                MeleeEvent = 0;
            }

            if (atkTime < 0.1f)
            {
                moveSpeed = 2f;
            }
            else if (atkTime < 0.2f)
            {
                // Immortality is set directly for 0.1 to 0.2 s and cleared in the final window.
                isImmortal = true;
                moveSpeed = 12f;
                if (isReached)
                {
                    moveSpeed /= 2f;
                }
            }
            else if (atkTime < 0.3f)
            {
                moveSpeed = 2f;
                if (isReached)
                {
                    moveSpeed /= 2f;
                }
            }
            else if (atkTime < 0.4f)
            {
                MeleeEvent = 0;
                moveSpeed = 1f;
                codeNumberOfAnimator = 0;
                isImmortal = false;
            }

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        StopAction();
    }

    /// <summary>
    /// Any early stop of a short jump just ends the action.
    /// </summary>
    private void StopShortJump()
    {
        StopAction();
    }

    public void StartShortJump()
    {
        // The short jump starts only when no action is playing.
        if (playingActionName != string.Empty)
        {
            return;
        }

        StartAction("ShortJump");
    }

    private IEnumerator ShortJump()
    {
        codeNumberOfAnimator = 118;

        myAudio_effect.PlayOneShot(audioClips[29]);

        // The jump uses the current input direction, and the horizontal copy is kept to restore it
        // later.
        moveDirection = moveDirection_input;
        Vector3 moveDirectionXZ = moveDirection;

        DoVibrate(0.1f, 0.05f);

        for (float jumpTime = 0f; jumpTime < 0.9f; jumpTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
            myTransform.rotation,
            Quaternion.LookRotation(moveDirectionXZ),
            10f * Time.deltaTime);

            // The first 0.3 s is a crouch with zero speed. Then the body climbs: with a unit
            // direction (0,0,1), (0,2,1)/√5 ≈ (0,0.89,0.45) at speed 5, then (0,1,1)/√2 at speed
            // 2.
            if (jumpTime < 0.3f)
            {
                moveSpeed = 0f;
            }

            else if (jumpTime < 0.6f)
            {
                moveDirection = (moveDirectionXZ + Vector3.up * 2f).normalized;
                moveSpeed = 5f;
            }

            else if (jumpTime < 0.9f)
            {
                moveDirection = (moveDirectionXZ + Vector3.up * 1f).normalized;
                moveSpeed = 2f;
            }

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        // The flat direction and a low speed are restored, so the upward tilt does not carry into
        // later movement.
        moveDirection = moveDirectionXZ;
        moveSpeed = 1f;

        StopAction();
    }

    /// <summary>
    /// The jump-over also starts only from idle. It keeps the current moveDirection rather than the
    /// input direction.
    /// </summary>
    public void StartJumpOver()
    {
        if (playingActionName != string.Empty)
        {
            return;
        }

        StartAction("JumpOver");
    }

    private IEnumerator JumpOver()
    {
        codeNumberOfAnimator = 118;

        Vector3 moveDirectionXZ = moveDirection;

        DoVibrate(0.1f, 0.05f);

        for (float jumpTime = 0f; jumpTime < 0.8f; jumpTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
            myTransform.rotation,
            Quaternion.LookRotation(moveDirectionXZ),
            10f * Time.deltaTime);

            // There is a 0.2 s crouch, then a climb at 6 with animator code 111, then a flatter
            // move at 7.
            if (jumpTime < 0.2f)
            {
                moveSpeed = 0f;
            }

            else if (jumpTime < 0.5f)
            {
                moveDirection = (moveDirectionXZ + Vector3.up * 2f).normalized;
                moveSpeed = 6f;
                codeNumberOfAnimator = 111;
            }

            else if (jumpTime < 0.8f)
            {
                moveDirection = (moveDirectionXZ + Vector3.up * 1f).normalized;
                moveSpeed = 7f;
                // Falling is forced on with a fall speed of at least 0.1, so the descent begins
                // during this window.
                if (fallSpeed < 0.1f)
                {
                    isFalling = true;
                    fallSpeed = 0.1f;
                }
            }

            else
            {
                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 6f;
                }
                else
                {
                    break;
                }
            }

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        moveDirection = moveDirectionXZ;
        moveSpeed = 1f;

        StopAction();
    }

    /// <summary>
    /// Cleanup for a tumble cut short: it clears both flags and caps speed at 4.
    /// </summary>
    private void StopTumble()
    {
        isTumbling = false;
        isImmortal = false;

        if (moveSpeed > 4f)
        {
            moveSpeed = 4f;
        }

        StopAction();
    }

    public void StartTumble()
    {
        Debug.Log("StartTumble");
        // A tumble can also break out of HitByBeastRush and BoomUpByBeast, unlike a dash.
        switch (playingActionName)
        {
            case "":
                break;
            case "MeleeB":
                StopMeleeB();
                break;
            case "HitNormal":
                StopHitNormal();
                break;
            case "KnockDown":
                StopKnockDown();
                break;
            case "HitByBeastRush":
                StopHitByBeastRush();
                break;
            case "BoomUpByBeast":
                StopBoomUpByBeast();
                break;
            default:
                return;
        }

        // Hiding in an object is ended before the tumble starts.
        if (theHidable != null)
        {
            QuitHideInObject();
        }
        StartAction("Tumble");
    }

    private IEnumerator Tumble()
    {
        isTumbling = true;

        codeNumberOfAnimator = 113;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1f;
        }

        Debug.Log("Tumble");
        // The tumble follows input only when nearly grounded (fallSpeed at most 0.2) and input is
        // present. Otherwise it keeps the current direction.
        if (fallSpeed <= 0.2f && moveSpeed_input > 0f)
        {
            moveDirection = moveDirection_input;
        }

        DoVibrate(0.08f, 0.3f);

        // Tumble's loop ends only when 1 s has passed or on landing after 0.7 s; it does not check
        // mustCloseCoroutine.
        for (float tumbleTime = 0f; tumbleTime < 1f; tumbleTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
            myTransform.rotation,
            Quaternion.LookRotation(moveDirection),
            10f * Time.deltaTime);

            if (tumbleTime < 0.1f)
            {
                // An incoming speed of 4 or more is kept during the first 0.1 s; a slower one is
                // set to 2.
                if (moveSpeed < 4f)
                {
                    moveSpeed = 2f;
                }

                isImmortal = true;
            }

            else if (tumbleTime < 0.2f)
            {
                moveSpeed = 7f;

                // Clip 8 is assigned and played only if the effect source is idle, and only then
                // is the noise range raised.
                if (!myAudio_effect.isPlaying)
                {
                    myAudio_effect.clip = audioClips[8];
                    myAudio_effect.Play();

                    if (wannaNoiseRange < 5f)
                    {
                        wannaNoiseRange = 5f;
                    }
                }
            }

            else if (tumbleTime < 0.3f)
            {
                moveSpeed = 9f;
            }

            else if (tumbleTime < 0.4f)
            {
                moveSpeed = 11f;
            }

            else if (tumbleTime < 0.5f)
            {
                // The speed curve goes 7, 9, 11, 9, and immortality ends at 0.4 s.
                moveSpeed = 9f;
                isImmortal = false;
            }

            else if (tumbleTime < 0.6f)
            {
                // While airborne (fallSpeed above 0.1) the tumble keeps more speed, which carries
                // momentum through a fall.
                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 8f;
                }

                else
                {
                    moveSpeed = 6f;
                }
            }

            else if (tumbleTime < 0.7f)
            {
                // After 0.6 s the tumble flag and animator code are cleared while the motion still
                // winds down.
                isTumbling = false;
                codeNumberOfAnimator = 0;

                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 7f;
                }

                else
                {
                    moveSpeed = 3f;
                }
            }

            else
            {
                // Past 0.7 s a grounded tumble ends at once; an airborne one continues at 6 until
                // 1 s.
                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 6f;
                }

                else
                {
                    break;
                }
            }

            yield return null;
        }

        Debug.Log("Tumble End");

        StopAction();
    }

    /// <summary>
    /// Same entry rules as StartTumble, for the shorter, slower roll.
    /// </summary>
    public void StartTumbleShort()
    {
        switch (playingActionName)
        {
            case "":
                break;
            case "MeleeB":
                StopMeleeB();
                break;
            case "HitNormal":
                StopHitNormal();
                break;
            case "KnockDown":
                StopKnockDown();
                break;
            case "HitByBeastRush":
                StopHitByBeastRush();
                break;
            case "BoomUpByBeast":
                StopBoomUpByBeast();
                break;
            default:
                return;
        }

        if (theHidable != null)
        {
            QuitHideInObject();
        }
        StartAction("TumbleShort");
    }

    private IEnumerator TumbleShort()
    {
        isTumbling = true;

        codeNumberOfAnimator = 113;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1f;
        }

        DoVibrate(0.08f, 0.3f);

        if (fallSpeed <= 0.2f && moveSpeed_input > 0f)
        {
            moveDirection = moveDirection_input;
        }

        for (float tumbleTime = 0f; tumbleTime < 1f; tumbleTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
            myTransform.rotation,
            Quaternion.LookRotation(moveDirection),
            10f * Time.deltaTime);

            // The first 0.1 s mirrors Tumble, but a slow entry drops to 1 instead of 2.
            if (tumbleTime < 0.1f)
            {
                if (moveSpeed < 4f)
                {
                    moveSpeed = 1f;
                }

                isImmortal = true;
            }

            else if (tumbleTime < 0.2f)
            {
                // Speeds run 4, 6, 7, 6, about two thirds of Tumble's.
                moveSpeed = 4f;

                if (!myAudio_effect.isPlaying)
                {
                    myAudio_effect.clip = audioClips[8];
                    myAudio_effect.Play();

                    if (wannaNoiseRange < 5f)
                    {
                        wannaNoiseRange = 5f;
                    }
                }
            }

            else if (tumbleTime < 0.3f)
            {
                moveSpeed = 6f;
            }

            else if (tumbleTime < 0.4f)
            {
                moveSpeed = 7f;
            }

            else if (tumbleTime < 0.5f)
            {
                moveSpeed = 6f;
                isImmortal = false;
            }

            else if (tumbleTime < 0.6f)
            {
                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 5f;
                }

                else
                {
                    moveSpeed = 4f;
                }
            }

            else if (tumbleTime < 0.7f)
            {
                isTumbling = false;
                codeNumberOfAnimator = 0;

                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 5f;
                }

                else
                {
                    moveSpeed = 1f;
                }
            }

            else
            {
                if (fallSpeed > 0.1f)
                {
                    moveSpeed = 3f;
                }

                else
                {
                    break;
                }
            }

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        // A pending rotation is applied once at the end and the flag is cleared, so it is not
        // applied again.
        if (isRotateAfterAction)
        {
            myTransform.rotation = RotateAfterAction;
            isRotateAfterAction = false;
        }

        StopAction();
    }

    /// <summary>
    /// Cleanup for an interrupted gate close: it resets the animator, destroys the effect if it was
    /// spawned, and drops the gate reference.
    /// </summary>
    private void StopCloseSpawnGate()
    {
        codeNumberOfAnimator = 0;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1f;
        }

        if (effect_closingSpawnGate != null)
        {
            Destroy(effect_closingSpawnGate);
        }
        closingSpawnGate = null;
        StopAction();
    }

    /// <summary>
    /// Only an idle player can start closing a gate; the gate must be stored before StartAction
    /// because CloseSpawnGate reads it at once.
    /// </summary>
    public void StartCloseSpawnGate(MobSpawnGate gate)
    {
        if (playingActionName != string.Empty)
        {
            return;
        }

        closingSpawnGate = gate;
        StartAction("CloseSpawnGate");
    }

    protected void SpawnItemCase2(theOne.GOCode myItemCode, Vector3 position, Quaternion rotation)
    {
        // The enum value's hash code is the index; for an int-based enum this equals its numeric
        // value.
        GameObject itemPrefab = one.gos[myItemCode.GetHashCode()];
        Vector3 myPos = new Vector3(0f, 2f, 0f) + position;

        if (itemPrefab == null) return;

        // The item spawns 2 units above the given position with the prefab's own rotation, and is
        // activated whatever the prefab's active state.
        GameObject itemObject = (GameObject)Instantiate(itemPrefab, myPos, itemPrefab.transform.rotation);
        itemObject.SetActive(true);
    }

    private IEnumerator CloseSpawnGate()
    {
        // The sequence turns toward the gate for 0.4 s, waits 2 s, shrinks the gate, then rewards
        // the player and cleans up.
        isInputable = true;
        moveDirection = SetDirection(closingSpawnGate.transform.position - myTransform.position, true);
        moveSpeed = 0f;

        codeNumberOfAnimator = 340;

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1.2f;
        }

        for (float turnTime = 0f; turnTime < 0.4f; turnTime += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(
            myTransform.rotation,
            Quaternion.LookRotation(moveDirection),
            10f * Time.deltaTime);

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(2f);

        effect_closingSpawnGate = (GameObject)Instantiate(one.effects[7], closingSpawnGate.transform.position, Quaternion.identity);
        effect_closingSpawnGate.SetActive(true);

        // The gate shrinks by 0.27 per second on every axis until x reaches 0.2. From a scale of 1
        // that takes about 0.8/0.27 ≈ 3 s.
        while (closingSpawnGate.transform.localScale.x > 0.2f)
        {
            closingSpawnGate.transform.localScale -= Vector3.one * 0.27f * Time.deltaTime;

            // Breaking out here still runs the rest, so the gate is destroyed even if shrinking
            // did not finish.
            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }

        DestroyTriger Chain = closingSpawnGate.GetComponent<DestroyTriger>();

        if (Chain != null)
        {
            // A chained gate starts its altar's DoDo coroutine with its chain number.
            StartCoroutine(Chain.myAltar.DoDo(Chain.ChainNum, 0.2f));
        }

        // The gate is detached from its parent before being destroyed.
        closingSpawnGate.transform.parent = null;
        int remain = 0;

        if (MobSpawnGateManager.oneThis != null)
        {
            remain = MobSpawnGateManager.oneThis.ResetMyMobSpawnGates();
        }

        // Destroy is deferred to the end of the frame, so closingSpawnGate.itemCode can still be
        // read below.
        Destroy(closingSpawnGate.gameObject);

        myAudio_effect.PlayOneShot(audioClips[22]);

        // The HolyFireStrike child is detached so it survives when the parent effect is destroyed
        // later.
        GameObject effect_holyFire = effect_closingSpawnGate.transform.Find("HolyFireStrike").gameObject;
        effect_holyFire.transform.parent = null;
        effect_holyFire.SetActive(true);

        // The reward scales with stage: for example, NowStageLevel 3 gives 100+30=130 experience.
        GetExperiencePoint(100 + 10 * NowStageLevel);
        GetAbyssScore(5);

        // Only these three item codes drop an item; any other code drops nothing. The drop spawns
        // above the player, not the gate.
        switch (closingSpawnGate.itemCode)
        {
            case theOne.GOCode.itemCaseC:
                SpawnItemCase2(closingSpawnGate.itemCode, transform.position, transform.rotation);
                break;
            case theOne.GOCode.randomKeyA:
                // For a key drop, the player's key-sign effect child is also hidden.
                transform.FindChild("effect_keySign(Clone)").gameObject.SetActive(false);
                SpawnItemCase2(closingSpawnGate.itemCode, transform.position, transform.rotation);
                break;
            case theOne.GOCode.HealthKit:
                SpawnItemCase2(closingSpawnGate.itemCode, transform.position, transform.rotation);
                break;
        }

        // After a final 1 s pause the animator speed is restored, the effect is removed and the
        // action ends.
        yield return new WaitForSeconds(1f);

        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1f;
        }

        Destroy(effect_closingSpawnGate);
        closingSpawnGate = null;
        StopAction();
    }
}
