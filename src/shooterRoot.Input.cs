using System.Collections;
using InControl;
using UnityEngine;

public partial class shooterRoot : MonoBehaviour
{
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
		if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Escape) || InControl.InputManager.ActiveDevice.Action3.WasPressed || InControl.InputManager.ActiveDevice.LeftBumper.WasPressed)
		{
			if (panel__Public.wigets[2].activeSelf)
			{
				isAutoPlaySkipping = true;
			}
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
					if (!(sneakCool == 1f))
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
		if (InControl.InputManager.ActiveDevice.Action4.WasPressed || InControl.InputManager.ActiveDevice.RightBumper.WasPressed)
		{
			if (panel__Public.wigets[2].activeSelf)
			{
				isAutoPlayAuto = !isAutoPlayAuto;
			}
			else
			{
				FragPosition = new Vector3((float)Screen.width * 0.5f - Input.mousePosition.x, (float)Screen.height * 0.5f - Input.mousePosition.y, 0f);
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
		if (Input.GetKeyDown(KeyCode.X))
		{
			ButtonHoldFire();
		}
	}

	private bool GrenadeByPad()
	{
		bool result = false;
		if (isFragMode)
		{
			float num = InControl.InputManager.ActiveDevice.LeftStickX + InControl.InputManager.ActiveDevice.RightStickX + InControl.InputManager.ActiveDevice.DPadX;
			float num2 = InControl.InputManager.ActiveDevice.LeftStickY + InControl.InputManager.ActiveDevice.RightStickY + InControl.InputManager.ActiveDevice.DPadY;
			if (num != 0f || num2 != 0f)
			{
				FragPosition.x += num * (float)Screen.height * Time.unscaledDeltaTime;
				FragPosition.y += num2 * (float)Screen.height * Time.unscaledDeltaTime;
			}
			if (InControl.InputManager.ActiveDevice.Action4.WasReleased || InControl.InputManager.ActiveDevice.RightBumper.WasReleased)
			{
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
					if (grenadesCount > 0)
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

	private IEnumerator RightPadUpdate()
	{
		while (true)
		{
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
				StartCoroutine("HoldShoot", 1);
			}
			if (isUsePickPositionMove)
			{
				PickPositionToMove(Input.mousePosition);
			}
			return;
		}
		apL.isLatching = false;
		apR.isLatching = false;
		if (isFragMode)
		{
			fragPoint = Frag(false, Input.mousePosition + FragPosition);
		}
		else if ((int)WhatZoneInTouchScreen(Input.mousePosition) >= 3)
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
				float axisRaw = InControl.InputManager.ActiveDevice.RightStickX;
				float axisRaw2 = InControl.InputManager.ActiveDevice.RightStickY;
				if (Input.GetMouseButtonDown(0) || axisRaw != 0f || axisRaw2 != 0f)
				{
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

	private void CameraControl()
	{
		if (cameraPivotisOutControlled)
		{
			return;
		}
		float num = Vector3.Distance(Camera.main.transform.position, transform_ShootPivot.position);
		Vector3 vector = Camera.main.WorldToScreenPoint(transform_ShootPivot.position);
		Vector2 vector2 = new Vector2(vector.x, vector.y);
		Ray ray = Camera.main.ScreenPointToRay(vector2);
		bool flag = false;
		if (Physics.Raycast(ray, num, layerMasks[8].value))
		{
			flag = true;
		}
		if (flag)
		{
			if (!cameraPivotMustRotateUp)
			{
				cameraPivotMustRotateUp = true;
				cameraPivotMustRotateDown = false;
				cameraPivotRotateSpeed = -10f;
			}
		}
		else
		{
			cameraPivotMustRotateUp = false;
		}
		Vector3 vector3 = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector2 vector4 = new Vector2(vector3.x, vector3.y);
		Ray ray2 = Camera.main.ScreenPointToRay(vector4);
		bool flag2 = true;
		if (Physics.Raycast(ray2, num, layerMasks[8].value))
		{
			flag2 = false;
		}
		if (flag2)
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
			if (cameraPivot.eulerAngles.x > 285f)
			{
				float num2 = (cameraPivotRotateSpeed = ((!(cameraPivotRotateSpeed > -30f)) ? (-30f) : (cameraPivotRotateSpeed - 20f * Time.deltaTime)));
				cameraPivot.Rotate(Vector3.right, num2 * Time.deltaTime);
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
		float num3 = 30f;
		if (cameraPivot.eulerAngles.x < 300f)
		{
			num3 = 30f;
		}
		else if (cameraPivot.eulerAngles.x < 305f)
		{
			num3 = 20f;
		}
		else if (cameraPivot.eulerAngles.x < 310f)
		{
			num3 = 10f;
		}
		else if (cameraPivot.eulerAngles.x < 315f)
		{
			num3 = 5f;
		}
		if (cameraPivot.eulerAngles.x < 315f)
		{
			float num2 = (cameraPivotRotateSpeed = ((!(cameraPivotRotateSpeed < num3)) ? num3 : (cameraPivotRotateSpeed + 20f * Time.deltaTime)));
			cameraPivot.Rotate(Vector3.right, num2 * Time.deltaTime);
		}
		else
		{
			cameraPivotRotateSpeed = 0f;
		}
	}

	private void CalculateTick()
	{
		float num = Time.deltaTime * 1000f;
		debug_heapOfDeltaTimes += num;
		debug_addCountOfDeltaTimes++;
		if (debug_addCountOfDeltaTimes >= 10)
		{
			debug_heapOfDeltaTimes *= 0.1f;
			debugMessage = ((int)debug_heapOfDeltaTimes).ToString();
			debug_heapOfDeltaTimes = 0f;
			debug_addCountOfDeltaTimes = 0;
		}
	}

	internal Vector3 SetDirection(Vector3 vector3, bool isXZ)
	{
		return theOne.SetDirection(vector3, isXZ);
	}

	public Vector3 DirectionToPlayer(Vector3 position)
	{
		return theOne.SetDirection(myTransform.position - position, true);
	}

	public float DistanceToPlayer(Vector3 position)
	{
		return Vector3.Distance(myTransform.position, position);
	}

	private Vector3 LinearPicking3(Vector2 originalScreenPoint)
	{
		Vector3 vector = Camera.main.WorldToScreenPoint(transform_ShootPivot.position);
		Vector2 vector2 = new Vector2(vector.x, vector.y);
		Vector2 vector3 = (originalScreenPoint - vector2).normalized * hei * 0.05f;
		for (int i = 3; i < 100; i++)
		{
			Vector2 vector4 = vector2 + vector3 * i;
			if (vector4.x < 0f)
			{
				break;
			}
			if (vector4.y < 0f)
			{
				break;
			}
			if (vector4.x > wi)
			{
				break;
			}
			if (vector4.y > hei)
			{
				break;
			}
			ShootableObject shootableObject = CheckShootableObject(vector4, false);
			if (shootableObject != null && !IsBlocked(shootableObject))
			{
				return shootableObject.MyShotPoint();
			}
		}
		for (int j = 3; j < 100; j++)
		{
			Vector2 vector5 = vector2 + vector3 * j;
			if (vector5.x < 0f)
			{
				break;
			}
			if (vector5.y < 0f)
			{
				break;
			}
			if (vector5.x > wi)
			{
				break;
			}
			if (vector5.y > hei)
			{
				break;
			}
			Ray ray = Camera.main.ScreenPointToRay(vector5);
			if (Physics.Raycast(ray, out var hitInfo, 50f, layerMasks[1].value))
			{
				return hitInfo.point;
			}
		}
		return Vector3.zero;
	}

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

	private Vector3 LinearPicking(Vector2 targetScreenPoint)
	{
		Vector3 vector = Camera.main.WorldToScreenPoint(rapvH.transform.parent.position);
		Vector2 vector2 = new Vector2(vector.x, vector.y);
		float num = Vector2.Distance(targetScreenPoint, vector2);
		if (num < hei * 0.07f)
		{
			timeOf_startWallMode = Time.time;
		}
		float num2 = hei * 0.05f;
		Vector2 vector3 = targetScreenPoint;
		for (float num3 = 0f; num3 < num; num3 += num2)
		{
			vector3 = Vector2.MoveTowards(targetScreenPoint, vector2, num3);
			ShootableObject shootableObject = CheckShootableObject(vector3, false);
			if (shootableObject != null && !IsBlocked(shootableObject))
			{
				return shootableObject.MyShotPoint();
			}
		}
		vector3 = vector2 + (targetScreenPoint - vector2).normalized * num2 * 3f;
		Ray ray = Camera.main.ScreenPointToRay(vector3);
		if (Physics.Raycast(ray, out var hitInfo, 500f, layerMasks[11].value))
		{
			return hitInfo.point;
		}
		return Vector3.zero;
	}

	private Vector3 LinearPicking2(Vector2 targetScreenPoint)
	{
		Vector3 vector = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector2 vector2 = new Vector2(vector.x, vector.y);
		float num = Vector2.Distance(targetScreenPoint, vector2);
		if (num < hei * 0.07f)
		{
			timeOf_startWallMode = Time.time;
		}
		float num2 = hei * 0.05f;
		Vector2 vector3 = targetScreenPoint;
		for (float num3 = 0f; num3 < num; num3 += num2)
		{
			vector3 = Vector2.MoveTowards(targetScreenPoint, vector2, num3);
			ShootableObject shootableObject = CheckShootableObject(vector3, false);
			if (shootableObject != null && !IsBlocked(shootableObject))
			{
				return shootableObject.MyShotPoint();
			}
		}
		vector3 = vector2 + (targetScreenPoint - vector2).normalized * num2 * 3f;
		Ray ray = Camera.main.ScreenPointToRay(vector3);
		if (Physics.Raycast(ray, out var hitInfo, 500f, layerMasks[12].value))
		{
			return hitInfo.point + new Vector3(0f, 1.5f, 0f);
		}
		return Vector3.zero;
	}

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
		if (mySBPC.GetComponent<SBPC_Kali>() != null)
		{
			if (apL.lockedTarget == null && apR.lockedTarget == null)
			{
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
			float val = DistanceToPlayer(target.MyShotPoint());
			float num = mySBPC.GetComponentInChildren<Gun>().fineDistance;
			holdShootDistanceFactor = Mathf.Max(val - num + 1f, 1f);
		}
	}

	internal bool CheckInScreen(Vector3 point, float spacing)
	{
		bool result = false;
		Vector3 vector = Camera.main.WorldToViewportPoint(point);
		if (vector.x > 0f - spacing && vector.x < 1f + spacing && vector.y > 0f - spacing && vector.y < 1f + spacing && vector.z > 0f)
		{
			result = true;
		}
		return result;
	}

	private IEnumerator HoldShoot(float duration)
	{
		isHoldShoot = false;
		if (!(holdShootRate <= 0.4f))
		{
			isHoldShootDamage = true;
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
		if (Physics.Raycast(ray, out var hitInfo, 40f, layerMasks[7].value) && hitInfo.collider.gameObject.layer == 20)
		{
			pickMoveDirection = hitInfo.point - myTransform.position;
			pickMoveDirection.y = 0f;
			pickMoveTime = Time.time + pickMoveDirection.magnitude * 0.3f;
			pickMoveDirection.Normalize();
		}
	}

	private Vector3 GetRealMoveDirection(Vector2 screenPoint)
	{
		Vector3 vector = Camera.main.WorldToScreenPoint(base.transform.position);
		Vector2 vector2 = new Vector2(vector.x, vector.y);
		Vector2 vector3 = screenPoint * 10f + vector2;
		Vector3 vector4 = Vector3.zero;
		Vector3 zero = Vector3.zero;
		Ray ray = Camera.main.ScreenPointToRay(vector2);
		if (Physics.Raycast(ray, out var hitInfo, 50f, layerMasks[12].value))
		{
			vector4 = hitInfo.point;
		}
		Ray ray2 = Camera.main.ScreenPointToRay(vector3);
		if (Physics.Raycast(ray2, out var hitInfo2, 50f, layerMasks[12].value))
		{
			zero = hitInfo2.point;
		}
		Vector3 result = zero - vector4;
		return result.normalized;
	}

	private void NewTouch(Touch _touch)
	{
		timesOfLastNewTouches[_touch.fingerId] = Time.time;
		int num = WhatZoneInTouchScreen(_touch.position);
		if (num == 6)
		{
			if (latchingFingerGrenade == -1 && !isShootDisabledC && grenadesCount > 0)
			{
				latchingFingerGrenade = _touch.fingerId;
				FragPosition = new Vector3(0f, 0f, 0f);
				SetFragMode(true);
			}
			return;
		}
		if (num != 0 || isFragMode)
		{
			return;
		}
		LockOn(CheckShootableObject(_touch.position, true));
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
		else if (!(apL.lockedTarget != null && apR.lockedTarget != null) && (!(apL.lockedTarget != null) || !apR.isLatching) && (!(apR.lockedTarget != null) || !apL.isLatching) && (!apL.isLatching || !apR.isLatching))
		{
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

	public byte WhatZoneInTouchScreen(Vector2 _touchPosition)
	{
		int width = Screen.width;
		int height = Screen.height;
		Rect rect = new Rect(0f, 0f, (float)width * 0.25f, (float)width * 0.25f);
		Rect rect2 = new Rect((float)width * 1f - (float)width * 0.2f, (float)height * 0f, (float)width * 0.2f, (float)width * 0.2f);
		Rect rect3 = new Rect((float)width * 1f - (float)width * 0.04f - (float)width * 0.04f, (float)height * 1f - (float)width * 0.04f - (float)width * 0.04f, (float)width * 0.08f, (float)width * 0.08f);
		Rect rect4 = new Rect((float)width * 0f + (float)width * 0.04f - (float)width * 0.04f, (float)height * 1f - (float)width * 0.04f - (float)width * 0.04f, (float)width * 0.08f, (float)width * 0.08f);
		if (pauseMenuState != -1 || gameOverMenuState != -1)
		{
			return 10;
		}
		if (rect3.Contains(_touchPosition))
		{
			return 6;
		}
		if (rect4.Contains(_touchPosition))
		{
			return 7;
		}
		if (rect.Contains(_touchPosition))
		{
			if (latchingFingerGrenade == -1)
			{
				return 1;
			}
			return 0;
		}
		if (rect2.Contains(_touchPosition))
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
