// Android Native plug-in stand-in (Android dialogs are not rebuilt): AndroidMessage logs its texts and is closed with its button on the next frame.
using System;
using UnityEngine;

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidMessage : MonoBehaviour
{
	public string title, message, ok;
	public Action OnComplete = delegate { };
	int shownFrame;

	public static AndroidMessage Create(string title, string message, string ok = "Ok")
	{
		AndroidMessage m = new GameObject("AndroidMessage").AddComponent<AndroidMessage>();
		m.title = title;
		m.message = message;
		m.ok = ok;
		m.shownFrame = Time.frameCount;
		Debug.Log("AndroidMessage: " + title + " | " + message + " [" + ok + "]");
		return m;
	}

	void Update()
	{
		if (Time.frameCount == shownFrame) return;
		Destroy(gameObject);
		OnComplete();
	}
}
