// Unity engine stand-in: MonoBehaviour, coroutines and their yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

		internal void Reset()
		{
			awoken = started = false;
			routines = new List<Coroutine>();
			invokes = new List<KeyValuePair<string, float>>();
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.Method(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			ParameterInfo[] ps = m.GetParameters();
			return Start((IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new object[] { Host.Convert(value, ps[0].ParameterType) }), methodName);
		}
		Coroutine Start(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this, methodName = methodName };
			if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); c.done = true; return c; }
			routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in routines.ToArray()) if (c.routine == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }
	}

	public class YieldInstruction
	{
		// Host side (not Unity API): true while a coroutine that yielded this must keep waiting.
		internal virtual bool KeepWaiting() { return false; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int yieldFrame;
		internal Coroutine waiter;

		internal override bool KeepWaiting() { return !done; }

		internal void Stop() { done = true; owner.routines.Remove(this); }

		// Runs the routine to its next yield; an exception ends it and is logged, as in Unity.
		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogException(e); more = false; }
			if (!more || done)
			{
				bool ended = !done;
				Stop();
				// A routine waiting on this one goes on at once, as in Unity.
				if (ended && waiter != null && !waiter.done && waiter.wait == this) waiter.Step();
				return;
			}
			wait = routine.Current;
			if (wait is Coroutine) ((Coroutine)wait).waiter = this;
			yieldFrame = Time.frameCount;
			if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
		}

		// Whether the routine resumes in this phase of the frame (0 after Update, 1 after FixedUpdate, 2 at the end).
		internal bool Ready(int phase)
		{
			if (wait is WaitForFixedUpdate) return phase == 1;
			if (wait is WaitForEndOfFrame) return phase == 2;
			if (phase != 0) return false;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (yieldFrame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			// Any other value resumes the next frame, an IEnumerator included; Unity would instead
			// run a yielded IEnumerator as a nested coroutine and wait for it to finish.
			return !(wait is YieldInstruction) || !((YieldInstruction)wait).KeepWaiting();
		}
	}
}
