/*
 * Shows a one-time label telling the player whether the processor check passed and which graphics
 * quality was chosen. The static flag lets only the first Awake in a run display it.
 */
using UnityEngine;

public class TegraDetectLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel m_label = null;

    /// <summary>
    /// Static, so it persists across scene reloads and across instances for the whole application
    /// run.
    /// </summary>
    private static bool m_bHasShownAlready = false;

    private void Awake()
    {
        if (!m_bHasShownAlready)
        {
            gameObject.SetActive(true);
            m_bHasShownAlready = true;
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }

        bool tegraPresentFlag = false;

        // GetMaxGraphicQuality returns the quality level and sets the flag through ref. Levels 2
        // and above, 1, and 0 or below each get their own message.
        int currentGraphicsQuality = SettingsUI.GetMaxGraphicQuality(ref tegraPresentFlag);
        
        string tegraTextString = string.Empty;
        if (tegraPresentFlag)
        {
            tegraTextString += "Tegra Processor Detected - ";

            if (currentGraphicsQuality >= 2)
            {
                tegraTextString += "Spectacular Graphics Quality Enabled";
            }
            else if(currentGraphicsQuality == 1)
            {
                tegraTextString += "Higher Graphic Quality Enabled";
            }
            else
            {
                tegraTextString += "Using Standard Graphics Quality";
            }
        }
        else
        {
            tegraTextString = "No Tegra Processor Detected - Using Standard Graphics Quality";
        }
        m_label.text = tegraTextString;
    }

    private void DelayedFadeOut()
    {
        // Fades the label's alpha to 0 over one second.
        TweenAlpha.Begin(m_label.gameObject, 1.0f, 0.0f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
