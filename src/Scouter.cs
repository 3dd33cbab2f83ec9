/*
 * Drags a scouting marker across the world XZ plane as a pointer moves from a screen anchor. Each
 * axis is clamped to ±7 units around myRect, and hitting an edge flashes that edge's widget.
 * Activate records the screen anchor and the world start, then enables the object. Non-tester
 * instances register with shrt and disable themselves after waiting one frame. The marker is
 * driven by the mouse or right stick off mobile and by a tracked finger on mobile; releasing the
 * input disables it.
 */
using UnityEngine;
using System.Collections;


using InControl;

public class Scouter : MonoBehaviour {
	
	public bool isTester;
	private shooterRoot shrt;

	Vector2 anchor;
	Vector2 Stick;
	Vector3 anchorB;
	
	public Transform myRect;
	
	internal int scoutTouchFingerId = -1;
	
	IEnumerator Start () {
		
		// Reading the shooter root waits one frame, and Update returns until shrt is set.
		yield return null;
		
		shrt = theOne.oneThis.oneShooterRoot;
		
		if (!isTester) {
			
			shrt.myScouter=this;
			
			gameObject.SetActive(false);
		}
		
	}
	
	void Update () {
		// Testers too wait here until Start has assigned shrt.
		if (shrt==null) {
			return;
		}
		
		Debug.Log("Scounter");
		
		if (!shrt.isMobilePlatform) {
			
			float stickAxisX =InputManager.ActiveDevice.RightStickX;
			float stickAxisY =InputManager.ActiveDevice.RightStickY;
			
			
			
			Debug.Log(stickAxisX+"."+stickAxisY);
			
			Vector2 stickDelta =InputManager.ActiveDevice.RightStick;
			// Full stick deflection adds 500 screen pixels per second to the accumulated Stick.
			stickDelta*=Time.deltaTime* 500f;
			
			Stick+=stickDelta;
		
			if (Input.GetMouseButton(0) || stickAxisX!=0 || stickAxisY!=0) {
			
				Vector2 pointer = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				// The anchor minus the pointer moves the marker opposite to the drag, plus the
				// accumulated stick travel.
				Vector2 offset = anchor - pointer + Stick;
				
				// The whole screen width maps to 20 world units; on a 1920-pixel screen, a
				// 96-pixel drag moves 1 unit.
				Vector3 worldOffset = new Vector3(offset.x, 0,offset.y)*20f/Screen.width;
				Vector3 alvo = anchorB + worldOffset;
				
				// Widgets 1 and 2 mark the low and high x edges, and widgets 0 and 3 the low and
				// high z edges.
				if (alvo.x<myRect.position.x-7) {
					alvo.x= myRect.position.x-7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[1].GetComponent<TweenAlpha>(),1f,0f,1f);
				} else if (alvo.x > myRect.position.x+7) {
					alvo.x = myRect.position.x+7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[2].GetComponent<TweenAlpha>(),1f,0f,1f);
				} 
				if (alvo.z<myRect.position.z-7) {
					alvo.z= myRect.position.z-7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[0].GetComponent<TweenAlpha>(),1f,0f,1f);
				} else if (alvo.z > myRect.position.z+7) {
					alvo.z = myRect.position.z+7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[3].GetComponent<TweenAlpha>(),1f,0f,1f);
				} 
				
				transform.position = alvo;
					

				
			}else {
			
				// Only the current stick axes are tested, so with the mouse up and the stick
				// centred the marker turns off even if Stick is nonzero.
				gameObject.SetActive(false);
				
			}
		}
		
		
		// mobile
		if (scoutTouchFingerId != -1) {
			// The touch is found by its finger id, as touch indexes shift when other fingers lift;
			// a finger no longer among the touches counts as cancelled.
			Touch t = new Touch { phase = TouchPhase.Canceled };
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch(i).fingerId == scoutTouchFingerId) t = Input.GetTouch(i);
			}
			
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				// disable
				scoutTouchFingerId = -1;
				gameObject.SetActive(false);
			} else {
			
				// Touch dragging uses the finger offset alone, without stick travel.
				Vector2 offset = anchor - t.position;
				
				Vector3 worldOffset = new Vector3(offset.x, 0,offset.y)*20f/Screen.width;
				Vector3 alvo = anchorB + worldOffset;
				
				if (alvo.x<myRect.position.x-7) {
					alvo.x= myRect.position.x-7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[1].GetComponent<TweenAlpha>(),1f,0f,1f);
				} else if (alvo.x > myRect.position.x+7) {
					alvo.x = myRect.position.x+7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[2].GetComponent<TweenAlpha>(),1f,0f,1f);
				} 
				if (alvo.z<myRect.position.z-7) {
					alvo.z= myRect.position.z-7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[0].GetComponent<TweenAlpha>(),1f,0f,1f);
				} else if (alvo.z > myRect.position.z+7) {
					alvo.z = myRect.position.z+7;
					shrt.SetTweenAlpha(shrt.jtjPanel.wigets[3].GetComponent<TweenAlpha>(),1f,0f,1f);
				} 
				
				transform.position = alvo;
			}
			
		}
		
		
	}
	
	public bool Activate(Vector2 screenPoint, Vector3 position) {
		
		// While a drag is active, new activations are refused and the current anchor is kept.
		if (gameObject.activeSelf) {
			return false;
		}
		
		
		anchor = screenPoint;
		anchorB = position;
		transform.position = position;
		
		gameObject.SetActive(true);
		
		return true;
		
		
	}
	
		public void OnEnable() {
		
		// Resets stick travel on each enable, so a new drag starts exactly at anchorB.
		Stick = Vector2.zero;
		
	}
	
}
