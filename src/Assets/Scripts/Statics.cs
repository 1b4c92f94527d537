// The settings that one menu hands to the next scene: game type, factions, map spawn points, campaign and quest.
public static class Statics
{
	public static int prevControllerCount;

	// Tile indices of the two capitals on each multiplayer map (MP_*/CH_*, in MultiplayerMode's map order without
	// the "random" entry); the maps are grids of 20 tiles a row, numbered row by row.
	private static int[][] m_spawnPoints =
	{
		new int[] { 43, 276 },
		new int[] { 56, 263 },
		new int[] { 63, 256 },
		new int[] { 76, 243 },
		new int[] { 43, 276 },
		new int[] { 56, 263 },
		new int[] { 63, 256 },
		new int[] { 76, 243 },
	};

	private static int m_gameType;
	private static string[] m_playerFactions = { "France", "England" };
	private static int m_spawnPointIndex;
	private static int m_campaignIndex;
	private static int m_questIndex;
	private static int m_cameraIndex;

	public static void Initialize()
	{
		m_gameType = GameType.Campaign;
		m_playerFactions = new string[] { "France", "England" };
		m_spawnPointIndex = 0;
		m_campaignIndex = 0;
		m_questIndex = 0;
		m_cameraIndex = 0;
	}

	public static int GetGameType()
	{
		return m_gameType;
	}

	public static void SetGameType(int gameType)
	{
		m_gameType = gameType;
	}

	public static void SetPlayerFaction(int player, string faction)
	{
		// Only players 0 and 1 exist; any other index throws.
		m_playerFactions[player] = faction;
	}

	public static void SetSpawnPointIndex(int index)
	{
		// Must be 0 to 7, or GetSpawnPoints throws.
		m_spawnPointIndex = index;
	}

	public static int[] GetSpawnPoints()
	{
		// Returns the table's own array, so changing it changes later results.
		return m_spawnPoints[m_spawnPointIndex];
	}

	public static int GetCampaignIndex()
	{
		return m_campaignIndex;
	}

	public static int GetQuestIndex()
	{
		return m_questIndex;
	}

	public static void SetCampaignSettings(int campaignIndex, int questIndex)
	{
		m_campaignIndex = campaignIndex;
		m_questIndex = questIndex;
	}

	public static int GetCurrentCameraIndex()
	{
		return m_cameraIndex;
	}

	public static void SetCurrentCameraIndex(int index)
	{
		m_cameraIndex = index;
	}

	public enum Techs
	{
		/// <summary>
		/// One past Tech.Engineering's value, for use as a count of techs up to Engineering.
		/// </summary>
		TOTAL = Tech.Engineering + 1,
	}
}
