/// <summary>
/// The match itself in the autosave; WeatherController turns actualWeather and selectTheme back
/// from enum names.
/// </summary>
public class SavedGame
{
	public int gameType;
	public int turn;
	public int lastTurnPlayer;
	public int levelIndex;
	public int goalIndex;
	public int myFaction;
	public int enemyFaction;
	public string savedMap;
	public string actualWeather;
	public string selectTheme;
}
