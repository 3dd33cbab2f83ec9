/*
 * Turns keyboard, mouse, gamepad and touch input into player actions: firing and auto-target,
 * grenade aiming, sneaking and hiding, lock-on, and the left/right aim points held in apL and apR.
 * The input handlers read the devices and write shared fields such as isFragMode, FragPosition,
 * fragPoint, the isLatching flags and the finger ids, where -1 marks a free slot. Screen-to-world
 * helpers walk screen samples between a point and a pivot looking for an unblocked
 * ShootableObject, then fall back to a layer-masked raycast, returning Vector3.zero when nothing
 * is hit. Touches go through NewTouch and then EndTouch or CancelAllTouch, with
 * WhatZoneInTouchScreen deciding which screen corner a touch belongs to.
 */
using System.Collections;
using InControl;
using UnityEngine;

public partial class shooterRoot : MonoBehaviour
{
	/// <summary>
	/// Each block tests its own keys, so one call can fire several actions, but the early returns
	/// in the sneak block also skip every block after it for that call.
	/// </summary>
	private void InputByKeyboard()
	{
		if (InControl.InputManager.ActiveDevice.Action1.WasPressed || InControl.InputManager.ActiveDevice.LeftTrigger.WasPressed || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.Tab))
		{
			if (isInputable && !isFragMode && !onTutorial)
			{
				SelectButtonAAction();
			}
		}
		if (Input.GetKeyDown(KeyCode.E) && isInputable && !isFragMode && !onTutorial)
		{
			SelectTumbleAction();
		}
		if (Input.GetKeyDown(KeyCode.Q) && isInputable && !isFragMode && !onTutorial)
		{
			ButtonK();
		}
		// The autoplay skip flag is set whenever wigets[2] is showing, before any guard can
		// return.
		if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Escape) || InControl.InputManager.ActiveDevice.Action3.WasPressed || InControl.InputManager.ActiveDevice.LeftBumper.WasPressed)
		{
			if (panel__Public.wigets[2].activeSelf)
			{
				isAutoPlaySkipping = true;
			}
			// This return and the one below leave the whole method, so V, Return and X are not
			// handled in a call where they trigger.
			if (isFragMode || !isInputable || isSneakDisabled)
			{
				return;
			}
			if (theHidable != null)
			{
				QuitHideInObject();
			}
			else if (!getPickTarget())
			{
				if (!isSneakTesting)
				{
					// Outside sneak testing, sneaking toggles only when sneakCool is exactly 1f;
					// any other value also ends the method here.
					if (sneakCool != 1f)
					{
						return;
					}
				}
				else
				{
					isSneakTesting = false;
				}
				SetSneakMode(0);
			}
		}
		// The pad buttons take priority over the V key; only one of the two branches runs per
		// call.
		if (InControl.InputManager.ActiveDevice.Action4.WasPressed || InControl.InputManager.ActiveDevice.RightBumper.WasPressed)
		{
			if (panel__Public.wigets[2].activeSelf)
			{
				isAutoPlayAuto = !isAutoPlayAuto;
			}
			else
			{
				// Stores the offset from the mouse to the screen centre, so Input.mousePosition +
				// FragPosition starts at the centre: on 1920x1080 with the mouse at (100,200),
				// FragPosition is (860,340) and the sum is (960,540).
				FragPosition = new Vector3(Screen.width * 0.5f - Input.mousePosition.x, Screen.height * 0.5f - Input.mousePosition.y, 0f);
				ButtonV();
			}
		}
		else if (Input.GetKeyDown(KeyCode.V))
		{
			if (panel__Public.wigets[2].activeSelf)
			{
				isAutoPlayAuto = !isAutoPlayAuto;
			}
			else
			{
				// A zero offset makes grenade aim start at the mouse cursor.
				FragPosition = new Vector3(0f, 0f, 0f);
				ButtonV();
			}
		}
		if (Input.GetKeyDown(KeyCode.Return) || InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetMouseButtonDown(1))
		{
			if (!isFragMode && isInputable)
			{
				ButtonAutoTarget();
			}
		}
		// Hold-fire has no isInputable or frag-mode gate.
		if (Input.GetKeyDown(KeyCode.X))
		{
			ButtonHoldFire();
		}
	}

	/// <summary>
	/// Acts only in frag mode and returns true when it has handled this call's input, which makes
	/// InputByMouse stop early.
	/// </summary>
	private bool GrenadeByPad()
	{
		bool result = false;
		if (isFragMode)
		{
			// Both sticks and the d-pad are summed, so they add up when pushed together.
			float padX = InControl.InputManager.ActiveDevice.LeftStickX + InControl.InputManager.ActiveDevice.RightStickX + InControl.InputManager.ActiveDevice.DPadX;
			float padY = InControl.InputManager.ActiveDevice.LeftStickY + InControl.InputManager.ActiveDevice.RightStickY + InControl.InputManager.ActiveDevice.DPadY;
			if (padX != 0f || padY != 0f)
			{
				// At full deflection the aim moves one screen height per second; unscaled time is
				// not affected by Time.timeScale.
				FragPosition.x += padX * Screen.height * Time.unscaledDeltaTime;
				FragPosition.y += padY * Screen.height * Time.unscaledDeltaTime;
			}
			// Releasing the throw button confirms the throw.
			if (InControl.InputManager.ActiveDevice.Action4.WasReleased || InControl.InputManager.ActiveDevice.RightBumper.WasReleased)
			{
				// An offset of exactly zero is treated as a cancel rather than a throw.
				if (FragPosition.x == 0f && FragPosition.y == 0f)
				{
					Time.timeScale = 1f;
					SetFragMode(false);
					fragPoint = Vector3.zero;
					myLineRenderer.enabled = false;
					result = true;
				}
				else
				{
					SetFragMode(false);
					// Nothing is thrown when grenadesCount is zero, but frag mode still ends and
					// the call still counts as handled.
					if (grenadesCount > 0)
					{
						// With an SBPC_test component a claymore is placed instead of a grenade
						// being thrown.
						if (mySBPC.GetComponent<SBPC_test>() != null)
						{
							StartPlaceClaymore();
						}
						else
						{
							StartFragReal(Input.mousePosition + FragPosition);
						}
					}
					result = true;
				}
			}
			else if (Input.GetKey(KeyCode.Escape) || InControl.InputManager.ActiveDevice.Action1.WasPressed || InControl.InputManager.ActiveDevice.Action2.WasPressed || InControl.InputManager.ActiveDevice.Action3.WasPressed || InControl.InputManager.ActiveDevice.LeftBumper.WasPressed)
			{
				Time.timeScale = 1f;
				SetFragMode(false);
				fragPoint = Vector3.zero;
				myLineRenderer.enabled = false;
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Endless coroutine: it updates ring visibility, waits 0.05 s, updates the spin speed, then
	/// waits again, so each cycle takes about 0.1 s.
	/// </summary>
	private IEnumerator RightPadUpdate()
	{
		while (true)
		{
			// Either shoot-disable flag hides all three rings, LockOnRing included.
			if (isShootDisabledB || isShootDisabledC)
			{
				ShootRing.enabled = false;
				AimRing.enabled = false;
				LockOnRing.enabled = false;
			}
			else if (apL.isPading || apR.isPading)
			{
				AimRing.enabled = true;
				ShootRing.enabled = false;
			}
			else
			{
				AimRing.enabled = false;
				ShootRing.enabled = true;
			}
			yield return new WaitForSeconds(0.05f);
			// Each locked side adds 75, giving 50 with no lock, 125 with one and 200 with both.
			float RotateSpeed = 50f;
			if (apL.lockedTarget != null)
			{
				RotateSpeed += 75f;
			}
			if (apR.lockedTarget != null)
			{
				RotateSpeed += 75f;
			}
			ShootRing.GetComponent<simpleRotate>().rotateSpeedZ = RotateSpeed;
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// The order of checks matters: input gate, then pad grenade handling, then the mobile path
	/// that only moves the grenade preview, then mouse release handling, then held-button handling.
	/// </summary>
	private void InputByMouse()
	{
		if (!isInputable)
		{
			return;
		}
		if (GrenadeByPad())
		{
			return;
		}
		if (isMobilePlatform && !isJoyStickPadding)
		{
			if (isFragMode)
			{
				fragPoint = Frag(false, Input.mousePosition + FragPosition);
			}
			return;
		}
		// A release ends frag mode: the right button cancels the throw and the left button throws.
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
		{
			if (isFragMode)
			{
				SetFragMode(false);
				if (Input.GetMouseButtonUp(1))
				{
					fragPoint = Vector3.zero;
					myLineRenderer.enabled = false;
				}
				else if (grenadesCount > 0)
				{
					if (mySBPC.GetComponent<SBPC_test>() != null)
					{
						StartPlaceClaymore();
					}
					else
					{
						StartFragReal(Input.mousePosition + FragPosition);
					}
				}
			}
			if (isHoldShoot)
			{
				// The 1 is HoldShoot's duration in seconds.
				StartCoroutine("HoldShoot", 1);
			}
			if (isUsePickPositionMove)
			{
				PickPositionToMove(Input.mousePosition);
			}
			// Returning here skips the latch reset below for the release call.
			return;
		}
		// Latching is cleared on every pass that gets this far and is set again only while a
		// button is held, so letting go stops aiming.
		apL.isLatching = false;
		apR.isLatching = false;
		if (isFragMode)
		{
			fragPoint = Frag(false, Input.mousePosition + FragPosition);
		}
		else if (WhatZoneInTouchScreen(Input.mousePosition) >= 3)
		{
			return;
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				LockOn(CheckShootableObject(Input.mousePosition, true));
			}
			if (isSneakMode && theHidable == null)
			{
				float rightStickX = InControl.InputManager.ActiveDevice.RightStickX;
				float rightStickY = InControl.InputManager.ActiveDevice.RightStickY;
				if (Input.GetMouseButtonDown(0) || rightStickX != 0f || rightStickY != 0f)
				{
					// timeTo_SwapCameraRootAnchor acts as a cooldown before the scouter can swap
					// the camera anchor again.
					if (Time.time > timeTo_SwapCameraRootAnchor && myScouter.Activate(Input.mousePosition, followingCameraRoot.transform.position))
					{
						SwapCameraRootAnchor(true);
					}
				}
			}
			else
			{
				if (DoLatching != 0 || theHidable != null)
				{
					return;
				}
				// The middle button aims both sides at the same point and pushes each existing
				// gun's blind-shooting stop 0.1 s ahead, so it keeps renewing while the button is
				// held.
				if (Input.GetMouseButton(2) && !isShootDisabledC)
				{
					apL.isLatching = true;
					apL.latchingPosition = LinearPicking(Input.mousePosition);
					apR.isLatching = true;
					apR.latchingPosition = LinearPicking(Input.mousePosition);
					if (mySBPC.myGun_L != null)
					{
						mySBPC.myGun_L.timeTo_stopBlindShooting = Time.time + 0.1f;
					}
					if (mySBPC.myGun_R != null)
					{
						mySBPC.myGun_R.timeTo_stopBlindShooting = Time.time + 0.1f;
					}
				}
				// The left button aims the right side unless the right side already has a lock; it
				// is checked after the middle button, so it overwrites that side's point when both
				// are held.
				if (Input.GetMouseButton(0))
				{
					if (apR.lockedTarget == null)
					{
						apR.isLatching = true;
						apR.latchingPosition = LinearPicking(Input.mousePosition);
					}
					else
					{
						apL.isLatching = true;
						apL.latchingPosition = LinearPicking(Input.mousePosition);
					}
				}
			}
		}
	}

	/// <summary>
	/// Two raycasts run from the camera, limited to the camera-to-pivot distance on layerMasks[8].
	/// A blocked pivot pitches the camera up (negative speed) and an unobstructed player pitches it
	/// down. If both are true in one call the second block runs last, so rotating down wins.
	/// </summary>
	private void CameraControl()
	{
		if (cameraPivotisOutControlled)
		{
			return;
		}
		float cameraDistance = Vector3.Distance(Camera.main.transform.position, transform_ShootPivot.position);
		Vector3 pivotScreenPosition = Camera.main.WorldToScreenPoint(transform_ShootPivot.position);
		Vector2 pivotScreenPoint = new Vector2(pivotScreenPosition.x, pivotScreenPosition.y);
		Ray pivotRay = Camera.main.ScreenPointToRay(pivotScreenPoint);
		if (Physics.Raycast(pivotRay, cameraDistance, layerMasks[8].value))
		{
			if (!cameraPivotMustRotateUp)
			{
				cameraPivotMustRotateUp = true;
				cameraPivotMustRotateDown = false;
				// The speed is reset to -10 only when upward rotation starts, not on every call.
				cameraPivotRotateSpeed = -10f;
			}
		}
		else
		{
			cameraPivotMustRotateUp = false;
		}
		Vector3 playerScreenPosition = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector2 playerScreenPoint = new Vector2(playerScreenPosition.x, playerScreenPosition.y);
		Ray playerRay = Camera.main.ScreenPointToRay(playerScreenPoint);
		if (!Physics.Raycast(playerRay, cameraDistance, layerMasks[8].value))
		{
			if (!cameraPivotMustRotateDown)
			{
				cameraPivotMustRotateDown = true;
				cameraPivotMustRotateUp = false;
				cameraPivotRotateSpeed = 10f;
			}
		}
		else
		{
			cameraPivotMustRotateDown = false;
		}
		if (cameraPivotMustRotateUp)
		{
			// eulerAngles.x is in 0..360, so upward rotation stops once the pitch falls to 285.
			if (cameraPivot.eulerAngles.x > 285f)
			{
				// The speed ramps by 20 per second toward a cap of -30; from -10 with deltaTime
				// 0.02 it becomes -10.4 and the pivot turns -0.208 degrees.
				cameraPivotRotateSpeed = (cameraPivotRotateSpeed > -30f) ? (cameraPivotRotateSpeed - 20f * Time.deltaTime) : (-30f);
				cameraPivot.Rotate(Vector3.right, cameraPivotRotateSpeed * Time.deltaTime);
			}
			else
			{
				cameraPivotRotateSpeed = 0f;
			}
		}
		if (!cameraPivotMustRotateDown)
		{
			return;
		}
		// The speed cap shrinks as the pitch nears the 315 stop: 30 below 300, 20 up to 305, 10 up
		// to 310 and 5 up to 315.
		float maxRotateSpeed = 30f;
		if (cameraPivot.eulerAngles.x < 300f)
		{
			maxRotateSpeed = 30f;
		}
		else if (cameraPivot.eulerAngles.x < 305f)
		{
			maxRotateSpeed = 20f;
		}
		else if (cameraPivot.eulerAngles.x < 310f)
		{
			maxRotateSpeed = 10f;
		}
		else if (cameraPivot.eulerAngles.x < 315f)
		{
			maxRotateSpeed = 5f;
		}
		if (cameraPivot.eulerAngles.x < 315f)
		{
			cameraPivotRotateSpeed = (cameraPivotRotateSpeed < maxRotateSpeed) ? (cameraPivotRotateSpeed + 20f * Time.deltaTime) : maxRotateSpeed;
			cameraPivot.Rotate(Vector3.right, cameraPivotRotateSpeed * Time.deltaTime);
		}
		else
		{
			cameraPivotRotateSpeed = 0f;
		}
	}

	/// <summary>
	/// Averages frame time over 10 calls in milliseconds and truncates it: ten frames of 16.7 ms
	/// sum to 167, times 0.1 gives 16.7, shown as "16".
	/// </summary>
	private void CalculateTick()
	{
		float deltaMilliseconds = Time.deltaTime * 1000f;
		debug_heapOfDeltaTimes += deltaMilliseconds;
		debug_addCountOfDeltaTimes++;
		if (debug_addCountOfDeltaTimes >= 10)
		{
			debug_heapOfDeltaTimes *= 0.1f;
			debugMessage = ((int)debug_heapOfDeltaTimes).ToString();
			debug_heapOfDeltaTimes = 0f;
			debug_addCountOfDeltaTimes = 0;
		}
	}

	internal Vector3 SetDirection(Vector3 direction, bool isXZ)
	{
		return theOne.SetDirection(direction, isXZ);
	}

	/// <summary>
	/// Direction from the given position toward the player, passed with isXZ set to true.
	/// </summary>
	public Vector3 DirectionToPlayer(Vector3 position)
	{
		return theOne.SetDirection(myTransform.position - position, true);
	}

	public float DistanceToPlayer(Vector3 position)
	{
		return Vector3.Distance(myTransform.position, position);
	}

	/// <summary>
	/// Steps outward from the shoot pivot's screen point toward and past the given point, in steps
	/// of 5% of hei, starting three steps out. At hei = 1080 the step is 54 px and the first sample
	/// is 162 px from the pivot. Sampling stops at the 0..wi and 0..hei bounds. The first pass
	/// wants an unblocked shootable object; the second repeats the walk with 50-unit raycasts on
	/// layerMasks[1].
	/// </summary>
	private Vector3 LinearPicking3(Vector2 originalScreenPoint)
	{
		Vector3 pivotScreenPosition = Camera.main.WorldToScreenPoint(transform_ShootPivot.position);
		Vector2 pivotScreenPoint = new Vector2(pivotScreenPosition.x, pivotScreenPosition.y);
		Vector2 step = (originalScreenPoint - pivotScreenPoint).normalized * hei * 0.05f;
		for (int i = 3; i < 100; i++)
		{
			Vector2 samplePoint = pivotScreenPoint + step * i;
			if (samplePoint.x < 0f)
			{
				break;
			}
			if (samplePoint.y < 0f)
			{
				break;
			}
			if (samplePoint.x > wi)
			{
				break;
			}
			if (samplePoint.y > hei)
			{
				break;
			}
			ShootableObject shootableObject = CheckShootableObject(samplePoint, false);
			if (shootableObject != null && !IsBlocked(shootableObject))
			{
				return shootableObject.MyShotPoint();
			}
		}
		for (int j = 3; j < 100; j++)
		{
			Vector2 samplePoint = pivotScreenPoint + step * j;
			if (samplePoint.x < 0f)
			{
				break;
			}
			if (samplePoint.y < 0f)
			{
				break;
			}
			if (samplePoint.x > wi)
			{
				break;
			}
			if (samplePoint.y > hei)
			{
				break;
			}
			Ray ray = Camera.main.ScreenPointToRay(samplePoint);
			if (Physics.Raycast(ray, out var hitInfo, 50f, layerMasks[1].value))
			{
				return hitInfo.point;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// On a miss this returns default(RaycastHit), whose collider is null.
	/// </summary>
	private RaycastHit Picking(Vector2 screenPoint)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		float maxDistance = 100f;
		if (Physics.Raycast(ray, out var hitInfo, maxDistance, layerMasks[0].value))
		{
			return hitInfo;
		}
		return default(RaycastHit);
	}

	/// <summary>
	/// Walks from the target back toward the aim pivot (rapvH's parent), so a shootable object
	/// nearest the touched point wins; the first sample is the target itself. If the target equals
	/// the pivot, the loop never runs and the fallback ray goes through the pivot.
	/// </summary>
	private Vector3 LinearPicking(Vector2 targetScreenPoint)
	{
		Vector3 aimPivotScreenPosition = Camera.main.WorldToScreenPoint(rapvH.transform.parent.position);
		Vector2 aimPivotScreenPoint = new Vector2(aimPivotScreenPosition.x, aimPivotScreenPosition.y);
		float targetDistance = Vector2.Distance(targetScreenPoint, aimPivotScreenPoint);
		// A point within 7% of hei of the pivot (75.6 px at 1080) stamps timeOf_startWallMode.
		if (targetDistance < hei * 0.07f)
		{
			timeOf_startWallMode = Time.time;
		}
		float stepLength = hei * 0.05f;
		Vector2 samplePoint = targetScreenPoint;
		for (float travelled = 0f; travelled < targetDistance; travelled += stepLength)
		{
			samplePoint = Vector2.MoveTowards(targetScreenPoint, aimPivotScreenPoint, travelled);
			ShootableObject shootableObject = CheckShootableObject(samplePoint, false);
			if (shootableObject != null && !IsBlocked(shootableObject))
			{
				return shootableObject.MyShotPoint();
			}
		}
		// The fallback ray goes through a point three steps from the pivot toward the target,
		// reaching 500 units on layerMasks[11].
		samplePoint = aimPivotScreenPoint + (targetScreenPoint - aimPivotScreenPoint).normalized * stepLength * 3f;
		Ray ray = Camera.main.ScreenPointToRay(samplePoint);
		if (Physics.Raycast(ray, out var hitInfo, 500f, layerMasks[11].value))
		{
			return hitInfo.point;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Same walk as LinearPicking, but anchored at the player's screen position and falling back to
	/// layerMasks[12]; a ground hit is raised by 1.5 units.
	/// </summary>
	private Vector3 LinearPicking2(Vector2 targetScreenPoint)
	{
		Vector3 playerScreenPosition = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector2 playerScreenPoint = new Vector2(playerScreenPosition.x, playerScreenPosition.y);
		float targetDistance = Vector2.Distance(targetScreenPoint, playerScreenPoint);
		if (targetDistance < hei * 0.07f)
		{
			timeOf_startWallMode = Time.time;
		}
		float stepLength = hei * 0.05f;
		Vector2 samplePoint = targetScreenPoint;
		for (float travelled = 0f; travelled < targetDistance; travelled += stepLength)
		{
			samplePoint = Vector2.MoveTowards(targetScreenPoint, playerScreenPoint, travelled);
			ShootableObject shootableObject = CheckShootableObject(samplePoint, false);
			if (shootableObject != null && !IsBlocked(shootableObject))
			{
				return shootableObject.MyShotPoint();
			}
		}
		samplePoint = playerScreenPoint + (targetScreenPoint - playerScreenPoint).normalized * stepLength * 3f;
		Ray ray = Camera.main.ScreenPointToRay(samplePoint);
		if (Physics.Raycast(ray, out var hitInfo, 500f, layerMasks[12].value))
		{
			return hitInfo.point + new Vector3(0f, 1.5f, 0f);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The argument -1 selects the left side and 1 the right; LockOnMe's bool result is treated as
	/// success.
	/// </summary>
	internal void LockOn(ShootableObject target)
	{
		if (target == null)
		{
			return;
		}
		if (isAutoPlaying && !isLockOnTesting)
		{
			return;
		}
		// With SBPC_Kali, two locks are kept. An empty side is filled first; when both are full,
		// nextLockOnIsLeft chooses which side is released and replaced, and it flips on each
		// success.
		if (mySBPC.GetComponent<SBPC_Kali>() != null)
		{
			if (apL.lockedTarget == null && apR.lockedTarget == null)
			{
				// With both sides empty, LatchIsLeftOrRight(0f) picks the side.
				if (LatchIsLeftOrRight(0f))
				{
					target.LockOnMe(-1);
				}
				else
				{
					target.LockOnMe(1);
				}
			}
			else if (apL.lockedTarget == null)
			{
				if (target.LockOnMe(-1))
				{
					nextLockOnIsLeft = false;
				}
			}
			else if (apR.lockedTarget == null)
			{
				if (target.LockOnMe(1))
				{
					nextLockOnIsLeft = true;
				}
			}
			else if (nextLockOnIsLeft)
			{
				apL.lockedTarget.LockOffMeB();
				if (target.LockOnMe(-1))
				{
					nextLockOnIsLeft = false;
				}
			}
			else
			{
				apR.lockedTarget.LockOffMeB();
				if (target.LockOnMe(1))
				{
					nextLockOnIsLeft = true;
				}
			}
		}
		else if (apL.lockedTarget != target)
		{
			if (apL.lockedTarget != null)
			{
				apL.lockedTarget.LockOffMe();
			}
			target.LockOnMe(-1);
			isHoldShoot = true;
			float targetDistance = DistanceToPlayer(target.MyShotPoint());
			float fineDistance = mySBPC.GetComponentInChildren<Gun>().fineDistance;
			// The factor never drops below 1: a distance of 12 with fineDistance 8 gives 5, and a
			// distance of 5 gives -2, clamped to 1.
			holdShootDistanceFactor = Mathf.Max(targetDistance - fineDistance + 1f, 1f);
		}
	}

	internal bool CheckInScreen(Vector3 point, float spacing)
	{
		Vector3 viewportPoint = Camera.main.WorldToViewportPoint(point);
		// Viewport coordinates run 0..1 and spacing widens the bounds, so 0.1 accepts -0.1 to 1.1
		// exclusive; z > 0 requires the point to be in front of the camera.
		return viewportPoint.x > 0f - spacing && viewportPoint.x < 1f + spacing && viewportPoint.y > 0f - spacing && viewportPoint.y < 1f + spacing && viewportPoint.z > 0f;
	}

	private IEnumerator HoldShoot(float duration)
	{
		// Hold-shoot is always switched off; when holdShootRate is 0.4 or less it stays off.
		isHoldShoot = false;
		if (!(holdShootRate <= 0.4f))
		{
			isHoldShootDamage = true;
			// It waits one frame before turning isHoldShoot back on for the duration.
			yield return null;
			isHoldShoot = true;
			yield return new WaitForSeconds(duration);
			isHoldShoot = false;
			isHoldShootDamage = false;
		}
	}

	private void PickPositionToMove(Vector2 screenPoint)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		// Only hits within 40 units on layerMasks[7] whose collider is on layer 20 set a move.
		if (Physics.Raycast(ray, out var hitInfo, 40f, layerMasks[7].value) && hitInfo.collider.gameObject.layer == 20)
		{
			pickMoveDirection = hitInfo.point - myTransform.position;
			pickMoveDirection.y = 0f;
			// The magnitude is read before normalising: 0.3 s per unit of horizontal distance, so
			// 10 units gives 3 s.
			pickMoveTime = Time.time + pickMoveDirection.magnitude * 0.3f;
			pickMoveDirection.Normalize();
		}
	}

	/// <summary>
	/// Treats screenPoint as an offset from the player's screen position, scaled by 10. It projects
	/// both points onto layerMasks[12] and returns the normalised ground direction between them. A
	/// missed ray leaves that point at Vector3.zero, and two misses give a zero vector.
	/// </summary>
	private Vector3 GetRealMoveDirection(Vector2 screenPoint)
	{
		Vector3 playerScreenPosition = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector2 playerScreenPoint = new Vector2(playerScreenPosition.x, playerScreenPosition.y);
		Vector2 targetScreenPoint = screenPoint * 10f + playerScreenPoint;
		Vector3 playerGroundPoint = Vector3.zero;
		Vector3 targetGroundPoint = Vector3.zero;
		Ray playerRay = Camera.main.ScreenPointToRay(playerScreenPoint);
		if (Physics.Raycast(playerRay, out var playerHit, 50f, layerMasks[12].value))
		{
			playerGroundPoint = playerHit.point;
		}
		Ray targetRay = Camera.main.ScreenPointToRay(targetScreenPoint);
		if (Physics.Raycast(targetRay, out var targetHit, 50f, layerMasks[12].value))
		{
			targetGroundPoint = targetHit.point;
		}
		return (targetGroundPoint - playerGroundPoint).normalized;
	}

	private void NewTouch(Touch _touch)
	{
		// fingerId is used directly as the array index.
		timesOfLastNewTouches[_touch.fingerId] = Time.time;
		int zone = WhatZoneInTouchScreen(_touch.position);
		// The top-right zone starts grenade aiming only when no finger already holds it, shooting
		// is not disabled and grenades remain; a zero offset makes aim follow the touch.
		if (zone == 6)
		{
			if (latchingFingerGrenade == -1 && !isShootDisabledC && grenadesCount > 0)
			{
				latchingFingerGrenade = _touch.fingerId;
				FragPosition = new Vector3(0f, 0f, 0f);
				SetFragMode(true);
			}
			return;
		}
		// Only zone 0 touches aim, and not while a grenade is being aimed.
		if (zone != 0 || isFragMode)
		{
			return;
		}
		LockOn(CheckShootableObject(_touch.position, true));
		// The first touch that leaves a left lock becomes the hold-shoot finger.
		if (holdShootFingerId == -1 && apL.lockedTarget != null)
		{
			holdShootFingerId = _touch.fingerId;
		}
		if (isSneakMode && theHidable == null)
		{
			if (Time.time > timeTo_SwapCameraRootAnchor && myScouter.Activate(_touch.position, followingCameraRoot.transform.position))
			{
				myScouter.scoutTouchFingerId = _touch.fingerId;
				SwapCameraRootAnchor(true);
			}
		}
		else if (!(apL.lockedTarget != null && apR.lockedTarget != null) && (apL.lockedTarget == null || !apR.isLatching) && (apR.lockedTarget == null || !apL.isLatching) && (!apL.isLatching || !apR.isLatching))
		{
			// A locked side gets its partner filled first, then a half-latched pair is completed,
			// and only with nothing active does LatchIsLeftOrRight(timeOfLastLatch) choose.
			if (apL.lockedTarget != null && !apR.isLatching)
			{
				latchingFingerR = _touch.fingerId;
				apR.isLatching = true;
			}
			else if (apR.lockedTarget != null && !apL.isLatching)
			{
				latchingFingerL = _touch.fingerId;
				apL.isLatching = true;
			}
			else if (apL.isLatching && !apR.isLatching)
			{
				latchingFingerR = _touch.fingerId;
				apR.isLatching = true;
			}
			else if (apR.isLatching && !apL.isLatching)
			{
				latchingFingerL = _touch.fingerId;
				apL.isLatching = true;
			}
			else if (!apL.isLatching && !apR.isLatching)
			{
				if (LatchIsLeftOrRight(timeOfLastLatch))
				{
					latchingFingerL = _touch.fingerId;
					apL.isLatching = true;
				}
				else
				{
					latchingFingerR = _touch.fingerId;
					apR.isLatching = true;
				}
			}
		}
	}

	/// <summary>
	/// The checks are independent because one finger can be the hold-shoot finger and a latching
	/// finger at once.
	/// </summary>
	private void EndTouch(Touch _touch)
	{
		if (holdShootFingerId == _touch.fingerId)
		{
			holdShootFingerId = -1;
			if (isHoldShoot)
			{
				StartCoroutine("HoldShoot", 1);
			}
		}
		if (isUsePickPositionMove)
		{
			PickPositionToMove(_touch.position);
			apL.isLatching = false;
			apR.isLatching = false;
		}
		if (latchingFingerL == _touch.fingerId)
		{
			latchingFingerL = -1;
			apL.isLatching = false;
			timeOfLastLatch = Time.time;
		}
		if (latchingFingerR == _touch.fingerId)
		{
			latchingFingerR = -1;
			apR.isLatching = false;
			timeOfLastLatch = Time.time;
		}
		// Releasing the grenade finger throws at the release point; grenadesCount was checked when
		// the aim started in NewTouch.
		if (latchingFingerGrenade == _touch.fingerId)
		{
			latchingFingerGrenade = -1;
			SetFragMode(false);
			if (mySBPC.GetComponent<SBPC_test>() != null)
			{
				StartPlaceClaymore();
			}
			else
			{
				StartFragReal(_touch.position);
			}
		}
	}

	/// <summary>
	/// Frees both latching sides and, if a grenade is being aimed, throws it at (wi, hei).
	/// </summary>
	private void CancelAllTouch()
	{
		if (latchingFingerL != -1)
		{
			latchingFingerL = -1;
			apL.isLatching = false;
			timeOfLastLatch = Time.time;
		}
		if (latchingFingerR != -1)
		{
			latchingFingerR = -1;
			apR.isLatching = false;
			timeOfLastLatch = Time.time;
		}
		if (latchingFingerGrenade != -1)
		{
			latchingFingerGrenade = -1;
			SetFragMode(false);
			StartFragReal(new Vector3(wi, hei));
		}
	}

	/// <summary>
	/// Zones are squares sized from the screen width, using Unity's bottom-left screen origin. On
	/// 1920 px the bottom-left zone is 480 px wide, the bottom-right 384 px, and each top corner
	/// 153.6 px (top-right starts at x = 1766.4). Returned values: 10 while a menu is open, 6
	/// top-right, 7 top-left, 1 bottom-left, 2 bottom-right, 0 elsewhere.
	/// </summary>
	public byte WhatZoneInTouchScreen(Vector2 _touchPosition)
	{
		int width = Screen.width;
		int height = Screen.height;
		Rect bottomLeftRect = new Rect(0f, 0f, width * 0.25f, width * 0.25f);
		Rect bottomRightRect = new Rect(width * 1f - width * 0.2f, height * 0f, width * 0.2f, width * 0.2f);
		Rect topRightRect = new Rect(width * 1f - width * 0.04f - width * 0.04f, height * 1f - width * 0.04f - width * 0.04f, width * 0.08f, width * 0.08f);
		Rect topLeftRect = new Rect(width * 0f + width * 0.04f - width * 0.04f, height * 1f - width * 0.04f - width * 0.04f, width * 0.08f, width * 0.08f);
		if (pauseMenuState != -1 || gameOverMenuState != -1)
		{
			return 10;
		}
		if (topRightRect.Contains(_touchPosition))
		{
			return 6;
		}
		if (topLeftRect.Contains(_touchPosition))
		{
			return 7;
		}
		// While a grenade finger is down, the bottom corners report 0 so they act as play area.
		if (bottomLeftRect.Contains(_touchPosition))
		{
			if (latchingFingerGrenade == -1)
			{
				return 1;
			}
			return 0;
		}
		if (bottomRightRect.Contains(_touchPosition))
		{
			if (latchingFingerGrenade == -1)
			{
				return 2;
			}
			return 0;
		}
		return 0;
	}
}
