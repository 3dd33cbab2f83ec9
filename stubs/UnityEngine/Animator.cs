// Unity engine stand-in: Animator (parameters, speed, and the clip events of its controller's states) and Animation (play state only).
using System.Collections.Generic;
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		// Not Unity API: the controller's states as the prefab describes them (the first that holds plays).
		public AnimatorState[] states = new AnimatorState[0];
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		AnimatorState state;
		float stateTime;

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }

		// After Update and its coroutines, every enabled animator on an active object moves on by the
		// frame's time times its speed; a disabled one stops and starts its state over when enabled.
		static Animator()
		{
			Host.AnimationStep += () =>
			{
				foreach (GameObject go in Host.Scene())
					foreach (Component c in go.components.ToArray())
					{
						Animator a = c as Animator;
						if (a == null || a.destroyed) continue;
						if (a.enabled && go.activeInHierarchy) a.Step(Time.deltaTime * a.speed);
						else a.state = null;
					}
			};
		}

		// A change of state starts the new one at 0; each event whose time the step reaches (0 on the
		// first step) is sent to this object, once a loop in a looping state.
		void Step(float dt)
		{
			AnimatorState s = null;
			foreach (AnimatorState st in states)
				if (s == null && GetInteger(st.ifInt) == st.equals && (st.ifFloat == null || GetFloat(st.ifFloat) > st.over)) s = st;
			if (s != state) { state = s; stateTime = 0f; }
			if (s == null) return;
			float from = stateTime;
			stateTime += dt;
			foreach (AnimationEvent e in s.events)
			{
				double n = s.loop ? System.Math.Ceiling((stateTime - e.time) / s.length) - System.Math.Ceiling((from - e.time) / s.length) : from <= e.time && e.time < stateTime ? 1 : 0;
				for (int i = 0; i < n && !destroyed; i++) go.SendMessage(e.functionName);
			}
		}
	}

	// Not Unity API: a state of the animator's controller, which plays while its int parameter equals
	// `equals` and its float parameter (if named) is over `over`; its clip lasts `length`, loops or holds.
	public class AnimatorState
	{
		public string ifInt, ifFloat;
		public int equals;
		public float over, length;
		public bool loop;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	// A clip's event: the method sent to the animator's object at `time` into the clip.
	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;

		public bool Play() { isPlaying = true; return true; }
	}
}
