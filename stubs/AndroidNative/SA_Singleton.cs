// Android Native plug-in stand-in (Google Play services are not rebuilt): SA_Singleton<T>, made on first use as a kept GameObject.
using System;
using System.Collections;
using UnityEngine;
using UnionAssets.FLE;

public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	// Not plug-in API: the services answer on the next frame, as the device's callbacks do.
	protected void Later(Action answer) { StartCoroutine(NextFrame(answer)); }

	IEnumerator NextFrame(Action answer)
	{
		yield return null;
		answer();
	}
}
