// Stand-in for the Android side of the achievements plugin (the twin of IOSAchievementPlugin's levelOfPlayerAccordingAchievements
// and loadPlayerLevel): there is no device plugin here, so load() finds no achievement count and playerLevel() reports
// the count loaded, none.
public static class PluginController
{
	private static int m_achievementsUnlocked;

	public static int playerLevel()
	{
		return m_achievementsUnlocked;
	}

	public static void load()
	{
		m_achievementsUnlocked = 0;
	}
}
