using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	public static void authenticate() { throw new System.NotImplementedException(); }
	public static void signOut() { throw new System.NotImplementedException(); }
	public static bool isSignedIn() { throw new System.NotImplementedException(); }
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { throw new System.NotImplementedException(); }
	public static void incrementAchievement(string achievementId, int numSteps) { throw new System.NotImplementedException(); }
	public static void showAchievements() { throw new System.NotImplementedException(); }
}
