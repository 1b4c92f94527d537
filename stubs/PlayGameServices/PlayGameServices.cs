// Stand-in for Prime31's PlayGameServices (Google Play Games sign-in and achievements). Sign-in succeeds on this
// machine as the local user (GPGManager.authenticationSucceededEvent in a later frame); achievements unlocked or
// incremented while signed in are kept in memory for this run; showAchievements prints them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	private static bool m_signedIn;
	private static List<string> m_unlocked = new List<string>();
	private static Dictionary<string, int> m_steps = new Dictionary<string, int>();

	public static void authenticate()
	{
		m_signedIn = true;
		GPGManager.PostAuthenticationSucceeded(Environment.UserName);
	}

	public static void signOut()
	{
		m_signedIn = false;
	}

	public static bool isSignedIn()
	{
		return m_signedIn;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!m_signedIn || m_unlocked.Contains(achievementId))
			return;
		m_unlocked.Add(achievementId);
		if (showsCompletionNotification)
			Debug.Log("Achievement unlocked: " + achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		if (!m_signedIn)
			return;
		int steps;
		m_steps.TryGetValue(achievementId, out steps);
		m_steps[achievementId] = steps + numSteps;
	}

	// The achievements unlocked so far, which the achievements plugin's stand-in (PluginController) counts.
	internal static int unlockedCount()
	{
		return m_unlocked.Count;
	}

	public static void showAchievements()
	{
		string text = "Achievements unlocked: " + string.Join(", ", m_unlocked.ToArray());
		foreach (KeyValuePair<string, int> entry in m_steps)
			text += "\n" + entry.Key + ": " + entry.Value + " steps";
		Debug.Log(text);
	}
}
