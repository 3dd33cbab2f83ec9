/*
 * Moves a point that a mob or bot looks at. For a PvPBot parent, the point jumps to the bot's
 * target once its retarget time has passed. For a Mob, currentAPState chooses a tracking position
 * each frame: the target, the destination, or randomized search offsets around the body. The point
 * snaps there when the chosen speed is above 10 and lerps otherwise. LateUpdate then copies the
 * position into the head look controller, or into the bot's three look components.
 */
using UnityEngine;

public class AimPointOfMob : MonoBehaviour {

	private HeadLookController myHeadLookController;
	private Mob myMob;

	/// <summary>
	/// Set by other code. Values outside the switch log "error", and the point lerps toward the
	/// zero vector.
	/// </summary>
	internal APState currentAPState;
	
	/// <summary>
	/// Rises 10 per second while below 10, so from 0 it reaches 10 after about a second and may
	/// overshoot slightly.
	/// </summary>
	internal float moveSpeed;
	
	private Vector3 moveDirection;
	
	/// <summary>
	/// The predicted point for short locks. Update declares a local of the same name, so only
	/// this.trackingPosition reaches the field.
	/// </summary>
	private Vector3 trackingPosition;

	/// <summary>
	/// Until this time, toTarget follows the target exactly at speed 8.
	/// </summary>
	private float timeTo_stopSuperTracking;

	/// <summary>
	/// timeToCheck paces the search re-rolls and is shared by every search state; timeToCheckB
	/// paces the toTarget refresh.
	/// </summary>
	private float timeToCheck;
	private float timeToCheckB;
	/// <summary>
	/// relativePosition is the body-relative offset for searchSlow and search. randomFactor is the
	/// sideways offset for the forward and backward searches.
	/// </summary>
	private Vector3 relativePosition;
	private float randomFactor;
	
	private Vector3 offsetY;
	
	private PvPBot myPvPBot;

	internal enum APState {
		none = 0,
		toTarget = 1,
		toMeleeTarget = 7,
		toDestination = 2,
		searchSlow = 3,
		search = 4,
		searchForward = 5,
		searchBackward = 6,
		searchForwardSlow = 8
	}
	
	
	// Use this for initialization
	void Start () {
		
		// Both components are looked up on the parent, and the PvPBot branch takes precedence in
		// Start and Update.
		myPvPBot = transform.parent.GetComponent<PvPBot>();
		
		myMob = transform.parent.GetComponent<Mob>();
		
		if (myPvPBot!=null) {
			myPvPBot.myAimPointOfMob = this;
			
			// BEWARE WE HAVE TO MOVE OUT THIS BECAUSE pVPBOT has been dead throw this setviolenting...
			transform.parent = null;
			
		}
		else if (myMob!=null && myMob.myHeadLookController!=null) {
			
			myHeadLookController=myMob.myHeadLookController;
			
		}
	
		
     	// Adds one unit of height to every target point, so the aim sits above the pivot.
     	offsetY = Vector3.up*1f;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if ( myPvPBot!=null) {
			
			// Before the retarget time, or without a target, the point stays where it is.
			if (myPvPBot.myTarget!=null && Time.time > myPvPBot.timeTo_reTarget) {
				transform.position = myPvPBot.myTarget.position + offsetY;
			}
		}else if (myMob!=null ){
		
			if (moveSpeed<10) {
				moveSpeed+=10*Time.deltaTime;
			}
			
		    Vector3 trackingPosition = Vector3.zero;
			// Speed 4 applies to every state that does not set its own.
			float mySpeed = 4f;
			switch (currentAPState)
			{
				case APState.none:
					
					// Aims 2 units ahead and 1 unit up in the mob's local space; TransformPoint
					// applies the mob's scale as well.
					if (myMob!=null) {
						// because of damage has changed, we are force to face front with body if 
						trackingPosition = myMob.transform.TransformPoint(Vector3.forward*2f+offsetY);
					}
					break;
					
				case APState.toTarget:
				
					if (Time.time > timeToCheckB) {
					
						// The prediction refreshes at random intervals of 0.2 to 0.6 s rather than
						// every frame.
						timeToCheckB = Time.time+Random.Range(0.2f, 0.6f);
						
						// update tracking target
						moveDirection = ( myMob.theTarget.position+offsetY- transform.position).normalized;
						
						
						// Lock fraction. At a=0.8 the target is tracked exactly for 0.8 s. At
						// a=0.6, which is not above 0.6, the short-lock branch runs.
						float a = myMob.myGun.aimLockingTime/myMob.myGun.aimLockingTimeMax;
										
						
						if (a>0.6f) {
							
							
							// long lock
							timeTo_stopSuperTracking = Time.time+a;
							
						}else {
							
							// short lock
							float d = (1-a) * Random.Range(0.1f, 2.1f);
							
							this.trackingPosition= myMob.theTarget.position+offsetY+moveDirection*d;
							


							
							// Grants 0.2 s of exact tracking if none has occurred in the last
							// second and blind shooting has at least 0.8 s left.
							if (Time.time > timeTo_stopSuperTracking+1f && myMob.myGun.timeTo_stopBlindShooting > Time.time +0.8f) {
								// in case of start shooting to player's estimate position, we turn short super tracking

								
								timeTo_stopSuperTracking = Time.time+0.2f;
								
								
							}
							
						}
						
						
					
					}
					
					if (Time.time < timeTo_stopSuperTracking) {
						
						// super tracking mode						
						mySpeed = 8f;
						
						if (myMob!=null && myMob.theTarget!=null) {
							trackingPosition = myMob.theTarget.position+offsetY;
						}
					} else {
						
						// normal tracking mode
						trackingPosition = this.trackingPosition;
						
					}
					
					break;

				case APState.toMeleeTarget:
				

					if (myMob!=null && myMob.theTarget!=null) {
						trackingPosition = myMob.theTarget.position+offsetY;
					}
					// 11 exceeds the snap threshold of 10, so in melee the point sits on the
					// target every frame.
					mySpeed = 11f;
					
					break;
					
				case APState.toDestination:
					if (myMob!=null) {
						trackingPosition = myMob.theDestination+offsetY;
					}
					break;
				
				case APState.searchSlow:
					
				
					
					// One of eight compass offsets, each 2 units out, is drawn. It is taken only
					// if it lies within 3 units of the current offset; otherwise the draw is
					// retried next frame. From the initial zero offset, (0,1,2) is sqrt(5)≈2.24
					// away and is accepted, while (2,1,2) is exactly 3 away and rejected.
					if (Time.time > timeToCheck) {

						Vector3 searchPosition =Vector3.zero;
						int randomI =Random.Range(0, 8);
						
						switch (randomI)
						{						
							case 0:
								searchPosition = new Vector3(0,0,2);
								break;
								
							case 1:
								searchPosition = new Vector3(0,0,-2);
								break;
								
							case 2:
								searchPosition = new Vector3(2,0,0);
								break;
								
							case 3:
								searchPosition = new Vector3(-2,0,0);
								break;
								
							case 4:
								searchPosition = new Vector3(2,0,2);
								break;
								
							case 5:
								searchPosition = new Vector3(-2,0,-2);
								break;
								
							case 6:
								searchPosition = new Vector3(2,0,-2);
								break;
								
							case 7:
								searchPosition = new Vector3(-2,0,2);
								break;
						}
						
						if (Vector3.Distance(relativePosition, searchPosition+offsetY)<3) {
							
							relativePosition = searchPosition+offsetY;
						
							timeToCheck = Time.time+myMob.preciseTimeToTurnSight;
							
						}
						
						
					
					}
					
					trackingPosition = myMob.transform.position+ relativePosition;
					// Speed 1 makes the slow search drift toward each new offset.
					mySpeed = 1f;
					
					break;
					
				case APState.search:
					
				
					
					if (Time.time > timeToCheck) {
						
						Vector3 searchPosition =Vector3.zero;
						int randomI =Random.Range(0, 8);
						

						switch (randomI)
						{						
							case 0:
								searchPosition = new Vector3(0,0,2);
								break;
								
							case 1:
								searchPosition = new Vector3(0,0,-2);
								break;
								
							case 2:
								searchPosition = new Vector3(2,0,0);
								break;
								
							case 3:
								searchPosition = new Vector3(-2,0,0);
								break;
								
							case 4:
								searchPosition = new Vector3(2,0,2);
								break;
								
							case 5:
								searchPosition = new Vector3(-2,0,-2);
								break;
								
							case 6:
								searchPosition = new Vector3(2,0,-2);
								break;
								
							case 7:
								searchPosition = new Vector3(-2,0,2);
								break;
						}
						
						if (Vector3.Distance(relativePosition, searchPosition+offsetY)<3) {
							
							relativePosition = searchPosition+offsetY;
						
							// Same acceptance rule as searchSlow, but the point holds for a random
							// 0.6 to 2.1 s at the default speed.
							timeToCheck = Time.time+Random.Range(0.6f, 2.1f);
							
						}
						
						
					
					}
					
					trackingPosition = myMob.transform.position+ relativePosition;
					
					break;
				
				case APState.searchForward:
					
					
					
					if (Time.time > timeToCheck) {
						
					
						// Seven outcomes over five values: -2 and 2 each have a 2/7 chance, and
						// -1, 0 and 1 each have 1/7.
						int randomI =Random.Range(0, 7);
						
						switch (randomI)
						{						
							
							case 0:
								randomFactor = -2f;
								break;								
							
							case 1:
								randomFactor = -2f;
								break;
								
							case 2:
								randomFactor = -1f;
								break;
								
							case 3:
								randomFactor = 0;
								break;
								
							case 4:
								randomFactor = 1f;
								break;
								
							case 5:
								randomFactor = 2f;
								break;
								
							case 6:
								randomFactor = 2f;
								break;
								
						}
						
						timeToCheck = Time.time+Random.Range(0.4f, 1.1f);
						
						
						}
					
					// A local point 2 units along +z, shifted sideways by randomFactor.
					trackingPosition = myMob.transform.TransformPoint(randomFactor, 0, 2f)+offsetY;
					
					break;
					
				case APState.searchForwardSlow:
					
					if (Time.time > timeToCheck) {
						
					
						// Chances are 2/7 for -1, 3/7 for 0 and 2/7 for 1. The point is raised by
						// 2 units instead of 1.
						int randomI =Random.Range(0, 7);
						
						switch (randomI)
						{						
							
							case 0:
								randomFactor = -1f;
								break;								
							
							case 1:
								randomFactor = -1f;
								break;
								
							case 2:
								randomFactor = 0;
								break;
								
							case 3:
								randomFactor = 0;
								break;
								
							case 4:
								randomFactor = 0;
								break;
								
							case 5:
								randomFactor = 1f;
								break;
								
							case 6:
								randomFactor = 1f;
								break;
								
						}
						
						timeToCheck = Time.time+ myMob.preciseTimeToTurnSight;
						
						
						}
					
					trackingPosition = myMob.transform.TransformPoint(randomFactor, 0, 2f)+offsetY*2f;
					
					break;
					
					
				case APState.searchBackward:
					
					
					
					if (Time.time > timeToCheck) {
						
					
						// Five equally likely half-unit steps from -1 to 1; the point is still 2
						// units along the mob's local +z.
						int randomI =Random.Range(0, 5);
						
						switch (randomI)
						{						
							
							case 0:
								randomFactor = -1f;
								break;								
							
							case 1:
								randomFactor = -0.5f;
								break;
								
							case 2:
								randomFactor = 0;
								break;
								
							case 3:
								randomFactor = 0.5f;
								break;
								
							case 4:
								randomFactor = 1f;
								break;
								
						}
						
						timeToCheck = Time.time+Random.Range(0.4f, 1.1f);
						
						
						}
					
					trackingPosition = myMob.transform.TransformPoint(randomFactor, 0, 2f)+offsetY;
					
					break;
				default:
					Debug.Log("error");
					break;
			}
			
			// mob move
			if (mySpeed>10) {
			
				transform.position = trackingPosition;
				
			} else {
				
				transform.position = Vector3.Lerp(transform.position, trackingPosition, mySpeed*Time.deltaTime);

			}
			
		}
	}
	
	
	void LateUpdate() {
		
		// While the point is within 1 unit of the mob's position, the look targets keep their
		// previous values.
		if (myMob!=null && Vector3.Distance(transform.position, myMob.transform.position)<1f) {
			return;
		}
		
		if (myHeadLookController!=null) {
		
			myHeadLookController.target = transform.position;
			
			
		}
		
		// A bot's head, left and right look components all receive the same point.
		if (myPvPBot!=null && myPvPBot.mySBPC!=null) {
			
			if (myPvPBot.mySBPC.myLookHead!=null) {
				
				myPvPBot.mySBPC.myLookHead.target = transform.position;
			}
			
			if (myPvPBot.mySBPC.myLookLeft != null) {
				
				myPvPBot.mySBPC.myLookLeft.target = transform.position;
				
			}
			
			if (myPvPBot.mySBPC.myLookRight != null) {
				
				myPvPBot.mySBPC.myLookRight.target = transform.position;
				
			}
			
			
			
		}
		
		
	}
	


}
