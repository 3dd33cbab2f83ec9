// Android Native plug-in stand-in (Google Play sign-in is not rebuilt): GooglePlayConnection signs in at once and answers on the next frame.
using System;
using UnityEngine;

public enum GP_ConnectionResultCode { SUCCESS = 0 }

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;
	public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	public bool IsConnected { get; private set; }

	public void connect()
	{
		if (IsConnected) return;
		IsConnected = true;
		// Real sign-in can fail; here it always succeeds, a frame later, with a fixed player.
		Later(() => {
			GooglePlayManager.instance.player = new GooglePlayerTemplate { playerId = "player-1", name = "Player" };
			GooglePlayConnectionResult result = new GooglePlayConnectionResult { code = GP_ConnectionResultCode.SUCCESS };
			ActionConnectionResultReceived(result);
			dispatch("connection_result_received", result);
			dispatch("player_connected");
		});
	}

	public void disconnect()
	{
		if (!IsConnected) return;
		IsConnected = false;
		Later(() => {
			GooglePlayManager.instance.player = null;
			dispatch("player_disconnected");
		});
	}
}
