public static class GameTypes
{
	public const int Campaign = 0;
	public const int Online = 2;
}
