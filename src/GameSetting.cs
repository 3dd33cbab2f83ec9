/// <summary>
/// Game settings: the scenes the code tests by name.
/// </summary>
public class GameSetting {

	public enum Level {
		PvP,
		Up002
	}
}
