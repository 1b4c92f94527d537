// The game-type codes of Statics.GetGameType(): 0 campaign, 1 hot-seat, 2 online, 3 champion (hot-seat maps against the AI).
public static class GameType
{
	public const int Campaign = 0;
	public const int SinglePlayer = 0;
	public const int SINGLE_PLAYER = 0;
	public const int OFFLINE_PLAYER = 1;
	public const int ONLINE = 2;
	public const int Championship = 3;
	public const int Multiplayer = 3;	// the AI ends its turn through Game, not CampaignGame
	public const int PASS_N_PLAY = 3;	// the human second player gives way to the champion AI
}
