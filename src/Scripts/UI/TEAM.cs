// Teams as Game numbers them: 1 the first (blue) player, 2 the second (red).
public static class TEAM
{
	public const int BLUE = 1;
}
