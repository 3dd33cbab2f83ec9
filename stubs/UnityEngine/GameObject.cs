// Unity engine stand-in: GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true, keepOnLoad, asset;
		Transform t;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (!withTransform) return;
			t = new Transform();
			t.go = this;
			components.Add(t);
			Host.Register(this);
		}

		public Transform transform { get { return t; } internal set { t = value; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && !asset && !destroyed && (t.parent == null || t.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (!was && activeInHierarchy) Host.Activate(t);
			else if (was && !activeInHierarchy) Host.Deactivate(t);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) Host.Awake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
			T[] r = new T[all.Length];
			Array.Copy(all, r, all.Length);
			return r;
		}
		Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			// A prefab counts as active when its own flag is set.
			if (includeInactive || (asset ? activeFlag : activeInHierarchy)) Collect(t, type, includeInactive, r);
			return r.ToArray();
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> r)
		{
			foreach (Component c in t.gameObject.components)
				if (type.IsInstanceOfType(c) && !c.destroyed) r.Add(c);
			foreach (Transform child in t.children)
				if (includeInactive || child.gameObject.activeFlag) Collect(child, type, includeInactive, r);
		}

		// Calls the named method, private ones too, on every MonoBehaviour of this object.
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour ? Host.Method(c.GetType(), methodName) : null;
					if (m == null || c.destroyed) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					Host.Call(c, m, ps.Length == 0 ? null : new object[] { Host.Convert(value, ps[0].ParameterType) });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Host.Scene())
			{
				if (!go.activeInHierarchy) continue;
				Transform x = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && x != null && x.name == path[i]) { x = x.parent; i--; }
				if (i < 0 && (x == null || !name.StartsWith("/"))) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag not defined in the project gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in Host.Scene())
				if (go.activeInHierarchy && go.tag == tag) r.Add(go);
			return r.ToArray();
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
