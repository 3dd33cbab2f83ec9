/*
 * Turns frame events into player effects: WalkSound plays a footstep and may widen the noise
 * radius, while the melee and dash methods only log and write a numeric code into the shared
 * shooterRoot's MeleeEvent.
 */
using UnityEngine;

public class ActionEvent : MonoBehaviour {

	private shooterRoot shrt;
	private float preventInterfere;

	void Start () 
	{
		preventInterfere = 0.0f;
		shrt = theOne.oneThis.oneShooterRoot;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void WalkSound()
	{
		if(Time.time < (preventInterfere) || shrt.moveSpeed < 1) return;

		float range = 0.0f;
		range = ( 0.5f + (float)theOne.oneThis.oneShooterRoot.moveSpeed/10.0f );

		// Volume grows with speed but is capped, e.g. speed 2 gives 0.7, while speed 5 gives 1.0
		// and is clamped to 0.75.
		if(range > 0.75f) range = 0.75f;

		shrt.myAudio_effect.PlayOneShot(shrt.audioClips[0], range);
		preventInterfere = Time.time + 0.1f;

		if(shrt.mySBPC != null)
		{
			float dev = shrt.moveSpeed * 1.5f;
			
			// Only raises the noise range and never lowers it; speed 2 makes it at least 3.
			if((float)shrt.wannaNoiseRange < dev ) shrt.wannaNoiseRange = dev;
		}
	}

	public void MeleeA(){
		Debug.Log("MeleeA");

		shrt.MeleeEvent = 1;
	}
	public void MeleeB(){
		Debug.Log("MeleeB");

		shrt.MeleeEvent = 2;		// Blow at the air
	}
	public void MeleeC(){
		Debug.Log("MeleeC");
		shrt.MeleeEvent = 3;		// ShieldBreak
	}

	public void MeleeD1(){	// Nothing
		Debug.Log("MeleeD1");
	}
	public void MeleeD2(){	// Nothing
		Debug.Log("MeleeD2");
	}
	public void MeleeD3(){	// Nothing
		Debug.Log("MeleeD3");
	}

	public void DashAttack(){
		Debug.Log("DashAttack");
		shrt.MeleeEvent = 10;		// Dash
	}
	public void DashAttackShort(){
		Debug.Log("DashAttackShort");
		shrt.MeleeEvent = 11;		// Dash Short
	}
}
