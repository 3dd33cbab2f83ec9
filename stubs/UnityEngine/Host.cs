// Unity engine stand-in: the host's side (not Unity API): the frame loop, the scene's objects and the run's settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<GameObject> scene = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string root;

		// Builds a loaded scene's objects; called by Application.LoadLevel(Async) between the old scene's end and OnLevelWasLoaded.
		public static Action<string> OnSceneLoad;
		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }
		// Runs after each FixedUpdate step (for the physics stand-ins).
		internal static event Action FixedStep;
		// Runs after Update and its coroutines (for the animators).
		internal static event Action AnimationStep;

		// The folder holding Game.csproj, found by walking up from the base directory.
		public static string ProjectRoot
		{
			get
			{
				for (string d = AppContext.BaseDirectory; root == null && d != null; d = Path.GetDirectoryName(d))
					if (File.Exists(Path.Combine(d, "Game.csproj"))) root = d;
				return root;
			}
			set { root = value; }
		}

		// PlayerPrefs' file: one per process unless the host names another.
		public static string PrefsPath = Path.Combine(Path.GetTempPath(), "GamePlayerPrefs" + System.Environment.ProcessId + ".json");
		// Whether Reset keeps that file, as a device keeps its PlayerPrefs between runs (the start); otherwise each Reset is a fresh device (the tests).
		public static bool KeepPrefs;

		// Ends every object at once (no messages) and sets the clock, input (gamepad too), prefs (unless kept), level,
		// settings and the Android plug-in's event subscribers back.
		public static void Reset()
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene.Clear();
			destroyQueue.Clear();
			OnSceneLoad = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Screen.SetSize(1280, 720);
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			QualitySettings.Reset();
			Random.seed = 0;
			GUI.Reset();
			AudioListener.volume = 1f;
			Cloud.Analytics.UnityAnalytics.appId = null;
			Cloud.Analytics.UnityAnalytics.events.Clear();
			GL.invertCulling = false;
			RenderSettings.fogColor = Color.gray;
			InControl.InputManager.Reset();
			AndroidNativeHost.Reset();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
		public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / Time.frame - 1e-4)); }

		// One frame in Unity's order.
		static void Frame()
		{
			Time.frameCount++;
			Time.now += Time.frame * Time.timeScale;
			Time.unscaledNow += Time.frame;
			Input.NextFrame();
			foreach (MonoBehaviour mb in Live(false))
				if (!mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-9)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Pass("FixedUpdate");
				if (FixedStep != null) FixedStep();
				Resume(1);
				Time.inFixedStep = false;
			}
			Pass("Update");
			foreach (GameObject go in Scene())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					foreach (KeyValuePair<string, float> i in mb.invokes.ToArray())
						if (Time.time >= i.Value && !mb.destroyed) { mb.invokes.Remove(i); Send(mb, i.Key); }
				}
			Resume(0);
			if (AnimationStep != null) AnimationStep();
			Pass("LateUpdate");
			foreach (GameObject go in Scene())
				if (go.activeInHierarchy && go.camera != null && go.camera.enabled) go.camera.Render();
			Pass("OnGUI");
			Resume(2);
			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue[i].Value <= Time.time) { Object o = destroyQueue[i].Key; destroyQueue.RemoveAt(i--); DestroyNow(o); }
			Application.LoadPending();
		}

		static bool Live(MonoBehaviour mb) { return mb.enabled && mb.awoken && !mb.destroyed && mb.go.activeInHierarchy; }

		static List<MonoBehaviour> Live(bool startedOnly)
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject go in Scene())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && Live((MonoBehaviour)c) && (!startedOnly || ((MonoBehaviour)c).started)) r.Add((MonoBehaviour)c);
			return r;
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour mb in Live(true))
				if (Live(mb)) Send(mb, message);
		}

		static void Resume(int phase)
		{
			foreach (GameObject go in Scene())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour)
							foreach (Coroutine r in ((MonoBehaviour)c).routines.ToArray())
								if (!r.done && r.Ready(phase) && go.activeInHierarchy) r.Step();
		}

		internal static void Register(GameObject go) { scene.Add(go); }
		internal static GameObject[] Scene() { scene.RemoveAll(g => g.destroyed); return scene.ToArray(); }

		// Awake, then OnEnable, for a component added to an active object.
		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, "OnEnable");
		}

		// A subtree that became active: Awake for new behaviours, OnEnable for enabled ones.
		internal static void Activate(Transform t)
		{
			if (!t.gameObject.activeFlag) return;
			foreach (Component c in t.gameObject.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !t.gameObject.activeInHierarchy) continue;
				if (!mb.awoken) Awake(mb);
				else if (mb.enabled) Send(mb, "OnEnable");
			}
			foreach (Transform child in t.children.ToArray()) Activate(child);
		}

		// A subtree that became inactive: OnDisable, and its coroutines stop (children already inactive are left as they are).
		internal static void Deactivate(Transform t)
		{
			foreach (Component c in t.gameObject.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.awoken) continue;
				mb.StopAllCoroutines();
				if (mb.enabled) Send(mb, "OnDisable");
			}
			foreach (Transform child in t.children.ToArray())
				if (child.gameObject.activeFlag) Deactivate(child);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				DestroyTree(go.transform, go.activeInHierarchy);
				return;
			}
			Component c = o as Component;
			if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			if (c != null)
			{
				End(c, c.go.activeInHierarchy);
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void DestroyTree(Transform t, bool active)
		{
			active = active && t.gameObject.activeFlag;
			foreach (Component c in t.gameObject.components.ToArray()) End(c, active);
			foreach (Transform child in t.children.ToArray()) DestroyTree(child, active);
			t.gameObject.destroyed = true;
		}

		static void End(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed)
			{
				mb.StopAllCoroutines();
				if (active && mb.enabled) Send(mb, "OnDisable");
				Send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// Destroys every root object not kept by DontDestroyOnLoad.
		internal static void EndScene()
		{
			foreach (GameObject go in Scene())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
		}

		internal static void LevelWasLoaded(int level)
		{
			foreach (GameObject go in Scene())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						MethodInfo m = c is MonoBehaviour ? Method(c.GetType(), "OnLevelWasLoaded") : null;
						if (m != null && Live((MonoBehaviour)c)) Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { level });
					}
		}

		// A message method by name, private ones and base classes' too (null if none).
		internal static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return byName[name] = m;
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = Method(mb.GetType(), message);
			if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
		}

		// Calls a message; a returned enumerator runs as a coroutine; an exception is logged, as in Unity.
		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			if (r is IEnumerator && !c.destroyed) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
		}

		// A message argument or a prefab value to the parameter's type (numbers, enums, implicit conversions).
		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			foreach (MethodInfo op in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
				if (op.Name == "op_Implicit" && op.ReturnType == type)
				{
					Type from = op.GetParameters()[0].ParameterType;
					if (from != type) try { return op.Invoke(null, new object[] { Convert(value, from) }); } catch (Exception) { }
				}
			return value;
		}
	}
}
