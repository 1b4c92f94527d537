public static class TestGameController
{
	public enum GameType
	{
		Online = 2,
	}
}
