// Android Native plug-in stand-in (Google Play Games is not rebuilt): GooglePlayManager keeps unlocks, increments and scores and answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GP_GamesStatusCodes { STATUS_OK = 0, STATUS_CLIENT_RECONNECT_REQUIRED = 2, STATUS_SNAPSHOT_NOT_FOUND = 4000 }
public enum GPAchievementState { HIDDEN, REVEALED, UNLOCKED }
public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayResult
{
	public GP_GamesStatusCodes response;
	public string message;
	public bool isSuccess { get { return response == GP_GamesStatusCodes.STATUS_OK; } }

	public GooglePlayResult(GP_GamesStatusCodes code) { response = code; message = code.ToString(); }
}

public class GP_GamesResult : GooglePlayResult
{
	public string achievementId = "", leaderboardId = "";

	public GP_GamesResult(GP_GamesStatusCodes code) : base(code) { }
}

public class GooglePlayerTemplate
{
	public string playerId, name;
}

public class GPAchievement
{
	public string id;
	public GPAchievementState state = GPAchievementState.REVEALED;
	public int currentSteps;
}

public class GPScore
{
	public long score;
}

public class GPLeaderBoard
{
	public string id;
	public GPScore best;

	// The player's best score; the stand-in keeps one best for every time span and collection.
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection) { return best; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static Action<GP_GamesResult> ActionAchievementUpdated = delegate { };
	public static Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };
	public static Action<GooglePlayResult> ActionLeaderboardsLoaded = delegate { };
	public static Action<GP_GamesResult> ActionScoreSubmited = delegate { };

	public GooglePlayerTemplate player;
	public Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
	readonly Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();

	internal static GP_GamesStatusCodes Status() { return GooglePlayConnection.instance.IsConnected ? GP_GamesStatusCodes.STATUS_OK : GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED; }

	public GPAchievement GetAchievement(string id) { GPAchievement a; return achievements.TryGetValue(id, out a) ? a : null; }
	public GPLeaderBoard GetLeaderBoard(string id) { GPLeaderBoard b; return leaderBoards.TryGetValue(id, out b) ? b : null; }

	public void UnlockAchievementById(string id) { UpdateAchievement(id, 0); }
	public void IncrementAchievementById(string id, int steps) { UpdateAchievement(id, steps); }

	void UpdateAchievement(string id, int steps)
	{
		GP_GamesResult result = new GP_GamesResult(Status()) { achievementId = id };
		if (result.isSuccess)
		{
			if (!achievements.ContainsKey(id)) achievements[id] = new GPAchievement { id = id };
			// Only a zero-step call unlocks; unlike Google Play, reaching an incremental
			// achievement's total never unlocks it here.
			if (steps == 0) achievements[id].state = GPAchievementState.UNLOCKED;
			achievements[id].currentSteps += steps;
		}
		Later(() => ActionAchievementUpdated(result));
	}

	public void LoadAchievements()
	{
		// Nothing is fetched here: achievements holds only what this session unlocked or
		// incremented.
		GooglePlayResult result = new GooglePlayResult(Status());
		Later(() => ActionAchievementsLoaded(result));
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		GP_GamesResult result = new GP_GamesResult(Status()) { leaderboardId = leaderboardId };
		if (result.isSuccess)
		{
			if (!leaderBoards.ContainsKey(leaderboardId)) leaderBoards[leaderboardId] = new GPLeaderBoard { id = leaderboardId };
			GPLeaderBoard board = leaderBoards[leaderboardId];
			// A higher score always wins here, though a Google Play leaderboard may be set to rank
			// lower scores first.
			if (board.best == null || score > board.best.score) board.best = new GPScore { score = score };
		}
		Later(() => ActionScoreSubmited(result));
	}

	/// <summary>
	/// Both only log, where the plug-in opens Google Play's own screens.
	/// </summary>
	public void ShowAchievementsUI() { Debug.Log("Google Play: achievements UI (" + achievements.Count + " achievements)"); }
	public void ShowLeaderBoardById(string leaderboardId) { Debug.Log("Google Play: leaderboard UI " + leaderboardId); }
}
