using System.Collections;
using UnityEngine;

/// <summary>
/// An altar held by chains, one per spawn gate (DestroyTriger). Each closed gate breaks its chain;
/// the altar goes when the last chain is gone.
/// </summary>
public class Altar : MonoBehaviour {

	public GameObject[] chains;

	public IEnumerator DoDo (int chainNum, float delay) {
		yield return new WaitForSeconds(delay);
		chains[chainNum].SetActive(false);
		for (int i = 0; i < chains.Length; i++) {
			if (chains[i].activeSelf) {
				yield break;
			}
		}
		Destroy(gameObject);
	}
}
