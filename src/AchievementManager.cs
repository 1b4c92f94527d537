/*
 * Static wrappers pass achievement unlocks, increments, the achievement screen, sign-in, sign-out
 * and the sign-in check straight to PlayGameServices. PlayerLevel asks PluginController for a
 * count, turns it into a level, stores it in the shared playerLevel field and returns it.
 */
using System;
using UnityEngine;



public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Starts at 1 until PlayerLevel runs, and PlayerLevel only overwrites it for counts from 0
    /// through 9.
    /// </summary>
    public static int playerLevel = 1;

	public static void UnlockAchievement (String p_achievementID)
	{
		PlayGameServices.unlockAchievement(p_achievementID, true);

	}

	public static void IncrementAchievement (String p_achievementID, int p_amount)
	{
		PlayGameServices.incrementAchievement(p_achievementID, p_amount);
	}

	public static void showAchievements ()
	{
		PlayGameServices.showAchievements(); 
	}

	public static void SignIn()
	{
		PlayGameServices.authenticate();

	}

	public static Boolean isSignedIn(){
		return PlayGameServices.isSignedIn();
	}

	public static void SignOut (){
		PlayGameServices.signOut();
	}

    public static int PlayerLevel()
    {

        // Counts map to levels in bands of three: 0 gives 0, 1 to 3 give 1, 4 to 6 give 2, and 7
        // to 9 give 3. For example, 5 yields level 2.
        int achcivementsUnlocked = PluginController.playerLevel();

        if (achcivementsUnlocked == 0)
        {
            playerLevel = 0;
            return 0;
                
        }else if (achcivementsUnlocked >= 1 && achcivementsUnlocked <= 3)
        {
            playerLevel = 1;
            return 1;
            

        }else if(achcivementsUnlocked >= 4 && achcivementsUnlocked <= 6)
        {
            playerLevel = 2;
            return 2;
            

        }else if(achcivementsUnlocked >= 7 && achcivementsUnlocked <= 9)
        {
            playerLevel = 3;
            return 3;
            

        }

        // A count above 9 or below 0 returns 0 but leaves playerLevel at its previous value.
        return 0;

    }

    public static void LoadPlayerLevel()
    {
        PluginController.load();
    }
}
