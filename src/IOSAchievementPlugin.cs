/*
 * Binds native achievement functions through DllImport. Every one except resetAchievements gets a
 * public static wrapper, and signIn is also public on its own, so callers can reach it either way.
 */
using UnityEngine;
using System.Runtime.InteropServices;



public class IOSAchievementPlugin : MonoBehaviour
{

    /// <summary>
    /// "__Internal" tells the runtime the symbol is statically linked into the player binary, as on
    /// iOS, rather than loaded from a separate library.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void signIn();
    [DllImport("__Internal")]
    private static extern bool isSigned();
    [DllImport("__Internal")]
    private static extern void showAchievements();
    [DllImport("__Internal")]
    private static extern void unlockAchievement(string id);

    /// <summary>
    /// The amount is a float here, while AchievementManager.IncrementAchievement takes an int.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void increaseAchievement(string id, float amount);
    [DllImport("__Internal")]
    private static extern void loadAchievements();
	[DllImport("__Internal")]
	private static extern void resetAchievements();
    [DllImport("__Internal")]
    private static extern int levelOfPlayerAccordingAchievements();

    [DllImport("__Internal")]
    private static extern void loadPlayerLevel();

    public static void IOSSignIn()
    {
        signIn();
    }

    public static bool IOSIsSigned()
    {
        return isSigned();
    }

    public static void IOSshowAchievements()
    {
        showAchievements();
    }

    public static void IOSunlockAchievement(string id)
    {
        unlockAchievement(id);
    }



    public static void IOSincreaseAchievement(string id, float amount)
    {
        increaseAchievement(id, amount);
    }

    public static void IOSloadAchievements()
    {
        loadAchievements();
    }

    /// <summary>
    /// Returns whatever level the native side computes. Unlike AchievementManager.PlayerLevel, no
    /// banding happens here and the shared playerLevel field is not updated.
    /// </summary>
    public static int IOSLevel()
    {
        return levelOfPlayerAccordingAchievements();
    }

    public static void IOSLoadLevel()
    {
        loadPlayerLevel();
    }
}
