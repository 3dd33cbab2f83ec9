/*
 * Handles the player's targeting and combat actions: screen-point raycasts pick targets,
 * line-of-fire checks, head/left/right shoot modes switched by named coroutines, control-taking
 * actions, timed external forces, grenade throws with an arc preview, cooldown timers that drive
 * UI fill sprites, material swapping for distortion, and damage-over-time debuffs. Several
 * coroutines are started and stopped by string name, so a coroutine's method name must match the
 * string used for it. The looping coroutines poll the shared mustCloseCoroutine flag each pass and
 * exit when StopAllDebuff sets it. Distortion(false) restores materials recorded earlier by
 * SaveDefaultMaterials, so that method has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class shooterRoot : MonoBehaviour
{

    /// <summary>
    /// Casts from the screen point up to 50 units on layerMasks[0] and returns the ShootableObject
    /// on the struck collider's attached rigidbody, or null. When isPick is true, a Pickable on the
    /// first hit that accepts SendPick ends the search with null. If the found object is not
    /// lockable, a second ray looks for one directly behind it. A separate ray on layerMasks[1]
    /// then delivers a pick.
    /// </summary>
    private ShootableObject CheckShootableObject(Vector3 screenPoint, bool isPick)
    {
        ShootableObject var_shootableObject = null;

        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 50, layerMasks[0].value))
        {
            if (isPick)
            {
                Pickable var_pickable = hit.collider.GetComponent<Pickable>();
                if(var_pickable != null)
                {
                    if(var_pickable.SendPick())
                    {
                        return null;
                    }
                }
            }

            // The component is looked up on the rigidbody's object, not the collider's, so
            // compound colliders resolve to their root body; colliders without a rigidbody yield
            // nothing.
            if (hit.collider.attachedRigidbody != null)
            {
                var_shootableObject = hit.collider.attachedRigidbody.GetComponent<ShootableObject>();
            }
   
        }

        if (isPick)
        {
            // var_shootableObject is non-null only when the first ray hit, so hit here still holds
            // that hit's point and distance.
            if (var_shootableObject != null && !var_shootableObject.IsLockable())
            {
                ShootableObject var_lockableShootableObject = null;

                // Starting 0.1 past the struck point puts the second ray beyond that surface. Its
                // range of 50 minus the first distance keeps the total reach at 50; a hit at 12
                // leaves 38.
                Ray rayBehind = new Ray(hit.point + ray.direction * 0.1f, ray.direction);
                RaycastHit hitBehind;
                if (Physics.Raycast(rayBehind, out hitBehind, 50 - hit.distance, layerMasks[0].value))
                {
                    if (hitBehind.collider.attachedRigidbody != null)
                    {
                        var_lockableShootableObject = hitBehind.collider.attachedRigidbody.GetComponent<ShootableObject>();

                        if (var_lockableShootableObject != null)
                        {
                            // The object behind replaces the first one whenever it has a
                            // ShootableObject, whether or not it is lockable itself.
                            var_shootableObject = var_lockableShootableObject;
                        }
                    }
                }
            }


            // This reuses hit and runs whether or not a shootable was found; the result of
            // SendPick is ignored here.
            if (Physics.Raycast(ray, out hit, 50, layerMasks[1].value))
            {
                Pickable var_pickable = hit.collider.GetComponent<Pickable>();
                if (var_pickable != null)
                {
                    var_pickable.SendPick();
                }
            }
        }

        return var_shootableObject;
    }

    /// <summary>
    /// Returns false only when the first thing hit within 20 units on layerMasks[4], along the line
    /// from the shoot pivot to the target's shot point, belongs to the target's own rigidbody. A
    /// miss, a collider without a rigidbody, or another body all count as blocked, so a target
    /// farther than 20 units always reports blocked.
    /// </summary>
    public bool IsBlocked(ShootableObject target)
    {
        Vector3 fireStartPoint = transform_ShootPivot.position;

        Ray ray = new Ray(fireStartPoint, target.MyShotPoint() - fireStartPoint);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 20, layerMasks[4].value))
        {
            // Editor-only visual: a white line to the hit point that lasts one second.
            Debug.DrawLine(fireStartPoint, hit.point, Color.white, 1);
            if (hit.collider.attachedRigidbody == null) return true;
            if (hit.collider.attachedRigidbody == target.rigidbody) return false;
            return true;
        }
        return true; 
    }

    /// <summary>
    /// Within 0.4 s of the given time it alternates: it returns the current nextLatchIsLeft and
    /// flips it, so true, false, true on quick repeats. Outside that window it returns the opposite
    /// of nextLatchIsLeft without changing it. Example: flag true, called late, returns false and
    /// the flag stays true.
    /// </summary>
    private bool LatchIsLeftOrRight(float time)
    {
        if (Time.time < time + 0.4f)
        {
            if (nextLatchIsLeft)
            {
                nextLatchIsLeft = false;
                return true;
            }
            else
            {
                nextLatchIsLeft = true;
                return false;
            }
        }
        if (nextLatchIsLeft)
        {
            return false;
        }
        return true;
    }

    private void SwapHand()
    {
        // Swapping only applies while both the left and right shoot modes are on.
        if (!isShootModeLeft || !isShootModeRight) return;
        // The achievement is incremented on every qualifying call, even when the 0.5 s throttle
        // below blocks the swap.
        IncrementAchievementById(Achievement.ChangeGripCode[0], 2f);
        if (Time.time > timeDelayToSwapHand)
        {
            timeDelayToSwapHand = Time.time + 0.5f;

            // Exchanging the aim points means apL may afterwards drive the right-side look; the
            // shoot-mode coroutines check this through rapvL.myAP.
            AimPoint ap_temp = rapvL.myAP;
            rapvL.myAP = rapvR.myAP;
            rapvR.myAP = ap_temp;
        }
    }

    /// <summary>
    /// _h0l1r2 selects 0 head, 1 left, 2 right; any other value does nothing. Turning on stops any
    /// pending switch-off and clears the mode flag, so the coroutine's on branch always runs.
    /// Turning off with no delayA forces the flag true so the off branch runs at once. With a
    /// delay, a switch already in progress is left to finish.
    /// </summary>
    internal void SetShootMode(byte _h0l1r2, bool _onOff, float _delayA = 0, float _delayB = 0)
    {
        switch (_h0l1r2)
        {
            case 0:
                if (_onOff)
                {
                    StopCoroutine("SetShootModeHead");
                    isSetShootModeHeading = false;
                    isShootModeHead = false;
                }
                else if (_delayA == 0)
                {
                    StopCoroutine("SetShootModeHead");
                    isSetShootModeHeading = false;
                    isShootModeHead = true;
                }

                if (!isSetShootModeHeading)
                {
                    StructForSetShootMode _theSetting = new StructForSetShootMode(_onOff, _delayA, _delayB);
                    // The string form of StartCoroutine is used so the matching StopCoroutine by
                    // name above can cancel it.
                    StartCoroutine("SetShootModeHead", _theSetting);
                }
                break;
            case 1:
                if (_onOff)
                {
                    StopCoroutine("SetShootModeLeft");
                    isSetShootModeLefting = false;
                    isShootModeLeft = false;
                }
                else if (_delayA == 0)
                {
                    StopCoroutine("SetShootModeLeft");
                    isSetShootModeLefting = false;
                    isShootModeLeft = true;
                }

                if (!isSetShootModeLefting)
                {
                    StructForSetShootMode _theSetting = new StructForSetShootMode(_onOff, _delayA, _delayB);
                    StartCoroutine("SetShootModeLeft", _theSetting);
                }
                break;
            case 2:
                if (_onOff)
                {
                    StopCoroutine("SetShootModeRight");
                    isSetShootModeRighting = false;
                    isShootModeRight = false;
                }
                else if (_delayA == 0)
                {
                    StopCoroutine("SetShootModeRight");
                    isSetShootModeRighting = false;
                    isShootModeRight = true;
                }

                if (!isSetShootModeRighting)
                {
                    StructForSetShootMode _theSetting = new StructForSetShootMode(_onOff, _delayA, _delayB);
                    StartCoroutine("SetShootModeRight", _theSetting);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs for the whole switch with isSetShootModeHeading set, which keeps SetShootMode from
    /// starting a second head switch. On: aim point apH stops acting, look and aim offsets are
    /// chosen by character type and sneak state, and head look is enabled. Off: waits delayA, lets
    /// apH act again, waits delayB, then disables head look and clears the mode.
    /// </summary>
    private IEnumerator SetShootModeHead(StructForSetShootMode _theSetting)
    {
        isSetShootModeHeading = true;
        if (_theSetting.onOff && !isShootModeHead)
        {
            apH.isActing = false;
            // The SBPC_test character uses separate offsets for sneaking and standing; any other
            // character gets one fixed aim offset.
            if (mySBPC.GetComponent<SBPC_test>() != null)
            {
                if (isSneakMode)
                {
                    mySBPC.myLookHead.lastTransformOffset = new Vector3(26, 13, 0);
                    apH.actingPositionOffset = new Vector3(0.2f, 0.6f, 1);
                }
                else
                {
                    mySBPC.myLookHead.lastTransformOffset = new Vector3(13, 8, 0);
                    apH.actingPositionOffset = new Vector3(0.25f, 1.1f, 1);
                }
            }
            else
            {
                apH.actingPositionOffset = new Vector3(0f, 1.5f, 1);
            }
            mySBPC.myLookHead.enabled = true;
            isShootModeHead = true;
        }
        else if (!_theSetting.onOff && isShootModeHead)
        {
            if (_theSetting.delayA > 0)
            {
                yield return new WaitForSeconds(_theSetting.delayA);
            }
            apH.isActing = true;

            if (_theSetting.delayB > 0)
            {
                yield return new WaitForSeconds(_theSetting.delayB);
            }
            if (mySBPC != null)
            {
                mySBPC.myLookHead.enabled = false;
            }
            // The head mode stays reported as on through both delays, while the left and right
            // versions clear their flag before delayB.
            isShootModeHead = false;

        }
        isSetShootModeHeading = false;
    }

    private IEnumerator SetShootModeLeft(StructForSetShootMode _theSetting)
    {
        isSetShootModeLefting = true;
        if (_theSetting.onOff && !isShootModeLeft)
        {
            apL.isActing = false;
            // Which look component to drive depends on whether apL is currently rapvL's aim point,
            // since SwapHand may have exchanged them.
            if (apL == rapvL.myAP)
            {
                if (mySBPC.myLookLeft != null)
                {
                    mySBPC.myLookLeft.enabled = true;
                }
            }
            else
            {
                if (mySBPC.myLookRight != null)
                {
                    mySBPC.myLookRight.enabled = true;
                }
            }
            isShootModeLeft = true;
        }
        else if (!_theSetting.onOff && isShootModeLeft)
        {
            if (_theSetting.delayA > 0)
            {
                yield return new WaitForSeconds(_theSetting.delayA);
            }
            apL.isActing = true;
            // Clearing the flag before delayB means the mode already reads as off while the look
            // component is still enabled.
            isShootModeLeft = false;

            if (_theSetting.delayB > 0)
            {
                yield return new WaitForSeconds(_theSetting.delayB);
            }
            if (mySBPC != null)
            {
                if (apL == rapvL.myAP)
                {
                    if (mySBPC.myLookLeft != null)
                    {
                        mySBPC.myLookLeft.enabled = false;
                    }
                }
                else
                {
                    if (mySBPC.myLookRight != null)
                    {
                        mySBPC.myLookRight.enabled = false;
                    }
                }
            }
        }
        isSetShootModeLefting = false;
    }

    private IEnumerator SetShootModeRight(StructForSetShootMode _theSetting)
    {
        isSetShootModeRighting = true;
        if (_theSetting.onOff && !isShootModeRight)
        {
            apR.isActing = false;
            // Mirrors the left-hand coroutine: apR counts as the left side if SwapHand has made it
            // rapvL's aim point.
            if (apR == rapvL.myAP)
            {
                if (mySBPC.myLookLeft != null)
                {
                    mySBPC.myLookLeft.enabled = true;
                }
            }
            else
            {
                if (mySBPC.myLookRight != null)
                {
                    mySBPC.myLookRight.enabled = true;
                }
            }
            isShootModeRight = true;
        }
        else if (!_theSetting.onOff && isShootModeRight)
        {
            if (_theSetting.delayA > 0)
            {
                yield return new WaitForSeconds(_theSetting.delayA);
            }
            apR.isActing = true;
            isShootModeRight = false;


            if (_theSetting.delayB > 0)
            {
                yield return new WaitForSeconds(_theSetting.delayB);
            }
            if (mySBPC != null)
            {
                if (apR == rapvL.myAP)
                {
                    if (mySBPC.myLookLeft != null)
                    {
                        mySBPC.myLookLeft.enabled = false;
                    }
                }
                else
                {
                    if (mySBPC.myLookRight != null)
                    {
                        mySBPC.myLookRight.enabled = false;
                    }
                }
            }
        }
        isSetShootModeRighting = false;
    }

    /// <summary>
    /// Unity calls this when the character controller touches a collider during a move. Slow
    /// barrels are nudged away; heavy, fast bodies striking from above knock the player back;
    /// kinematic bodies knock back on a named collider and relay contact to the boss.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit _hit)
    {
        Rigidbody body = _hit.rigidbody;

        // no rigidbody
        if (body == null)
            return;

        if (!body.isKinematic)
        {
            if (body.GetComponent<MvO_Barrel>() != null)
            {
                // A squared speed below 2 means a speed under about 1.41 units per second.
                if (body.velocity.sqrMagnitude < 2f)
                {
                    Vector3 pushDirection = (_hit.normal * -1f).normalized;
                    // y is set after normalising, so a wall normal of (1,0,0) gives a push of
                    // (-1,1,0), tilted 45 degrees upward; Acceleration mode ignores the barrel's
                    // mass.
                    pushDirection.y = 1f;
                    body.AddForce(pushDirection, ForceMode.Acceleration);
                    return;
                }
            }


            // Squared speed times mass; a 5-mass body at speed 2 gives 4 * 5 = 20, above the
            // threshold of 10.
            float itsPower = body.velocity.sqrMagnitude * body.mass;

            if (itsPower > 10)
            {
                float distanceY = myTransform.position.y - _hit.collider.bounds.max.y;

                // Knockback needs a contact normal that does not point mostly upward and the
                // player standing more than 1 unit below the collider's top, so a body the player
                // stands on does not trigger it.
                if (_hit.normal.y < 0.5f && distanceY < -1f)
                {
                    StartKnockBack(_hit.point, 0.5f);
                }
            }
        }
        else
        {
            if(_hit.collider.name == "collider_body")
            {
                StartKnockBack(_hit.point, 0.2f);
            }
            ShootableObject var_shootableObject = _hit.collider.GetComponent<ShootableObject>();
            if (var_shootableObject != null && var_shootableObject.myShotMaster != null && var_shootableObject.myShotMaster.GetComponent<BossDynamo>() != null)
            {
                // The contact goes to the static BossDynamo.oneThis instance, not to the component
                // found on myShotMaster.
                BossDynamo.oneThis.OnCollideToPlayer(_hit);
            }
        }

    }

    /// <summary>
    /// Passing true takes control from the player, and a dead player always loses control. Losing
    /// input cancels active touches; sneaking stays enabled while doSneakTutorial is positive;
    /// regaining control resets codeNumberOfAnimator to 0.
    /// </summary>
    public void OutControl(bool truefalse)
    {
        if (isDead)
        {
            truefalse = true;
        }
        isInputable = !truefalse;

        if(!isInputable)
        {
            CancelAllTouch();
        }

        moveDirectionIsOutControlled = truefalse;
        lookingRotationIsOutControlled = truefalse;
        moveSpeedIsOutControlled = truefalse;

        isShootDisabled = truefalse;
        if (doSneakTutorial > 0)
        {
            isSneakDisabled = false;
        }
        else
        {
            isSneakDisabled = truefalse;
        }

        if (!truefalse)
        {
            codeNumberOfAnimator = 0;
        }
    }

    /// <summary>
    /// Records the action name so StopAction and StopAllAction can find it later; the name must
    /// match a coroutine method. This overload always takes control away.
    /// </summary>
    private void StartAction(string actionName)
    {
        playingActionName = actionName;
        OutControl(true);
        StartCoroutine(actionName);
    }
    private void StartAction(string actionName, bool isOutControl)
    {
        playingActionName = actionName;
        OutControl(isOutControl);
        StartCoroutine(actionName);
    }

    /// <summary>
    /// Stops the recorded coroutine by name, returns control, and clears the name; the overload
    /// below chooses the control state instead.
    /// </summary>
    private void StopAction()
    {
        StopCoroutine(playingActionName);
        OutControl(false);
        playingActionName = "";
    }
    private void StopAction(bool isOutControl)
    {
        StopCoroutine(playingActionName);
        OutControl(isOutControl);
        playingActionName = "";
    }

    private void StopAllDebuff()
    {
        // Coroutines in this file poll this flag on each pass and exit their loop; they still run
        // their cleanup after the loop.
        mustCloseCoroutine = true;

        StopCoroutine(Debuff());
        StopCoroutine(Debuff2());
        StopCoroutine(DebuffFlame());
        StopCoroutine(DebuffFlame2());
        StopCoroutine(DebuffFlameDestiny());
        StopCoroutine(DebuffBleeding());
        StopCoroutine(DebuffParalyze());
        StopCoroutine(DebuffGolamFlame());

    }

    /// <summary>
    /// Dispatches on the recorded action name to that action's own stop method; an empty or
    /// unrecognised name does nothing.
    /// </summary>
    public void StopAllAction()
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
            case "MeleeB":
                StopMeleeB();
                break;
            case "Landing":
                StopLanding();
                break;
            case "KnockBack":
                StopKnockBack();
                break;
            case "HitNormal":
                StopHitNormal();
                break;
            case "HitKnockBack":
                StopHitKnockBack();
                break;
            case "HitByBeastRush":
                StopHitByBeastRush();
                break;
            case "KnockDown":
                StopKnockDown();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Without isOverride, a request is ignored while a run is active; with it, the running
    /// coroutine is stopped first. The arrays are kept in fields because DoOtherForce takes no
    /// parameters and reads them when it starts.
    /// </summary>
    public void StartDoOtherForce(Vector3[] forces, float[] times, bool isOverride)
    {
        if (!isOverride && isDoOtherForceing) return;

        if (isOverride)
        {
            StopCoroutine("DoOtherForce");
        }
        forces_DoOtherForce = forces;
        times_DoOtherForce = times;
      
        StartCoroutine("DoOtherForce");
    }

    /// <summary>
    /// times are cumulative thresholds measured from the start, paired with forces, and both need
    /// at least one entry. With times {0.2, 0.5} and forces {A, B}, A applies for 0.2 s, then B
    /// until 0.5 s, then the force resets to zero.
    /// </summary>
    private IEnumerator DoOtherForce()
    {
        isDoOtherForceing = true;

        Vector3[] forces = forces_DoOtherForce;
        float[] times = times_DoOtherForce;

        float time = 0;
        int index = 0;

        moveOtherForce = forces[index];
        while (true)
        {
            if (time >= times[index])
            {
                // Only one threshold is passed per frame, so several very short steps advance one
                // frame at a time.
                index++;

                if (index == times.Length)
                {
                    break;
                }

                moveOtherForce = forces[index];
            }
            
            
            yield return null;

            if (mustCloseCoroutine)
            {
                break;
            }

            time += Time.deltaTime;
        }

        // Reached both on normal completion and on the mustCloseCoroutine exit, so no force is
        // left over.
        moveOtherForce = Vector3.zero;

        isDoOtherForceing = false;
    }

    /// <summary>
    /// Clones the droneBomb_ob0 template at the player's position under the template's parent and
    /// activates the clone.
    /// </summary>
    private void UseDroneBomb()
    {
        Vector3 droneBombPosition = transform.position;
        Quaternion droneBombRotation = Quaternion.identity;

        GameObject droneBomb = Instantiate(droneBomb_ob0, droneBombPosition, droneBombRotation) as GameObject;

        droneBomb.transform.parent = droneBomb_ob0.transform.parent;
        droneBomb.SetActive(true);
    }

    /// <summary>
    /// Raycasts up to 100 units on layerMasks[5] and returns the hit point, or Vector3.zero on a
    /// miss. Real throws spawn a grenade launched along a ballistic arc; preview calls only draw
    /// the arc, and only for the SBPC_Kali character. The frag ring is always moved to the target.
    /// </summary>
    private Vector3 Frag(bool _isReal, Vector3 _screenPoint)
    {
        Ray ray = Camera.main.ScreenPointToRay(_screenPoint);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100, layerMasks[5].value))
        {
         
            Vector3 flatDirection;
            Quaternion rotation;

            Vector3 vectorToTarget = hit.point - myTransform.position;
            // Enemy-tagged hits aim the facing and the ring at the enemy's transform, but the
            // launch velocity still targets hit.point.
            if (hit.collider.CompareTag("enemy"))
            {
                vectorToTarget = hit.collider.transform.position - myTransform.position;
                fragRing.transform.position = hit.collider.transform.position;
            }
            else
            {
                fragRing.transform.position = hit.point;
            }


            flatDirection = vectorToTarget;
            // Zeroing y gives a yaw-only rotation and a level forward offset for the start point.
            flatDirection.y = 0;


            rotation = Quaternion.LookRotation(flatDirection);

            Vector3 fragStartPoint = transform.position + Vector3.up + flatDirection.normalized * 0.5f;
  
            GameObject grenade = null;
            if (_isReal)
            {
                grenade = Instantiate(grenade_ob1, fragStartPoint, rotation) as GameObject;
                grenade.transform.parent = grenade_ob1.transform.parent;
                grenade.SetActive(true);
            }

            float newTime = CalculateReachTime(fragStartPoint, hit.point);
            // fragReachTime persists between calls and moves 80% toward the new value; with 1.0
            // stored and 2.0 computed it becomes 1.8, which steadies the preview arc.
            fragReachTime = Mathf.Lerp(fragReachTime, newTime, 0.8f);
            fragVelocity = CalculateVelocity(fragStartPoint, hit.point, fragReachTime);

            if (grenade != null)
            {
                grenade.rigidbody.velocity = fragVelocity;
                grenade.rigidbody.AddTorque(grenade.transform.forward * 10f, ForceMode.VelocityChange);

                grenade.GetComponent<Grenade>().wannaBangPosition = hit.point;
                // The grenade is given its intended landing point and a three-second timer.
                grenade.GetComponent<Grenade>().timeToBang = Time.time + 3f;
            }

            if (!_isReal && mySBPC.GetComponent<SBPC_Kali>() != null)
            {
                myLineRenderer.enabled = true;

                float aTime = fragReachTime / fragVelocity.magnitude;
                int linePointMax = (int)(fragVelocity.magnitude + 1);

                myLineRenderer.SetVertexCount(linePointMax + 4);
                Vector3 linePoint = fragStartPoint;
                Vector3 lineStartPoint = linePoint;

                myLineRenderer.SetPosition(0, linePoint);
                for (int i = 1; i < linePointMax; i++)
                {
                    linePoint += fragVelocity * aTime + 0.5f * Physics.gravity * aTime * aTime;
                    fragVelocity += Physics.gravity * aTime;
                    myLineRenderer.SetPosition(i, linePoint);
                }

                // After the arc come the hit point and a small triangle drawn 0.5 above it as a
                // target marker, which fills the 4 extra vertices.
                Vector3 lineEndPoint = hit.point;
                myLineRenderer.SetPosition(linePointMax, lineEndPoint);

                lineEndPoint += Vector3.right * 0.1f + Vector3.up * 0.5f;
                myLineRenderer.SetPosition(linePointMax + 1, lineEndPoint);
                lineEndPoint -= Vector3.right * 0.2f;
                myLineRenderer.SetPosition(linePointMax + 2, lineEndPoint);

                lineEndPoint = hit.point;
                myLineRenderer.SetPosition(linePointMax + 3, lineEndPoint);

                // Alpha bounces between 0 and 1 in steps of 0.1 per call, making the preview
                // pulse.
                if (lineStartColor.a >= 1)
                {
                    lineStartColorInt = -5;
                }
                if (lineStartColor.a <= 0f)
                {
                    lineStartColorInt = 5;
                }
                lineStartColor.a += 0.02f * lineStartColorInt;

                myLineRenderer.SetColors(lineStartColor, lineStartColor);
            }
           
            return hit.point;

        }
        
        return Vector3.zero;
    }

    /// <summary>
    /// Base time is distance * 0.1, capped at 1, plus avoidCount / (50 + distance) * 40. Rays
    /// tilted upward from each end check layerMasks[6]; if either is blocked, avoidCount goes from
    /// 1 to 2. At distance 10: 1 + 0.667 = 1.667 when clear, 1 + 1.333 = 2.333 when blocked.
    /// </summary>
    public float CalculateReachTime(Vector3 origin, Vector3 targetPoint)
    {
        Vector3 forwardDirection = (targetPoint - origin).normalized;

        float distance = Vector3.Distance(origin, targetPoint);
        float rayDist = distance - 0.1f;
        if (rayDist < 0.1f) rayDist = 0.1f;

        Vector3 backDirection = -forwardDirection;

        forwardDirection.y = Mathf.Abs(forwardDirection.y);
        backDirection.y = forwardDirection.y;

        int avoidCount = 1;
        if (avoidCount == 1)
        {
            // Setting y to 1 before normalising tilts the ray upward; a level (1,0,0) becomes
            // about (0.71,0.71,0).
            forwardDirection.y += 1f - forwardDirection.y;
            forwardDirection.Normalize();
            backDirection.y += 1f - backDirection.y;
            backDirection.Normalize();
        }

        for(int loopCount = 1; loopCount < 2; loopCount ++)
        {
            bool isOneTime = true;

            Ray ray = new Ray(origin + forwardDirection * 0.05f, forwardDirection);
            if (Physics.Raycast(ray, rayDist, layerMasks[6].value))
            {
                forwardDirection.y += 1f - forwardDirection.y;
                forwardDirection.Normalize();
                isOneTime = false;
            }

            ray = new Ray(targetPoint + backDirection * 0.05f, backDirection);
            if (Physics.Raycast(ray, rayDist, layerMasks[6].value))
            {
                backDirection.y += 1f - backDirection.y;
                backDirection.Normalize();
                isOneTime = false;
            }

            if (isOneTime) break;
            avoidCount++;
        }
        float calculatedReachTime = distance * 0.1f;
        if (calculatedReachTime > 1) calculatedReachTime = 1;

        // 50 + distance is a float, so this division is not integer division.
        calculatedReachTime += avoidCount / (50 + distance) * 40;

        return calculatedReachTime;
    }

    /// <summary>
    /// Horizontal velocity covers the offset in reachTime; vertical comes from dy = vy*t - g*t*t/2,
    /// giving vy = dy/t + g*t/2. For dy 0, t 1 and g 9.81, vy is 4.905. It uses gravity's
    /// magnitude, so it treats gravity as straight down, and reachTime must be positive;
    /// CalculateReachTime always returns a positive value.
    /// </summary>
    public Vector3 CalculateVelocity(Vector3 startPoint, Vector3 endPoint, float reachTime)
    {
        Vector3 deltaPosition = endPoint - startPoint;

        float gravityY = Physics.gravity.magnitude;

        float velocityY = deltaPosition.y / reachTime + 0.5f * gravityY * reachTime;

        return new Vector3(deltaPosition.x / reachTime, velocityY, deltaPosition.z / reachTime);
    }

    /// <summary>
    /// Fills fragCool from 0 to 1 over about one second; an early exit still sets it to 1.
    /// </summary>
    private IEnumerator RecoverFragCool()
    {
        fragCool = 0;
        while (fragCool < 1)
        {
            fragCool += Time.deltaTime;

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }
        fragCool = 1;
    }

    /// <summary>
    /// Refills twice as fast, in half a second, mirroring the value into the sneak UI fill each
    /// frame.
    /// </summary>
    private IEnumerator RecoverSneakCool()
    {
        sneakCool = 0;
        while (sneakCool < 1)
        {
            yield return null;
            sneakCool += Time.deltaTime * 2f;

            sneakCoolUIFilledSprite.fillAmount = sneakCool;

            if (mustCloseCoroutine)
            {
                break;
            }
        }
        sneakCool = 1;
        sneakCoolUIFilledSprite.fillAmount = sneakCool;

    }

    private IEnumerator RecoverButtonACool()
    {
        // Refills over 2.5 s, or 5 s for the SBPC_test character.
        float delay = 2.5f;
        if (mySBPC != null && mySBPC.GetComponent<SBPC_test>() != null)
        {
            delay = 5;
        }

        buttonACool = 0;
        myAEPUIFilledSprite.fillAmount = buttonACool;
        myAEPUIFilledSprite2.fillAmount = KickCool;
        myAEPIsOn = false;
        while (buttonACool < 1)
        {
            yield return null;

            // Each frame shows the kick gauge instead of button A's when the kick is ready and a
            // dash target exists.
            if (KickCool == 1 && DashTarget != null)
            {
                myAEPUIFilledSprite.GetComponent<UISprite>().enabled = false;
                myAEPUIFilledSprite2.GetComponent<UISprite>().enabled = true;
            }
            else
            {
                myAEPUIFilledSprite.GetComponent<UISprite>().enabled = true;
                myAEPUIFilledSprite2.GetComponent<UISprite>().enabled = false;
            }


            buttonACool += Time.deltaTime / delay;
            myAEPUIFilledSprite.fillAmount = buttonACool;
            myAEPUIFilledSprite2.fillAmount = KickCool;

            if (mustCloseCoroutine)
            {
                break;
            }
        }

        buttonACool = 1;
        myAEPUIFilledSprite.fillAmount = buttonACool;
        myAEPUIFilledSprite2.fillAmount = KickCool;
    }

    /// <summary>
    /// Refills the kick gauge over one second and updates both fill sprites, matching
    /// RecoverButtonACool so the two gauges stay in step while both run.
    /// </summary>
    private IEnumerator RecoverKickCool()
    {
        float delay = 1;
        KickCool = 0;
        myAEPUIFilledSprite.fillAmount = buttonACool;
        myAEPUIFilledSprite2.fillAmount = KickCool;
        myAEPIsOn = false;
        while (KickCool < 1)
        {
            yield return null;
            KickCool += Time.deltaTime / delay;
            myAEPUIFilledSprite.fillAmount = buttonACool;
            myAEPUIFilledSprite2.fillAmount = KickCool;

            if (mustCloseCoroutine)
            {
                break;
            }
        }

        KickCool = 1;
        myAEPUIFilledSprite.fillAmount = buttonACool;
        myAEPUIFilledSprite2.fillAmount = KickCool;
    }

    /// <summary>
    /// Replaces every material slot of each skinned mesh renderer under the character with
    /// material_distortion, or restores them from myDefaultMaterials by renderer index and slot;
    /// isDistorted stops repeated calls from redoing the work.
    /// </summary>
    private void Distortion(bool _onOff)
    {
        if (mySBPC == null) return;

        if (_onOff)
        {
            if(isDistorted) return;

            SkinnedMeshRenderer[] smrs = mySBPC.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < smrs.Length; i++)
            {
                Material[] mats = new Material[smrs[i].materials.Length];
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j] = material_distortion;
                }
                smrs[i].materials = mats;
            }

            if (isDistortedPerfectly)
            {
                // This colour is set on the shared material_distortion itself and stays until
                // something else changes it.
                material_distortion.SetColor("_Color", Color.black);
            }


            isDistorted = true;
        }
        else
        {
            if (!isDistorted) return;

            SkinnedMeshRenderer[] smrs = mySBPC.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < smrs.Length; i++)
            {
                Material[] mats = new Material[smrs[i].materials.Length];
                for (int j = 0; j < mats.Length; j++)
                {
                    // Restoration relies on GetComponentsInChildren returning the renderers in the
                    // same order as when SaveDefaultMaterials recorded them.
                    mats[j] = myDefaultMaterials[i, j];
                }
                smrs[i].materials = mats;
            }

            isDistorted = false;
        }
    }

    /// <summary>
    /// Records each renderer's materials into a table with 22 slots per renderer; a renderer with
    /// more than 22 materials would go out of range.
    /// </summary>
    private void SaveDefaultMaterials()
    {

        SkinnedMeshRenderer[] smrs = mySBPC.GetComponentsInChildren<SkinnedMeshRenderer>();
        myDefaultMaterials = new Material[smrs.Length, 22];

        for (int i = 0; i < smrs.Length; i++)
        {
            for (int j = 0; j < smrs[i].materials.Length; j++)
            {
                myDefaultMaterials[i, j] = smrs[i].materials[j];
            }
        }
    }

    /// <summary>
    /// Ignored while immortal or dead. The end time is updated even during an active debuff, which
    /// lengthens a running Debuff, but a new effect name is only taken when none is active.
    /// </summary>
    public void StartDebuff(string effectName, float duration)
    {
        if (isImmortal) return;
        if (isDead) return;

        timeToStopDebuff = Time.time + duration;

        if (!isDebuffed)
        {
            effectName_Debuff = effectName;
            StartCoroutine("Debuff");
        }
    }

    /// <summary>
    /// Slows the animator to 0.6 unless tumbling, then shows the named child effect with its
    /// selfOffInTime disabled so it stays visible. Every 0.2 s it deals 10 + 0.1 * NowStageLevel
    /// damage, for example 12 per tick at stage 20. It ends when timeToStopDebuff passes, when hit
    /// points fall below 1, or on mustCloseCoroutine.
    /// </summary>
    private IEnumerator Debuff()
    {

        isDebuffed = true;
        if (mySBPC != null && !isTumbling)
        {
            mySBPC.myAnimator.speed = 0.6f;
        }
        // effectName_Debuff must name an existing child of myTransform; Find returns null
        // otherwise.
        GameObject effect = myTransform.Find(effectName_Debuff).gameObject;
        ParticleSystem[] thisParticleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        effect.GetComponent<selfOffInTime>().enabled = false;
        effect.SetActive(true);
        for (int i = 0; i < thisParticleSystems.Length; i++)
        {
            thisParticleSystems[i].Play();
        }

        while (Time.time < timeToStopDebuff)
        {

            // Damage is dealt before the first wait, so the first tick lands immediately.
            DamageHitPoint(10f + 0.1f * NowStageLevel);
            if (hitPoint < 1)
            {
                StartHit(Vector3.zero, 0, 0f, 5f);
                break;
            }

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return new WaitForSeconds(0.2f);


        }

        isDebuffed = false;
        if (mySBPC != null)
        {
            // Speed is reset to 1 even if tumbling kept it from being lowered.
            mySBPC.myAnimator.speed = 1;
        }

        // Re-enabling selfOffInTime hands the effect back its own shutdown once the particles
        // stop.
        effect.GetComponent<selfOffInTime>().enabled = true;
        for (int i = 0; i < thisParticleSystems.Length; i++)
        {
            thisParticleSystems[i].Stop();
        }
    }

    public void StartDebuff2()
    {
        if (isImmortal) return;
        if (isDead) return;

        if (!isDebuffed)
        {
            StartCoroutine("Debuff2");
        }
    }

    /// <summary>
    /// Shares isDebuffed with Debuff, so only one of them runs at a time. It slows the animator to
    /// 0.7 and shows the flame effect for ten 0.2 s ticks; it deals no damage itself, but still
    /// ends with StartHit if hit points fall below 1.
    /// </summary>
    private IEnumerator Debuff2()
    {

        isDebuffed = true;
        if (mySBPC != null && !isTumbling)
        {
            mySBPC.myAnimator.speed = 0.7f;
        }

        myTransform.FindChild("effect_debuffFlame").particleSystem.Play();

        float timeCount = 0;

        while (timeCount < 2f)
        {
            if (hitPoint < 1)
            {
                StartHit(Vector3.zero, 0, 0f, 5f);
                break;
            }

            if (mustCloseCoroutine)
            {
                break;
            }
            yield return new WaitForSeconds(0.2f);

            timeCount += 0.2f;
        }

        isDebuffed = false;
        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1;
        }

        myTransform.FindChild("effect_debuffFlame").particleSystem.Stop();
    }

    /// <summary>
    /// Deals random integer damage of 1 to 5 per 0.2 s tick for about two seconds, since the
    /// integer Range excludes its upper bound. It does not use isDebuffed, so it can overlap the
    /// other debuffs.
    /// </summary>
    private IEnumerator Burning()
    {

        myTransform.FindChild("effect_debuffBurning").particleSystem.Play();

        float timeCount = 0;

        while (timeCount < 2f)
        {
            DamageHitPoint(UnityEngine.Random.Range(1, 6));
            if (hitPoint < 1)
            {
                StartHit(Vector3.zero, 0, 0f, 5f);
                break;
            }

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return new WaitForSeconds(0.2f);

            timeCount += 0.2f;
        }


        if (mySBPC != null)
        {
            mySBPC.myAnimator.speed = 1;
        }

        myTransform.FindChild("effect_debuffBurning").particleSystem.Stop();
    }
}
