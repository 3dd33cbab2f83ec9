/*
 * Runs once per frame to turn keyboard, controller, touch and mouse input into this frame's
 * movement, facing, aiming, noise and animator state, then moves the character controller. The
 * stages run in a fixed order. Input is read first, then airborne and landing state, then move
 * direction and speed, aim padding and latching, shoot and sneak mode, hand swapping, noise, body
 * rotation and animator parameters, and last the actual Move and camera update. Many fields, such
 * as meleeMob, isWallMode, moveDirection_input, isFalling and isMoving, are rebuilt early in the
 * frame and read by later stages in the same frame, so moving a block can change what later blocks
 * see. IsTapForAutoPlay is a separate check that reports whether a confirm-style key, button or
 * tap arrived this frame.
 */
using UnityEngine;

using UnityBitmapFont;

public partial class shooterRoot : MonoBehaviour
{
    private void Update()
    {
        // Escape counts only while panel__Public.wigets[2] is inactive and frag mode is off, but
        // the controller's Command button is accepted in every state.
        if ((Input.GetKeyDown(KeyCode.Escape) && !panel__Public.wigets[2].activeSelf && !isFragMode) || InControl.InputManager.ActiveDevice.Command.WasPressed)
        {
            // The sound plays on every accepted press, before the code decides whether the press
            // closes the screenshot view or opens the menu.
            myAudio_effect.PlayOneShot(audioClips[16]);

            // A press while the screenshot object is shown only closes it and returns to whatever
            // was under it: the pause menu if pauseMenuState is above 0, otherwise the game-over
            // widget if gameOverMenuState is above 0, otherwise normal time at timeScale 1.
            if (ScreenShotObject.activeSelf)
            {
                ScreenShotObject.SetActive(false);
                MenuDepth = 0;

                if (pauseMenuState > 0)
                {
                    panel_PauseMenu.gameObject.SetActive(true);
                }
                else if (gameOverMenuState > 0)
                {
                    panel_GameOverMenu.wigets[3].gameObject.SetActive(true);
                }
                else
                {
                    Time.timeScale = 1f;
                }
            }
            else if (!IsPausedByTutorial() && isOnStage)
            {
                ButtonMOn();
            }
        }

        // Stick values are read first, so a finger held on the touch pad below overwrites
        // joyLposition for this frame.
        joyLposition = new Vector2(InControl.InputManager.ActiveDevice.LeftStickX, InControl.InputManager.ActiveDevice.LeftStickY);
        joyRposition = InControl.InputManager.ActiveDevice.RightStick;
        // A finger that lands in zone 1 is the analog pad while it is held: its offset from where
        // it landed, over joyLSize of the screen width, up to length 1.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            if (touch.phase == TouchPhase.Began && WhatZoneInTouchScreen(touch.position) == 1)
            {
                joyLFingerId = touch.fingerId;
                joyLTouchedPoint = touch.position;
            }

            if (touch.fingerId == joyLFingerId)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    // Lifting or cancelling the tracked finger frees the pad. The stick value read
                    // above then stands for this frame.
                    joyLFingerId = -1;
                }
                else
                {
                    // Example: with joyLSize 0.1 on a 1000-pixel-wide screen, a finger 50 pixels
                    // right of its landing point gives x 0.5, and one 150 pixels right gives 1.5,
                    // which is clamped to length 1.
                    joyLposition = Vector2.ClampMagnitude((touch.position - joyLTouchedPoint) / (Screen.width * joyLSize), 1f);
                }
            }
        }
        InputByKeyboard();

        // The shoot points are local and start at zero each frame, while the grenade point is a
        // field that is reset here so Frag below never sees a stale position.
        Vector2 cacheShootScreenPointL = Vector2.zero;
        Vector2 cacheShootScreenPointR = Vector2.zero;
        latchingScreenPointGrenade = Vector2.zero;

        if (isInputable)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {

                Touch touch = Input.GetTouch(i);


                // Began and ended touches are handled before the zone check, so finger ids that
                // NewTouch or EndTouch set or clear are already in effect for the matching below.
                if (touch.phase == TouchPhase.Began)
                {
                    NewTouch(touch);
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    EndTouch(touch);
                }


                // Only touches currently in zone 0 fill the points. A latched finger that has slid
                // into another zone leaves its point at zero this frame.
                if (WhatZoneInTouchScreen(touch.position) == 0)
                {
                    if (touch.fingerId == latchingFingerL)
                    {
                        cacheShootScreenPointL = touch.position;
                    }
                    if (touch.fingerId == latchingFingerR)
                    {
                        cacheShootScreenPointR = touch.position;
                    }
                    if (touch.fingerId == latchingFingerGrenade)
                    {
                        latchingScreenPointGrenade = touch.position;
                    }
                }
            }
        }

        // In the air, fallSpeed grows at 2 per second while negative and 1 per second once
        // positive, capped at 2. Example: starting at -1 it reaches 0 after 0.5 s, then 2 after
        // another 2 s.
        if (!charaCon.isGrounded)
        {
            if (fallSpeed < 0f)
            {
                fallSpeed += Time.deltaTime * 2;
            }
            else
            {
                fallSpeed += Time.deltaTime;
            }


            if (fallSpeed > 2)
            {
                fallSpeed = 2;
            }

            // The ground probe runs only while descending fast. The ray starts 0.1 above the body
            // and reaches 5 units. The landing threshold widens with speed: at velocity.y -5 it is
            // 0.2 + 1.0 = 1.2 units.
            if (fallSpeed > 0 && charaCon.velocity.y < -2)
            {
                Ray ray = new Ray(myTransform.position + Vector3.up * 0.1f, Vector3.down);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, 5, layerMasks[10].value))
                {
                    if (hit.distance > 0.2f - charaCon.velocity.y * 0.2f)
                    {
                        isFalling = true;
                    }
                    else
                    {
                        // Ground nearer than the threshold means touchdown is close. StartLanding
                        // fires only if the previous frame was falling, fallSpeed exceeds 0.5,
                        // animator code is not 113 and auto play is off. isFalling is then
                        // cleared, so it fires once.
                        if (isFalling && fallSpeed > 0.5f && codeNumberOfAnimator != 113 && !isAutoPlaying)
                        {
                            StartLanding();
                        }

                        isFalling = false;
                    }
                }
                else
                {
                    // No ground within 5 units counts as falling.
                    isFalling = true;
                }

                // CheckFallDie runs every frame of this fast-descent branch, whether or not the
                // ray hit.
                CheckFallDie();
            }
            else if (Time.time < timeTo_stopExceptionalFalling)
            {
                isFalling = true;
            }
            else
            {
                isFalling = false;
            }

        }
        else
        {
            // On touchdown a positive fallSpeed triggers a screen shake only above 0.7, lasting
            // 0.3 with animator code 116 and 0.2 otherwise. Resetting fallSpeed to 0 keeps the
            // shake to one per landing.
            if (fallSpeed > 0)
            {
                if (fallSpeed > 0.7f)
                {
                    if (codeNumberOfAnimator == 116)
                    {
                        StartCoroutine(ShakeScreen(1f, 0.3f));
                    }
                    else
                    {
                        StartCoroutine(ShakeScreen(1f, 0.2f));
                    }
                }

                fallSpeed = 0;
            }

            isFalling = false;
        }

        // Direction and speed from input are rebuilt every frame. Below a stick magnitude of 0.2
        // both stay zero. Above it the direction is normalized, so speed is either 0 or 1 and
        // never proportional to stick tilt.
        moveDirection_input = Vector3.zero;
        moveSpeed_input = 0;

        if (joyLposition.magnitude >= 0.2f)
        {
            float aspectRate = (float)Screen.width / (float)Screen.height;

            if (isMobilePlatform)
            {
                moveDirection_input = new Vector3(joyLposition.x, 0, joyLposition.y).normalized;
            }
            else
            {
                moveDirection_input = new Vector3(joyLposition.x, 0, joyLposition.y).normalized;
            }

            // In frag mode the stick still sets a direction, used for facing and wall checks
            // below, but the speed stays 0.
            if (isFragMode)
            {
                moveSpeed_input = 0;
            }
            else
            {
                moveSpeed_input = 1;
            }
        }

        // Paralysis reverses the input direction.
        if (isParalized)
        {
            moveDirection_input *= -1;
        }

        // During a pick-position move, speed is forced to 1 even with no stick input. The
        // direction then comes from pickMoveDirection further down.
        if (isUsePickPositionMove && Time.time < pickMoveTime)
        {
            moveSpeed_input = 1;
        }

        // meleeMob, wall mode and the wall normal are rebuilt from scratch each frame. wallNormal
        // stays zero unless the wall ray below hits.
        meleeMob = null;

        isWallMode = false;
        Vector3 wallNormal = Vector3.zero;
        if (moveDirection_input != Vector3.zero)
        {
            if (cameraPivot.gameObject.activeSelf)
            {
                theCameraTilt.StartResetASecond();
            }
            // Any movement input cancels a running CloseSpawnGate or PlaceClaymore action.
            if (playingActionName == "CloseSpawnGate")
            {
                StopCloseSpawnGate();
            }
            else if (playingActionName == "PlaceClaymore")
            {
                StopPlaceClaymore();
            }

            // A 0.8-unit probe along the input direction. Hits on ShootableObject colliders are
            // ignored. Other colliders whose name lacks "noWall" and that are nearer than 0.4
            // units enter wall mode.
            Ray ray = new Ray(transform_ShootPivot.position, moveDirection_input);
            RaycastHit hit;
            float castRange = 0.8f;

            if (Physics.Raycast(ray, out hit, castRange, layerMasks[2].value))
            {
                if (hit.collider.GetComponent<ShootableObject>() != null)
                {

                }
                else if (!hit.collider.name.Contains("noWall") && hit.distance < 0.4f)
                {
                    // If either hand's aim direction is within distance 1.5 of the direction into
                    // the wall, timeOf_startWallMode is stamped. The shoot-mode check below then
                    // keeps shooting off for 0.2 s.
                    if (Vector3.Distance(apL.aimDirection, -hit.normal) < 1.5f ||
                        Vector3.Distance(apR.aimDirection, -hit.normal) < 1.5f
                    )
                    {
                        timeOf_startWallMode = Time.time;
                    }

                    isWallMode = true;
                    wallNormal = SetDirection(hit.normal, true);
                }
            }
            else
            {
                // With no wall ahead, a 1-unit ray slants forward and down along last frame's
                // moveDirection. An upward-facing surface (normal.y above 0.9) tagged CanClimb
                // starts a short jump.
                bool hitAbleLadder = false;
                Vector3 heightOffsetR = new Vector3(0, -0.1f, 0);
                Vector3 heightOffsetL = new Vector3(0, -0.3f, 0);
                Ray climbRay = new Ray(transform_ShootPivot.position + heightOffsetR, moveDirection - Vector3.up);
                Ray forwardRay = new Ray(transform_ShootPivot.position + heightOffsetL, moveDirection);
                RaycastHit climbHit;

                if (Physics.Raycast(climbRay, out climbHit, 1, layerMasks[13].value))
                {
                    if (climbHit.normal.y > 0.9f &&
                        climbHit.collider.gameObject.tag == "CanClimb"
                    )
                    {
                        hitAbleLadder = true;
                    }
                }

                if (hitAbleLadder)
                {
                    StartShortJump();
                }

            }

            if (!isDistorted)
            {
                // Each collider first sets meleeMob and then clears it at the end of the loop
                // body, unless the break is taken. So meleeMob survives only for the first mob
                // whose flat direction is within distance 0.7 of the input, which is about 41
                // degrees, since both vectors are unit length.
                Collider[] colliders = Physics.OverlapSphere(transform_ShootPivot.position, 1.8f, layerMasks[9].value);

                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].attachedRigidbody != null)
                    {
                        ShootableObject shootable = colliders[i].attachedRigidbody.GetComponent<ShootableObject>();
                        if (shootable != null)
                        {
                            if (shootable.myShotMaster != null)
                            {
                                meleeMob = shootable.myShotMaster.GetComponent<Mob>();
                                if (meleeMob != null)
                                {
                                    Vector3 toMob = meleeMob.transform.position - myTransform.position;
                                    toMob.y = 0;
                                    toMob.Normalize();

                                    if (Vector3.Distance(toMob, moveDirection_input) < 0.7f)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    meleeMob = null;
                }
            }

            if (meleeMob != null)
            {
                if (isUnableMelee(meleeMob))
                {
                    meleeMob = null;
                }
                else
                {
                    // Melee reach is 1.6. After lastMeleeBState 3 it drops to 1.2, and to 0.8 for
                    // a humanoid whose rotation is within 120 degrees of this body's.
                    float MeleeRange = 1.6f;

                    if (lastMeleeBState == 3)
                    {
                        MeleeRange = 1.2f;

                        if (isHumanoid(meleeMob))
                        {
                            if (Quaternion.Angle(myTransform.rotation, meleeMob.transform.rotation) < 120f)
                            {
                                MeleeRange = 0.8f;
                            }
                        }
                    }

                    if (Vector3.Distance(myTransform.position, meleeMob.transform.position) < MeleeRange)
                    {
                        StartMeleeB(meleeMob.transform);
                    }
                }
            }

            // Both branches act the same. Once buttonACool equals 1, myAEPIsOn is set even if the
            // colour change was skipped, so the change is not retried while the flag stays on.
            if (!myAEPIsOn && buttonACool == 1)
            {
                if (!isShootDisabledC && myAEPSpotSprite.transform.parent.gameObject.activeSelf)
                {
                    myAEPSpotSprite.StartChangeFunction("ChangeColor", 1f, 1f, 1f, 1f, 0.4f);
                }
                myAEPIsOn = true;
            }
        }
        else
        {
            if (!myAEPIsOn && buttonACool == 1)
            {
                if (!isShootDisabledC && myAEPSpotSprite.transform.parent.gameObject.activeSelf)
                {
                    myAEPSpotSprite.StartChangeFunction("ChangeColor", 1f, 1f, 1f, 1f, 0.4f);
                }
                myAEPIsOn = true;
            }
        }

        // Direction is left unchanged when controlled elsewhere or while fallSpeed is positive, so
        // the body keeps its heading through a fall.
        if (moveDirectionIsOutControlled)
        {

        }
        else
        {
            if (fallSpeed > 0)
            {

            }
            else
            {
                // With no input, moveDirection keeps last frame's value. A pick move replaces it,
                // and being within 3 units of BossDynamo then overrides that by pointing away from
                // the boss.
                if (moveDirection_input == Vector3.zero)
                {
                    if (isUsePickPositionMove && Time.time < pickMoveTime)
                    {
                        moveDirection = pickMoveDirection;
                    }
                    if (BossDynamo.oneThis != null && DistanceToPlayer(BossDynamo.oneThis.transform.position) < 3f)
                    {
                        moveDirection = DirectionToPlayer(BossDynamo.oneThis.transform.position) * -1;
                    }
                }
                else
                {
                    moveDirection = moveDirection_input;
                }

                // A melee target overrides both the input and the boss push.
                if (meleeMob != null)
                {
                    moveDirection = SetDirection(meleeMob.transform.position - myTransform.position, true);
                }

                // Input more than 170 degrees from wallNormal moves along -wallNormal. Any other
                // input slides along the wall, toward whichever side direction is nearer the input.
                if (isWallMode)
                {
                    // Input aimed more than 170 degrees from wallNormal counts as pushing straight
                    // into the wall.
                    Quaternion inputRotation = Quaternion.LookRotation(moveDirection_input);
                    Quaternion wallRotation = Quaternion.LookRotation(wallNormal);

                    if (Quaternion.Angle(inputRotation, wallRotation) > 170f)
                    {
                        moveDirection = wallNormal * -1;
                    }
                    else
                    {
                        Vector3 sideDirection = Vector3.Cross(wallNormal, Vector3.up).normalized;

                        Quaternion sideRotation = Quaternion.LookRotation(sideDirection);
                        Quaternion otherSideRotation = Quaternion.LookRotation(-sideDirection);

                        float sideAngle = Quaternion.Angle(inputRotation, sideRotation);
                        float otherSideAngle = Quaternion.Angle(inputRotation, otherSideRotation);

                        if (sideAngle < otherSideAngle)
                        {
                            moveDirection = sideDirection;
                        }
                        else
                        {
                            moveDirection = -sideDirection;
                        }

                    }
                }
            }
        }

        // The ring eases toward the move heading. At 60 fps the Lerp factor is 10/60, about 0.17
        // per frame.
        Quaternion moveRotation = Quaternion.LookRotation(moveDirection);
        Quaternion moveRingRotation = Quaternion.identity;
        moveRingRotation.eulerAngles = new Vector3(270f, moveRotation.eulerAngles.y - 90f, 0f);
        ring_moveDirection.rotation = Quaternion.Lerp(ring_moveDirection.rotation, moveRingRotation, Time.deltaTime * 10f);
        // LastMoveDirection is the auto-latch heading when not in shoot mode.
        LastMoveDirection = moveDirection;




        if (moveSpeedIsOutControlled)
        {

        }
        else
        {
            float moveSpeedMultiply = 1f;
            // The multiplier applies only with mySBPC present. Otherwise moveSpeedMultiply stays 1
            // and RealSpeed is not used.
            if (mySBPC != null) moveSpeedMultiply = mySBPC.MoveSpeedMultiply() * RealSpeed;

            float wannaSpeed = moveSpeed_input * moveSpeedMultiply;
            // With no input near BossDynamo, the target is a fixed 0.1 before debuffs, not scaled
            // by the multiplier.
            if (moveSpeed_input == 0)
            {
                if (BossDynamo.oneThis != null && DistanceToPlayer(BossDynamo.oneThis.transform.position) < 3f)
                {
                    wannaSpeed = 0.1f;
                }
            }

            // The three debuffs stack: all three give 0.6 × 0.6 × 0.6 = 0.216 of the speed.
            if (isDebuffed)
            {
                wannaSpeed *= 0.6f;
            }
            if (debuffFlameDamage > 0)
            {
                wannaSpeed *= 0.6f;
            }
            if (debuffFlameDestinyDamage > 0)
            {
                wannaSpeed *= 0.6f;
            }

            // Speed changes at 8 per second when speeding up and 6 when slowing down. Gaps above 4
            // use 30 per second when speeding up and 100 when slowing down. Example: from 0 toward
            // 1 at rate 8 takes 0.125 s.
            float dashRate = 8f;
            if (Mathf.Abs(moveSpeed - wannaSpeed) > 4f)
            {
                dashRate = 30f;

                if (wannaSpeed < moveSpeed)
                {
                    dashRate = 100f;
                }
            }
            else if (moveSpeed > wannaSpeed)
            {
                dashRate = 6f;
            }

            dashRate *= Time.deltaTime;

            moveSpeed = Mathf.MoveTowards(moveSpeed, wannaSpeed, dashRate);
        }

        // isMoving reflects the controller's actual velocity, not the input, so sliding or being
        // pushed also counts.
        if (charaCon.velocity.magnitude > 0.1f)
        {
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }

        // The right stick aims only above magnitude 0.3 and while not hidden. Aiming starts after
        // 0.3 s of holding, or at once when isJoyStickPadding is set.
        if (0.3f < joyRposition.magnitude && theHidable == null)
        {
            joyRPushedTime += Time.deltaTime;

            if (joyRPushedTime > 0.3f || isJoyStickPadding)
            {
                // The stick maps to a point around screen centre, scaled by half the screen height
                // on both axes, then raised by hei × 0.06. Example: on 1920×1080, stick (1,0)
                // gives x = 540 + 960 = 1500.
                padingScreenPoint = new Vector2(
                    joyRposition.x * Screen.height * 0.5f + Screen.width * 0.5f,
                    joyRposition.y * Screen.height * 0.5f + Screen.height * 0.5f + hei * 0.06f
                );

                apL.isPading = true;
                apR.isPading = true;
                if (apL.lockedTarget != null)
                {
                    apL.lockedTarget.LockOffMe();
                }
                if (apR.lockedTarget != null)
                {
                    apR.lockedTarget.LockOffMe();
                }

                // Holding the right trigger while aiming keeps pushing the blind-shooting deadline
                // 0.05 s ahead, so firing ends within 0.05 s of release.
                if (InControl.InputManager.ActiveDevice.RightTrigger.IsPressed && !isShootDisabledC)
                {
                    if (mySBPC.myGun_L != null)
                    {
                        mySBPC.myGun_L.timeTo_stopBlindShooting = Time.time + 0.05f;
                    }
                    if (mySBPC.myGun_R != null)
                    {
                        mySBPC.myGun_R.timeTo_stopBlindShooting = Time.time + 0.05f;
                    }
                }
            }
        }
        else
        {
            joyRPushedTime = 0;

            apL.isPading = false;
            apR.isPading = false;

            // TriggeredR turns the held trigger into a press edge, so ButtonAutoTarget runs once
            // per press and only when not in frag mode and input is allowed.
            if (InControl.InputManager.ActiveDevice.RightTrigger.IsPressed)
            {
                if (!TriggeredR && !isFragMode && isInputable)
                {
                    ButtonAutoTarget();
                }

                TriggeredR = true;
            }
            else
            {
                TriggeredR = false;
            }
        }

        if (isInputable)
        {
            // Both hands share the left hand's picked point while the stick aims.
            if (apL.isPading && apR.isPading)
            {
                apL.padingPosition = LinearPicking(padingScreenPoint);
                apR.padingPosition = apL.padingPosition;
            }


            // Touch latch targets update only while DoLatching is 0. A cached point of zero is
            // picked when the finger was not found in zone 0.
            if (isMobilePlatform && DoLatching == 0)
            {
                if (apL.isLatching)
                {
                    apL.latchingPosition = LinearPicking(cacheShootScreenPointL);
                }
                if (apR.isLatching)
                {
                    apR.latchingPosition = LinearPicking(cacheShootScreenPointR);
                }
            }
        }

        // fragPoint updates from the grenade finger's point, which is zero if that finger is
        // outside zone 0 this frame.
        if (latchingFingerGrenade != -1)
        {
            fragPoint = Frag(false, latchingScreenPointGrenade);
        }

        InputByMouse();

        // A pick-position move clears both latches every frame it is active.
        if (isUsePickPositionMove)
        {
            apL.isLatching = false;
            apR.isLatching = false;
        }

        // DoLatching works as a two-frame pulse. State 1 sets a synthetic latch and moves to 2,
        // and state 2 clears it on the next Update and returns to 0. State 2 is checked first, so
        // the latch set in state 1 survives this frame's shoot-mode check.
        if (DoLatching == 2)
        {
            apL.isLatching = false;
            apR.isLatching = false;
            latchingFingerL = -1;
            latchingFingerR = -1;
            DoLatching = 0;
        }
        if (DoLatching == 1)
        {
            // The latch heading is the sum of the vectors to both current latch points.
            Vector3 toLatchL = apL.latchingPosition - myTransform.position;
            Vector3 toLatchR = apR.latchingPosition - myTransform.position;
            Vector3 latchDirection = toLatchR + toLatchL;
            latchDirection = latchDirection.normalized;

            Vector3 move = Vector3.zero;

            if (isShootMode)
            {
                // In shoot mode the move direction is weighted by 3 minus angle/60. Example: at 0
                // degrees the weight is 3, at 90 it is 1.5, and at 180 it is 0, leaving only the
                // latch heading.
                float angleFactor = Vector3.Angle(moveDirection, latchDirection) / 60f;

                move = latchDirection + moveDirection * (3f - angleFactor);
            }
            else
            {
                move = LastMoveDirection;
            }

            // The point sits 10 units out at shoot-pivot height, and each hand gets its own random
            // offset of up to 1 unit in x and z.
            move = move.normalized * 10f;
            Vector3 latchPoint = myTransform.position + move;
            latchPoint.y = transform_ShootPivot.position.y;

            apL.isLatching = true;
            apL.latchingPosition = latchPoint + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            apR.isLatching = true;
            apR.latchingPosition = latchPoint + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));

            DoLatching = 2;
        }



        if (mySBPC != null)
        {
            // This is a priority chain. Any disable flag, death, falling, or the 0.2 s after a
            // wall-mode stamp switches all three slots off first. A locked, padding or latching
            // hand turns them on only if nothing earlier matched.
            if (isShootDisabled || isShootDisabledB || isShootDisabledC || isDead || isFalling || Time.time < timeOf_startWallMode + 0.2f)
            {
                SetShootMode(0, false);
                SetShootMode(1, false);
                SetShootMode(2, false);
            }
            else if (isShootMode && isSneakMode && sneakCool == 0)
            {
                SetShootMode(0, false);
                SetShootMode(1, false);
                SetShootMode(2, false);
            }
            else if (apL.lockedTarget != null || apR.lockedTarget != null || apL.isPading || apR.isPading || apL.isLatching || apR.isLatching)
            {
                SetShootMode(0, true, 0, 0f);
                SetShootMode(1, true, 0, 0f);
                SetShootMode(2, true, 0, 0f);
            }
            else if (isMoving)
            {
                SetShootMode(0, false, 1f, 0.3f);
                SetShootMode(1, false, 1f, 0.3f);
                SetShootMode(2, false, 1f, 0.3f);
            }
            else
            {
                SetShootMode(0, false, 2f, 0.3f);
                SetShootMode(1, false, 2f, 0.3f);
                SetShootMode(2, false, 2f, 0.3f);
            }

            // isShootMode is rebuilt from the three slot flags after the calls above, so it lags
            // the sneak check in this frame by one step.
            if (isShootModeHead || isShootModeLeft || isShootModeRight)
            {
                isShootMode = true;
            }
            else
            {
                isShootMode = false;
            }
        }


        // Sneak ends when disabled, when a melee target exists, or when shooting with a mySBPC
        // whose type string is "SBPC_Kali".
        if (isSneakMode)
        {
            if (isSneakDisabled)
            {
                SetSneakMode(-1);
            }

            else if (isShootMode)
            {
                if (mySBPC != null && mySBPC.GetType().ToString() == "SBPC_Kali")
                {
                    SetSneakMode(-1);
                }
            }

            else if (meleeMob != null)
            {
                SetSneakMode(-1);
            }
        }


        if (!isDistortedPerfectly)
        {
            if (isDistorted)
            {
                // Random.Range(0, 2) on ints yields only 0 or 1. A 0 freezes the colour until the
                // next roll 1.1 to 2.1 s later.
                if (Time.time > timeTo_resetModifyBumpAmt)
                {
                    modifyBumpAmt = Random.Range(0, 2);
                    timeTo_resetModifyBumpAmt = Time.time + Random.Range(1.1f, 2.1f);
                }
                Color col = material_distortion.GetColor("_Color");

                // The red bounds reverse the drift, so the colour swings at 1 per second between
                // about 0.1 and 0.5 red.
                if (col.r > 0.5f)
                {
                    modifyBumpAmt = -1;
                }
                if (col.r < 0.1f)
                {
                    modifyBumpAmt = 1;
                }

                col.r += modifyBumpAmt * Time.deltaTime;
                col.g += modifyBumpAmt * Time.deltaTime;
                col.b += modifyBumpAmt * Time.deltaTime;

                material_distortion.SetColor("_Color", col);
            }
        }




        Quaternion shootRingRotation = Quaternion.identity;
        // The shoot ring follows the head pivot's yaw with the same 10-per-second easing as the
        // move ring.
        shootRingRotation.eulerAngles = new Vector3(90f, rapvH.transform.rotation.eulerAngles.y - 90f, 0f);
        ring_shootDirection.rotation = Quaternion.Lerp(ring_shootDirection.rotation, shootRingRotation, Time.deltaTime * 10f);

        // Each difference is head yaw minus a hand yaw. headInsideLeft is true when the head is on
        // the positive side of the left hand, and headInsideRight when it is on the negative side
        // of the right hand. The ±180 checks undo the 0/360 wrap. Example: head 10 and left hand
        // 350 give -340, which counts as positive.
        float leftYawGap = rapvH.transform.rotation.eulerAngles.y - rapvL.transform.rotation.eulerAngles.y;
        float rightYawGap = rapvH.transform.rotation.eulerAngles.y - rapvR.transform.rotation.eulerAngles.y;

        bool headInsideLeft = leftYawGap < 0 ? false : true;
        bool headInsideRight = rightYawGap < 0 ? true : false;

        if (leftYawGap < -180)
        {
            headInsideLeft = true;
        }
        if (rightYawGap < -180)
        {
            headInsideRight = false;
        }
        if (leftYawGap >= 180)
        {
            headInsideLeft = false;
        }
        if (rightYawGap >= 180)
        {
            headInsideRight = true;
        }

        leftYawGap = Mathf.Abs(leftYawGap);
        rightYawGap = Mathf.Abs(rightYawGap);

        // The loops subtract 180 until the gap is at most 180, at most 10 times. Example: 340
        // becomes 160.
        for (int i = 0; i < 10; i++)
        {
            if (leftYawGap > 180)
            {
                leftYawGap -= 180;
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i < 10; i++)
        {
            if (rightYawGap > 180)
            {
                rightYawGap -= 180;
            }
            else
            {
                break;
            }
        }

        // Hands swap when the head is outside both. This happens at once if both gaps exceed 70,
        // otherwise after more than 1 s outside. Any frame inside resets the timer.
        if (!headInsideLeft && !headInsideRight)
        {
            if (leftYawGap > 70f && rightYawGap > 70f)
            {
                SwapHand();
            }
            else
            {
                if (reverseHandTimer > 1f)
                {
                    SwapHand();
                }
                else
                {
                    reverseHandTimer += Time.deltaTime;
                }
            }
        }
        else
        {
            reverseHandTimer = 0f;
        }

        // Falling raises no noise. Moving while hidden raises the target to at least 2 and shakes
        // the hiding object. Otherwise the floor comes from mySBPC based on moveSpeed.
        if (isFalling)
        {

        }
        else if (theHidable != null && isMoving)
        {
            if (wannaNoiseRange < 2f)
            {
                wannaNoiseRange = 2f;
            }

            theHidable.StartShakeMe();
        }
        else if (mySBPC != null)
        {
            float moveNoiseRange = mySBPC.NoiseRangeByMoveSpeed(moveSpeed);
            if (wannaNoiseRange < moveNoiseRange)
            {
                wannaNoiseRange = moveNoiseRange;
            }
        }

        float nextNoiseRange = 0;

        if (!isDistortedPerfectly)
        {
            // noiseRange eases toward the target. Example: from 0 toward 2 at 60 fps gives 2 ×
            // 10/60 ≈ 0.33 in one frame. When fully distorted it snaps to 0.
            nextNoiseRange = noiseRange + (wannaNoiseRange - noiseRange) * 10f * Time.deltaTime;
        }

        noiseRange = nextNoiseRange;

        Color ringColor = ring_noiseRange.renderer.material.GetColor("_TintColor");
        // The ring fades as noise grows: range 5 gives alpha 0.1 - 0.03 = 0.07. Its scale is 2.1 ×
        // range.
        ringColor.a = 0.1f - noiseRange * 0.006f;
        ring_noiseRange.renderer.material.SetColor("_TintColor", ringColor);
        ring_noiseRange.localScale = Vector3.one * noiseRange * 2.1f;

        if (wannaNoiseRange > 0)
        {
            // The target decays by a deltaTime fraction of itself each frame. Values at or below 0
            // are clamped to 0.
            wannaNoiseRange = wannaNoiseRange - wannaNoiseRange * Time.deltaTime;
        }
        else
        {
            wannaNoiseRange = 0f;
        }


        float wannaRotateSpeed = 0f;

        if (isShootMode && !isWallMode)
        {

            // The dead zone is 70 minus the angle between the hand pivots, but drops to 5 once
            // that angle exceeds 65, so it lies between 5 and 70. Example: hands 20 degrees apart
            // give a dead zone of 50.
            float deadZone = 70f;
            float backAngle = Quaternion.Angle(rapvL.transform.rotation, rapvR.transform.rotation);
            if (backAngle > 65f)
            {
                deadZone = 5f;
            }
            else
            {
                deadZone = 70f - backAngle;
            }

            float speedRate = 1000f;

            // Moving caps the dead zone at 25 and the rate at 300 per second. An aim within 35
            // degrees then overrides the rate to 100.
            if (isMoving)
            {
                if (deadZone > 25f)
                {
                    deadZone = 25f;
                }

                speedRate = 300f;
            }

            float aimAngle = Mathf.Abs(rapvH.angle_relativeRoot);

            if (aimAngle < 35f)
            {
                speedRate = 100f;
            }

            if (mySBPC != null)
            {
                speedRate *= mySBPC.RotateSpeedMultiply();
            }

            // The step is capped at aimAngle so the body never overshoots. Example: at rate 1000
            // and 60 fps a step is about 16.7 degrees. wannaRotateSpeed keeps the per-second value
            // for the animator.
            if (aimAngle > deadZone)
            {
                wannaRotateSpeed = speedRate;
                speedRate *= Time.deltaTime;
                if (speedRate > aimAngle)
                {
                    speedRate = aimAngle;
                }

                if (rapvH.angle_relativeRoot < 0)
                {
                    speedRate *= -1f;
                    wannaRotateSpeed *= -1f;
                }

                myTransform.Rotate(Vector3.up, speedRate);
            }
        }
        else
        {
            // Outside shoot mode the body eases toward the wall normal at rate 10 or the move
            // heading at rate 3. It holds its rotation while falling or when controlled elsewhere.
            Quaternion wantedRotation = myTransform.rotation;

            float amt = 1f;

            if (lookingRotationIsOutControlled)
            {

            }
            else
            {
                if (isFalling)
                {

                }
                else if (isWallMode)
                {
                    wantedRotation = Quaternion.LookRotation(wallNormal);
                    amt = 10f;
                }
                else if (isMoving)
                {
                    wantedRotation = moveRotation;
                    amt = 3f;
                }
            }

            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, wantedRotation, amt * Time.deltaTime);
        }

        // A non-zero codeNumberOfAnimator passes through unchanged. Otherwise the first match
        // wins: melee states 1 to 3 give 141 to 143, then falling 111, wall 202, sneak 203, shoot
        // 201, idle 200. Any other non-zero meleeBState leaves 0.
        int animatorCode = codeNumberOfAnimator;


        if (animatorCode == 0)
        {

            if (meleeBState != 0)
            {
                if (meleeBState == 1)
                {
                    animatorCode = 141;
                }
                else if (meleeBState == 2)
                {
                    animatorCode = 142;
                }
                else if (meleeBState == 3)
                {
                    animatorCode = 143;
                }
            }
            else if (isFalling)
            {
                animatorCode = 111;
            }
            else if (isWallMode)
            {
                animatorCode = 202;
            }
            else if (isSneakMode)
            {
                animatorCode = 203;
            }
            else if (isShootMode)
            {
                animatorCode = 201;
            }
            else
            {
                animatorCode = 200;
            }
        }

        if (mySBPC != null)
        {
            mySBPC.myAnimator.SetInteger("codeNumber", animatorCode);
        }

        // With zero velocity the heading is taken from behind the body, and the default angle is
        // 180.
        float movingAngle = 180f;
        Vector3 cDir = charaCon.velocity;
        Quaternion goingRotation = Quaternion.LookRotation(-transform.forward);

        if (cDir != Vector3.zero)
        {
            goingRotation = Quaternion.LookRotation(cDir);
        }

        goingRotationOfCharaCon = goingRotation;

        if (isMoving || isWallMode)
        {
            // movingAngle is body yaw relative to travel heading, mapped into 0..360. Facing 90 while
            // moving toward 0 gives 270; facing 0 while moving toward 90 gives 90. With zero
            // velocity the heading points behind the body, giving 180.
            movingAngle = myTransform.rotation.eulerAngles.y - goingRotationOfCharaCon.eulerAngles.y;
            if (movingAngle < 0)
            {
                movingAngle *= -1f;
            }
            else
            {
                movingAngle = 360f - movingAngle;
            }
        }
        else
        {
            // When standing still the angle keeps its last value.
            movingAngle = movingAngleToAnimator;
        }

        // The stored angle is wrapped into 0..360. Wall and sneak modes turn it toward the target
        // at up to 400 degrees per second by the shortest way, and other modes snap it.
        if (movingAngleToAnimator > 360)
        {
            movingAngleToAnimator -= 360;
        }

        if (movingAngleToAnimator < 0)
        {
            movingAngleToAnimator += 360;
        }

        if (isWallMode || isSneakMode)
        {
            movingAngleToAnimator = Mathf.MoveTowardsAngle(movingAngleToAnimator, movingAngle, 400f * Time.deltaTime);
        }
        else
        {
            movingAngleToAnimator = movingAngle;
        }

        if (mySBPC != null)
        {
            mySBPC.myAnimator.SetFloat("movingAngle", movingAngleToAnimator);
        }


        Vector3 vel = charaCon.velocity;
        vel.y = 0;
        // The horizontal speed is scaled by 100. Each debuff multiplies by 1.7, and with its 0.6
        // speed factor above gives 1.02.
        float velToMecanim = vel.magnitude * 100;
        
        if (isDebuffed)
        {
            velToMecanim *= 1.7f;
        }
        if (debuffFlameDamage > 0)
        {
            velToMecanim *= 1.7f;
        }
        if (debuffFlameDestinyDamage > 0)
        {
            velToMecanim *= 1.7f;
        }
        // With no motion, turning speed drives the animator value, so turning on the spot still
        // animates.
        if (velToMecanim == 0)
        {
            velToMecanim = Mathf.Abs(wannaRotateSpeed);
        }
        // The value is smoothed over 0.05 s and changes by at most 1000 per second.
        velocityToMecanim = Mathf.SmoothDamp(
            velocityToMecanim,
            velToMecanim,
            ref velocityToMecanim_ing, 0.05f,
            1000f, Time.deltaTime
        );

        if (mySBPC != null)
        {
            mySBPC.myAnimator.SetFloat("charaConVelocity", velocityToMecanim);
        }

        // The title scene never moves the body, and a dead body is not moved either.
        if (Application.loadedLevelName == titleSceneName)
        {

        }
        else if (!isDead)
        {
            Vector3 motion = moveDirection * moveSpeed;
            motion += moveOtherForce;
            // fallSpeed 2 adds 20 units per second downward, while a negative fallSpeed lifts the
            // body.
            motion -= Vector3.up * 10 * fallSpeed;
            motion *= Time.deltaTime;
            charaCon.Move(motion);
        }

        if (!followingCameraRootIsOutControlled)
        {
            // Camera follow speed tracks moveSpeed, clamped to 3..7.
            followingCameraRoot.smoothFollow = Mathf.Clamp(moveSpeed, 3, 7);
        }

        CameraControl();

        if (isDead && !isDrown)
        {
            // While dead and not yet drowned, the camera target sinking below y -8 starts
            // drowning.
            if (followingCameraRoot.theTarget.position.y < -8)
            {
                Drow();
            }
        }

        // isVibrate is cleared at the end of each Update, so a value set earlier in the frame
        // lasts only until here.
        if (isVibrate)
        {
            isVibrate = false;
        }
    }




    /// <summary>
    /// Returns true when a confirm-style input happened this frame. Keyboard and mouse checks use
    /// the down-this-frame calls, while the controller controls are converted to bool directly. On
    /// mobile, any key press counts, or a touch that began this frame.
    /// </summary>
    bool IsTapForAutoPlay()
    {
        if (!isMobilePlatform)
        {
            if (Input.GetKeyDown(KeyCode.Space) ||
                Input.GetKeyDown(KeyCode.Return) ||
                Input.GetMouseButtonDown(0) ||
                Input.GetMouseButtonDown(1) ||
                InControl.InputManager.ActiveDevice.Action1 ||
                InControl.InputManager.ActiveDevice.Action2 || InControl.InputManager.ActiveDevice.RightTrigger)
                return true;

            return false;
        }

        if (Input.anyKeyDown) return true;

        // Touches are checked in order. A touch in zone 1 returns false at once, even if a later
        // touch began this frame, while a began touch earlier in the list returns true first.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (WhatZoneInTouchScreen(touch.position) == 1)
            {
                return false;
            }

            if (touch.phase == TouchPhase.Began)
            {
                return true;
            }
        }

        return false;
    }
}
