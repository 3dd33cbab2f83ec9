// Android Native plug-in stand-in (Google Play services are not rebuilt): UnionAssets.FLE events, CEvent and EventDispatcher.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;

		public CEvent(string name, object data) { this.name = name; this.data = data; }
	}

	public class EventDispatcher : MonoBehaviour
	{
		readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

		public void addEventListener(string eventName, Action handler)
		{
			addEventListener(eventName, e => handler());
		}

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action<CEvent>>();
			listeners[eventName].Add(handler);
		}

		public void dispatch(string eventName, object data = null)
		{
			if (!listeners.ContainsKey(eventName)) return;
			CEvent e = new CEvent(eventName, data);
			foreach (Action<CEvent> handler in listeners[eventName].ToArray()) handler(e);
		}
	}
}
