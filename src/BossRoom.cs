/*
 * Keeps one of the room variants, a random one in Abyss mode and otherwise the last in the array,
 * and destroys all the others.
 */
using UnityEngine;
using System;

public class BossRoom : MonoBehaviour {

	public GameObject[] sets;
	public static string setName;

	// Use this for initialization
	void Start(){

		int rand=UnityEngine.Random.Range(0, sets.Length);

		if( theOne.oneThis.oneShooterRoot.GameMode != shooterRoot.ENUMgameMode.Abyss)
		{
			rand = sets.Length-1;
		}
		
		for(int i=0; i<sets.Length; i++){ if(i==rand){ // set activited
				sets[i].SetActive(true);
			}else{		// set destoryed
				UnityEngine.Object.Destroy(sets[i]);
			}
		}
	}
}
