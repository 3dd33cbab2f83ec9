// Android Native plug-in stand-in (Google Play saved games are not rebuilt): GooglePlaySavedGamesManager keeps snapshots in memory and answers on the next frame.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GP_SnapshotMeta
{
	public string Title, Description;
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public byte[] bytes = new byte[0];

	public string stringData { get { return Encoding.UTF8.GetString(bytes); } set { bytes = Encoding.UTF8.GetBytes(value); } }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(GP_GamesStatusCodes code, GP_Snapshot snapshot) : base(code) { Snapshot = snapshot; }
}

public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot, ConflictingSnapshot;

	public void Resolve(GP_Snapshot snapshot) { GooglePlaySavedGamesManager.instance.Store(snapshot, GooglePlaySavedGamesManager.ActionGameSaveLoaded); }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static Action ActionNewGameSaveRequest = delegate { };
	public static Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
	public static Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static Action<GP_SnapshotConflict> ActionConflict = delegate { };

	public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();
	readonly Dictionary<string, GP_Snapshot> saved = new Dictionary<string, GP_Snapshot>();

	// The cover image is not kept: only the texts and the data are.
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long playedTime)
	{
		// playedTime is ignored as well, whereas Google Play keeps a played time in the snapshot's
		// metadata.
		GP_Snapshot s = new GP_Snapshot { stringData = spanshotData };
		s.meta = new GP_SnapshotMeta { Title = name, Description = description, LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
		Store(s, ActionGameSaveResult);
	}

	internal void Store(GP_Snapshot s, Action<GP_SpanshotLoadResult> answer)
	{
		GP_SpanshotLoadResult result = new GP_SpanshotLoadResult(GooglePlayManager.Status(), s);
		// Saving under a title already stored replaces it outright; unlike Google Play, no save
		// here ever leads to a conflict on its own.
		if (result.isSuccess) saved[s.meta.Title] = s;
		Later(() => answer(result));
	}

	public void LoadAvailableSavedGames()
	{
		GooglePlayResult result = new GooglePlayResult(GooglePlayManager.Status());
		if (result.isSuccess)
		{
			AvailableGameSaves = new List<GP_SnapshotMeta>();
			foreach (GP_Snapshot s in saved.Values) AvailableGameSaves.Add(s.meta);
		}
		Later(() => ActionAvailableGameSavesLoaded(result));
	}

	public void LoadSpanshotByName(string name)
	{
		GP_Snapshot s;
		GP_GamesStatusCodes code = GooglePlayManager.Status();
		if (!saved.TryGetValue(name, out s) && code == GP_GamesStatusCodes.STATUS_OK) code = GP_GamesStatusCodes.STATUS_SNAPSHOT_NOT_FOUND;
		GP_SpanshotLoadResult result = new GP_SpanshotLoadResult(code, s);
		Later(() => ActionGameSaveLoaded(result));
	}

	// Not plug-in API: the host raises a conflict between two versions of a save; Resolve keeps the chosen one and answers as a load.
	public void RaiseConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
	{
		ActionConflict(new GP_SnapshotConflict { Snapshot = snapshot, ConflictingSnapshot = conflictingSnapshot });
	}
}
