// Stand-in for the Android side of the achievements plugin (the twin of IOSAchievementPlugin's levelOfPlayerAccordingAchievements
// and loadPlayerLevel): there is no device plugin here, so load() takes the number of achievements the Play Games stand-in
// has unlocked and, as the plugin's load finishing would, calls back MultiplayerModeUINew.recieveMessage in a later frame;
// playerLevel() reports the count loaded.
using UnityEngine;

public static class PluginController
{
	private static int m_achievementsUnlocked;

	public static int playerLevel()
	{
		return m_achievementsUnlocked;
	}

	public static void load()
	{
		// The callback reads this field when it runs, so a second load before then changes what it
		// sends.
		m_achievementsUnlocked = PlayGameServices.unlockedCount();
		GPGManager.EnsurePump();
		GPGManager.Post(delegate
		{
			MultiplayerModeUINew menu = Object.FindObjectOfType<MultiplayerModeUINew>();
			// If no MultiplayerModeUINew is in the scene at that frame, the message is dropped.
			if (menu != null)
				menu.recieveMessage(m_achievementsUnlocked.ToString());
		});
	}
}
