// Android Native plug-in stand-in: the host's side (not plug-in API): drops every subscriber of the plug-in's static events, for Host.Reset.
public static class AndroidNativeHost
{
	public static void Reset()
	{
		GooglePlayConnection.ActionConnectionResultReceived = delegate { };
		GooglePlayManager.ActionAchievementUpdated = delegate { };
		GooglePlayManager.ActionAchievementsLoaded = delegate { };
		GooglePlayManager.ActionLeaderboardsLoaded = delegate { };
		GooglePlayManager.ActionScoreSubmited = delegate { };
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest = delegate { };
		GooglePlaySavedGamesManager.ActionGameSaveResult = delegate { };
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded = delegate { };
		GooglePlaySavedGamesManager.ActionGameSaveLoaded = delegate { };
		GooglePlaySavedGamesManager.ActionConflict = delegate { };
	}
}
