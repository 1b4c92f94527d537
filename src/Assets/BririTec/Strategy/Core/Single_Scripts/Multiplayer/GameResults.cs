/// <summary>
/// Holds one match result: the BattlePlayer stored as the winner.
/// </summary>
public class GameResults
{
	public BattlePlayer winner;
}
