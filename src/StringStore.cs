/*
 * Only holds a string array and a file name, with no logic of its own.
 */
using UnityEngine;

public class StringStore : MonoBehaviour {
	
	public string[] strings;
	public string fileName;
}
