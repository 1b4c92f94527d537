// The game-type codes of Statics.GetGameType(): 0 campaign, 1 hot-seat, 2 online, 3 champion (hot-seat maps against the AI).
public static class GameType
{
	public const int Campaign = 0;
	public const int OFFLINE_PLAYER = 1;
	public const int ONLINE = 2;
	/// <summary>
	/// Stored game types are compared against these ints, so the values must stay fixed.
	/// </summary>
	public const int Championship = 3;
}
