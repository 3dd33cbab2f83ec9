// Unity engine stand-in: Animator (parameters and speed only) and Animation (play state only).
using System.Collections.Generic;
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, int> ints = new Dictionary<string, int>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;

		public bool Play() { isPlaying = true; return true; }
	}
}
