using System;
using System.Collections;
using UnityEngine;


public class SettingsUI : UI
{
    private const string SETTINGS_KEY_QUALITY = "S.Quality";
    public UICheckbox m_sound;
    public UICheckbox m_music;
    public UICheckbox m_battleScene;
    public UICheckbox m_buildAutoZoom;
    public UICheckbox m_endTurnWarning;
    public UILabel m_labelLanguage;
    public FrontEndSoundtrack m_FESoundTrack;

    [SerializeField]
    private LoadingOverlayPanel m_loadingOverlay;
    [SerializeField]
    private GenericMessagePanel m_messagePanel;

    private int m_languageIndex = 0;
    private bool m_bIsRussian;

    /// <summary>
    /// The order here fixes the saved index meaning and the Russian index 7.
    /// </summary>
    private string[] languageList = new string[] {"English", "German", "French", "Spanish", "Italian", "Portugese", "Dutch", "Russian"};
    private string[] languageAbvList = new string[] { "ENG", "DEU", "FRA", "ESP", "ITA", "POR", "NED", "RUS" };

    void Awake()
    {
        print("System Info Device Model: " + SystemInfo.deviceModel + "\n" +
            "System Info Device Name: " + SystemInfo.deviceName + "\n" +
            "System Info Device Type: " + SystemInfo.deviceType + "\n" +
            "System Info Graphics Device ID: " + SystemInfo.graphicsDeviceID + "\n" +
            "System Info Graphics Device Name: " + SystemInfo.graphicsDeviceName + "\n" +
            "System Info Graphics Device Vendor: " + SystemInfo.graphicsDeviceVendor + "\n" +
            "System Info Graphics Device Vendor ID: " + SystemInfo.graphicsDeviceVendorID + "\n" +
            "System Info Graphics Device Version: " + SystemInfo.graphicsDeviceVersion + "\n" +
            "System Info Graphics Memory Size: " + SystemInfo.graphicsMemorySize + "\n" +
            "System Info Graphics Pixel Fill Rate: " + SystemInfo.graphicsPixelFillrate + "\n" +
            "System Info Graphics Shader Label: " + SystemInfo.graphicsShaderLevel + "\n" +
            "System Info NPOT Support: " + SystemInfo.npotSupport + "\n" +
            "System Info Operating System: " + SystemInfo.operatingSystem + "\n" +
            "System Info Processor Count: " + SystemInfo.processorCount + "\n" +
            "System Info Processor Type: " + SystemInfo.processorType + "\n" +
            "System Info System Memory Size: " + SystemInfo.systemMemorySize);

        bool bIsNvidia = false;
        int maxQuality = GetMaxGraphicQuality(ref bIsNvidia);

        // Saves the stored level back, or the device maximum when no key exists yet. After the
        // first run the saved choice wins over the detected maximum.
        PlayerPrefs.SetInt(SETTINGS_KEY_QUALITY, PlayerPrefs.GetInt(SETTINGS_KEY_QUALITY, maxQuality));
        // A silent change sets the level at once, with no overlay or delay, because the UI may not
        // be visible during Awake.
        OnQualityChanged(PlayerPrefs.GetInt(SETTINGS_KEY_QUALITY), true);

        // A missing key defaults to 1, so these options start switched on.
        m_sound.isChecked = Convert.ToBoolean(PlayerPrefs.GetInt("S.Sound", 1));
        m_music.isChecked = Convert.ToBoolean(PlayerPrefs.GetInt("S.Music", 1));
        m_battleScene.isChecked = Convert.ToBoolean(PlayerPrefs.GetInt("S.ShowBattle", 1));
        m_buildAutoZoom.isChecked = Convert.ToBoolean(PlayerPrefs.GetInt("S.BuildAutoZoom", 1));

        // The end-turn checkbox is only loaded from prefs outside the main menu.
        if (this.gameObject.transform.parent.name != "MainMenu")
        {
            m_endTurnWarning.isChecked = Convert.ToBoolean(PlayerPrefs.GetInt("endTurnPanel", 1));
        }

        // get current language from localization and set current language
        string currentLanguage = Localization.instance.currentLanguage;
        // If the current language is not in the list, the index stays 0 and the label shows
        // English.
        for(int i = 0; i < languageList.Length; ++i)
        {
            if (currentLanguage == languageList[i])
            {
                m_languageIndex = i;
            }
        }

        // Index 7 must stay "Russian" in languageList. The flag records whether Russian fonts are
        // active, and the left and right callbacks use it to decide when to swap fonts.
        m_bIsRussian = m_languageIndex == 7;

        RefreshToggleLanguage();

        UnselectWidget(m_selectedWidget);
        m_selectedWidget = null;
        m_selectIndex = 0;

        // We need to re-center Mark on the widget it has currently selected if this UI is not enabled when
        // the scene starts.
        for (int i = 0; i < 4; ++i)
        {
            // Each of the first four widgets needs "BG" and "Mark" children, or Find returns null
            // and this throws.
            Transform widget = m_widgets[i].transform.Find("BG");
            Transform mark = m_widgets[i].transform.Find("Mark");

            mark.position = widget.position;
        }
    }

    protected override void OnAButton()
    {
        // Indices 0 to 3 are the four checkboxes and are toggled in place. A disabled checkbox
        // ignores the press.
        if (m_selectIndex >= 0 && m_selectIndex <= 3)
        {
            if (m_selectedWidget != null && m_selectedWidget.GetComponent<UICheckbox>().enabled)
            {
                m_selectedWidget.GetComponent<UICheckbox>().isChecked = !m_selectedWidget.GetComponent<UICheckbox>().isChecked;
            }
        }
        else
        {
            base.OnAButton();
        }
    }

    protected override void OnL1Button()
    {
        // Index 4 is the language selector. L1 and R1 do nothing anywhere else.
        if (m_selectIndex == 4 && m_widgets[4].activeInHierarchy)
        {
            OnLanguageLeftCallback();
        }
    }

    protected override void OnR1Button()
    {
        if (m_selectIndex == 4 && m_widgets[4].activeInHierarchy)
        {
            OnLanguageRightCallback();
        }
    }

    protected override void OnLeftButton()
    {
        if (m_selectIndex == 4 && m_widgets[4].activeInHierarchy)
        {
            OnLanguageLeftCallback();
        }
        else
        {
            base.OnLeftButton();
        }
    }

    protected override void OnRightButton()
    {
        if (m_selectIndex == 4 && m_widgets[4].activeInHierarchy)
        {
            OnLanguageRightCallback();
        }
        else
        {
            base.OnRightButton();
        }
    }

    public void ChangeEndTurnState()
    {
        // Re-reads the pref so the checkbox matches a change made elsewhere.
        m_endTurnWarning.isChecked = Convert.ToBoolean(PlayerPrefs.GetInt("endTurnPanel", 1));
    }

    private void OnSoundChecked(bool isChecked)
    {
        PlayerPrefs.SetInt("S.Sound", Convert.ToInt32(isChecked));
    }

    private void OnMusicChecked(bool isChecked)
    {
        PlayerPrefs.SetInt("S.Music", Convert.ToInt32(isChecked));
        // In the front end the soundtrack handles the toggle, and in game it goes to Game. With
        // neither present, only the pref is saved.
        if (m_FESoundTrack != null)//From FESoundtrack
        {
            m_FESoundTrack.MusicSettingToggled();
        }
        else if (Game.Instance)
        {
            Game.Instance.MusicSettingToggled();
        }

    }

    private void OnBattleSceneChecked(bool isChecked)
    {
        PlayerPrefs.SetInt("S.ShowBattle", Convert.ToInt32(isChecked));
        if (Game.Instance != null)
        {
            // The checkbox means "show battles", so skipBattles is its inverse.
            Game.Instance.skipBattles = !isChecked;
        }
    }

    private void OnBuildAutoZoomChecked(bool isChecked)
    {
        PlayerPrefs.SetInt("S.BuildAutoZoom", Convert.ToInt32(isChecked));
        if (Game.Instance != null)
        {
            Game.Instance.onBuildAutoZoom = isChecked;
        }
    }

    private void OnEndTurnWarningChecked(bool isChecked)
    {
        Debug.Log("$$$$$$ Paso por 8");
        PlayerPrefs.SetInt("endTurnPanel", Convert.ToInt32(isChecked));
        Debug.Log(Convert.ToInt32(isChecked));
    }


    private void OnQualityStandardCallback()
    {
        TryQualityChanged(0);
    }

    private void OnQualityEnhancedCallback()
    {
        TryQualityChanged(1);
    }

    private void OnQualityHeavyDutyCallback()
    {
        TryQualityChanged(2);
    }

    private void TryQualityChanged( int p_quality )
    {
        bool bIsNvidia = false;
        int maxQuality = GetMaxGraphicQuality(ref bIsNvidia);

        Debug.Log("TRY: " + p_quality + " NVIDIA: " + bIsNvidia + " MAX: " + maxQuality);

        // Quality choices are only applied on supported Tegra devices. Anything else gets a
        // message instead.
        if (!bIsNvidia )
        {
            this.m_messagePanel.ShowMessage(Localization.Localize("title_label_settings"), Localization.Localize("title_label_graphicSettingsNotAvailable"), "title_button_continue");
        }
        else
        {
            OnQualityChanged(p_quality);
        }
    }
    /// <summary>
    /// Maps the Tegra family to the highest quality level, 2 for Logan and newer, 1 for Wayne, 0
    /// otherwise. This relies on the enum values rising with newer families. p_bIsNvidia comes back
    /// true only for Tegra3 or newer. Tegra2, NT_Unknown and anything below still return 0 but
    /// report false.
    /// </summary>
    public static int GetMaxGraphicQuality(ref bool p_bIsNvidia)
    {
        int maxQuality = 0;
        bool bSupport = false;

        var gpuFamily = nvsyscaps.GpuFamily;

        MonoBehaviour.print("NVIDIA GPU QualityLevel: " + gpuFamily );
        
        if( gpuFamily >= nvsyscaps.Nv_TegraGpuFamily.NT_Logan ) 
        {
            // Logan and above support heavy duty quality
            maxQuality = 2;
            bSupport = true;
        }
        else if (gpuFamily >= nvsyscaps.Nv_TegraGpuFamily.NT_Wayne) 
        {
            // Wayne and above support enhanced quality
            maxQuality = 1;
            bSupport = true;
        }
        else if (gpuFamily >= nvsyscaps.Nv_TegraGpuFamily.NT_Tegra3) 
        {
            //Tegra3 and above supports standard quality
            maxQuality = 0;
            bSupport = true;
        }
        else if (gpuFamily >= nvsyscaps.Nv_TegraGpuFamily.NT_Tegra2) 
        {
            maxQuality = 0;
        }
        else if (gpuFamily >= nvsyscaps.Nv_TegraGpuFamily.NT_Unknown) 
        {
            maxQuality = 0;
        }
        else 
        {
            //We don't know what the gpu is!
            maxQuality = 0;
        }
        
        if (bSupport == false)
        {
            maxQuality = 0;
        }

        p_bIsNvidia = bSupport;

        return maxQuality;
    }

    private void OnQualityChanged(int p_quality, bool p_bSilentChange = false)
    {


        // Levels 0..2 map to widgets 5..7. For example, level 1 disables widget 6, the button of
        // the active level.
        p_quality = Mathf.Clamp(p_quality, 0, 2);
        PlayerPrefs.SetInt(SETTINGS_KEY_QUALITY, p_quality);

        EnableWidget(m_widgets[5]);
        EnableWidget(m_widgets[6]);
        EnableWidget(m_widgets[7]);

        DisableWidget(m_widgets[5 + p_quality]);

        // Focus moves to widget 8 so it does not rest on the quality button that was just
        // disabled.
        m_selectIndex = 8;
        m_selectedWidget = m_widgets[m_selectIndex];
        SelectWidget(m_widgets[m_selectIndex]);

        // Cancels any pending delayed change so only the latest chosen level gets applied.
        StopAllCoroutines();

        if (p_bSilentChange)
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(SETTINGS_KEY_QUALITY));
        }
        else
        {
            StartCoroutine(DelayedQualityChange());
        }
    }

    IEnumerator DelayedQualityChange()
    {
        if( !m_loadingOverlay.m_isOpen )
            m_loadingOverlay.ShowMessage();

        // DEV NOTE: If we do not delay the change fast enough, the overlay doesn't paint
        yield return StartCoroutine(WaitForSec( 1 ));
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(SETTINGS_KEY_QUALITY));

        print("DELAYED QUALITY CHANGED: " + QualitySettings.GetQualityLevel() );
        yield return StartCoroutine(WaitForSec( 1 ));

        if (m_loadingOverlay.m_isOpen)
            m_loadingOverlay.Close();
    }

    /// <summary>
    /// Real time since startup ignores Time.timeScale, so the wait still runs while the game is
    /// paused. For example, a start of 10.2 with p_sec 1 yields frames until 11.2.
    /// </summary>
    IEnumerator WaitForSec( int p_sec )
    {
        float start = Time.realtimeSinceStartup;
        while( Time.realtimeSinceStartup < (start+p_sec) )
        {
            yield return null;
        }
    }

    private void OnLanguageLeftCallback()
    {
        m_languageIndex--;
        // Wraps around, so stepping left from index 0 lands on the last language.
        if (m_languageIndex < 0)
            m_languageIndex = languageList.Length - 1;


        // Russian support, see if we need to switch fonts
        if (!m_bIsRussian && m_languageIndex == 7)
        {
            // switch to russian font
            FontManager.Instance.SwitchFontsToRussian();
            m_bIsRussian = true;
        }
        else if (m_bIsRussian)
        {
            // switch from russian to normal font
            FontManager.Instance.SwitchFontsBack();
            // Each step moves the index by one, so a set flag means the index has just left 7, and
            // the normal fonts must come back.
            m_bIsRussian = false;
        }

        // The fonts are switched before the language changes.
        Localization.instance.currentLanguage = languageList[m_languageIndex];
        RefreshToggleLanguage();
    }

    private void OnLanguageRightCallback()
    {
        m_languageIndex++;
        // Wraps around, so stepping right from the last language returns to 0.
        if (m_languageIndex >= languageList.Length)
            m_languageIndex = 0;


        // Russian support, see if we need to switch fonts
        if (!m_bIsRussian && m_languageIndex == 7)
        {
            // switch to russian font
            FontManager.Instance.SwitchFontsToRussian();
            m_bIsRussian = true;
        }
        else if (m_bIsRussian)
        {
            // switch from russian to normal font
            FontManager.Instance.SwitchFontsBack();
            m_bIsRussian = false;
        }

        Localization.instance.currentLanguage = languageList[m_languageIndex];
        RefreshToggleLanguage();
    }

    private void RefreshToggleLanguage()
    {
        if (m_labelLanguage != null)
            m_labelLanguage.text = languageList[m_languageIndex];
    }

}
