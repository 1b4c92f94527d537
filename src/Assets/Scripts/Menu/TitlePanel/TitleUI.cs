/*
 * Runs the title menu. On open it loads the profile and saved game, offers to resume an unfinished
 * saved game, and reflects the sign-in state on the achievements button. Sign-in results from the
 * play-services events restore store purchases and, when the sign-in started from the achievements
 * button, open the achievements view. Profile and sign-in events are attached in OnOpen and
 * detached in both OnClose and OnDestroy. A quit confirmation, a one-time notice and some debug
 * helpers complete the menu.
 */
using UnityEngine;
using System;

public class TitleUI : UI
{
    public event Action OnOpenCompleteEvent;

    /// <summary>
    /// Static, so the automatic sign-in attempt in OnOpen happens once per application run.
    /// </summary>
    public static bool m_bHasRun = false;

    [SerializeField]
    private GenericConfirmationPanel m_confirmationPanel = null;

    [SerializeField]
    private GenericMessagePanel m_messagePanel = null;

    [SerializeField]
    private LoadingOverlayPanel m_loadingPanel = null;

    [SerializeField]
    private LoadSavedGamePanel m_loadSavedGamePanel = null;

    [SerializeField]
    private UILabel m_versionLabel = null;

    [SerializeField]
    private UILabel m_loadingFromCloudLabel = null;

    [SerializeField]
    private TegraDetectLabel m_tegraDetectLabel = null;

    [SerializeField]
    private GamepadManager gamepadManager;

    [SerializeField]
    private ShopUI m_shopUI = null;

    /// <summary>
    /// True while a sign-in started from the achievements button is pending; it tells the sign-in
    /// handlers to close the loading panel and, on success, show achievements.
    /// </summary>
    private bool m_bLoginAch = false;
    
    /// <summary>
    /// Ensures the load-saved-game panel opens at most once per instance, whether from OnOpen,
    /// CampaignGame or ChampionMode.
    /// </summary>
    public bool firstLoadPanelOpened;

    public static bool comeFromLoad = false;
    public static bool weathercomeFromLoad = false;

    private string[] m_achievementsstates = { "playgames_off", "googlePlayLogIn" };

    public GameObject achievmentsButton;

    private string data;

    protected override void OnOpen()
    {
        Profile.loadFromCloudAction += loadFromCloudAction;

        Statics.Initialize();

        base.OnOpen();

        Profile.Load();

        FrontEndSoundtrack.Instance.ChangeMusicForMainMenu();

        GPGManager.authenticationSucceededEvent += OnSignInSucceededEvent;
        GPGManager.authenticationFailedEvent += OnSignInFailedEvent;

        data = string.Empty;
        Statics.SetGameType(GameType.Campaign);

        // The campaign slot is reset to an empty SavedGame before any stored JSON is applied. With
        // no "Data" key, it stays empty.
        SaveSystem.gameData[GameType.Campaign] = new SavedGame();

        data = PlayerPrefs.GetString("Data");

        if(data != string.Empty)
        {
            SaveSystem.JsonToSaveSystem(data);

            // GetInt returns 0 for a missing key, so a missing "GameClosedCorrectly" also counts
            // as an unclean exit and offers to load the save.
            if(PlayerPrefs.GetInt("GameClosedCorrectly") == 0 && !firstLoadPanelOpened)
            {
                firstLoadPanelOpened = true;
                m_loadSavedGamePanel.Open();
            }
        }

        if (AchievementManager.isSignedIn())
        {
            achievmentsButton.GetComponent<UISprite>().spriteName = m_achievementsstates[1];
        }
        else
        {
            achievmentsButton.GetComponent<UISprite>().spriteName = m_achievementsstates[0];
        }

        if (!m_bHasRun)
        {
            PlayGameServices.authenticate();
            m_bHasRun = true;
        }

        m_versionLabel.text = "1.11r 08-04 " + Screen.width + "x" + Screen.height;

        m_widgets[8].SetActive(false);

        m_widgets[9].SetActive(false);
        m_widgets[10].SetActive(false);
        m_widgets[11].SetActive(false);

        Analytics.Instance.LogScreen("Title");

        // Screen.sleepTimeout is in seconds, so the display may dim after three idle minutes on
        // the title screen.
        Screen.sleepTimeout = 180;
    }

    public override void OnOpenComplete()
    {
        // base.OnOpenComplete is not called. This method sets the open state, the touch blocker,
        // the highlight and the gamepad stack itself.
        m_isOpen = true;

        if (m_touchBlocker != null)
        {
            m_touchBlocker.SetActive(false);
        }

        CheckActiveWidgets();

        if (m_widgets.Count > 0 && Controller.ControllerCount() > 0)
        {
            AutoHighlightWidget();
        }

        if (GamepadManager.Instance)
        {
            GamepadManager.Instance.Push(this);
        }

        if (OnOpenCompleteEvent != null) { OnOpenCompleteEvent(); }

        // The default of 0 makes the notice appear on the first run; the key is then set to 1 so
        // it never repeats.
        if (PlayerPrefs.GetInt("SeasonPassTimeExtended", 0) != 1)
        {
            ShowMessage(
                Localization.Localize("title_label_SeasonPassTimeExtended"),
                Localization.Localize("game_label_SeasonPassTimeExtended"));
            PlayerPrefs.SetInt("SeasonPassTimeExtended", 1);
        }
    }

    protected override void OnBButton()
    {
        QuitGameCallback();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Detaching in both OnClose and OnDestroy is harmless, since removing a handler that is
        // not attached does nothing.
        Profile.loadFromCloudAction -= loadFromCloudAction;
        GPGManager.authenticationSucceededEvent -= OnSignInSucceededEvent;
        GPGManager.authenticationFailedEvent -= OnSignInFailedEvent;

        if (m_tegraDetectLabel != null)
        {
            m_tegraDetectLabel.Hide();
        }
    }

    private void OnDestroy()
    {
        Profile.loadFromCloudAction -= loadFromCloudAction;
        GPGManager.authenticationSucceededEvent -= OnSignInSucceededEvent;
        GPGManager.authenticationFailedEvent -= OnSignInFailedEvent;
    }

    private void QuitGameCallback()
    {
        if (m_tegraDetectLabel != null)
        {
            m_tegraDetectLabel.Hide();
        }
        if (m_confirmationPanel.ShowMessage(Localization.Localize("title_button_quitGame"), Localization.Localize("title_label_promptQuitGame")))
        {
            m_confirmationPanel.OnYesEvent += OnYesEvent;
        }
    }

    private void AchievementsCallback()
    {
        if (m_tegraDetectLabel != null)
        {
            m_tegraDetectLabel.Hide();
        }

        if (AchievementManager.isSignedIn())
        {
            //open achievments
            AchievementManager.showAchievements();
        }
        else
        {
            m_bLoginAch = true;
            // The loading panel is closed by the sign-in handlers only when m_bLoginAch is set.
            PlayGameServices.authenticate();
        }
    }

    public void OnSignInSucceededEvent(string p_response)
    {
        Profile.Initialize();

        achievmentsButton.GetComponent<UISprite>().spriteName = m_achievementsstates[1];

        Store.Instance.Initialize();
        // Every successful sign-in triggers a purchase restore through the shop, not only the
        // achievements flow.
        m_shopUI.RestoreCallback();


        if (!m_bLoginAch)
            return;

        m_bLoginAch = false;
        m_loadingPanel.Close();
        AchievementManager.showAchievements();
    }

    public void OnSignInFailedEvent(string p_response)
    {
        achievmentsButton.GetComponent<UISprite>().spriteName = m_achievementsstates[0];
        if (!m_bLoginAch)
            return;

        m_bLoginAch = false;
        m_loadingPanel.Close();
    }

    public void loadFromCloudAction()
    {
        m_loadingFromCloudLabel.text = Localization.Localize("game_label_loading");
        // Called by name after one second; renaming hideLoadFromCloudLabel breaks the clear.
        Invoke("hideLoadFromCloudLabel", 1.0f);
    }

    public void hideLoadFromCloudLabel()
    {
        m_loadingFromCloudLabel.text = String.Empty;
    }

    private void OnYesEvent()
    {
        Debug.Log("QUIT");
        Application.Quit();
        m_confirmationPanel.OnYesEvent -= OnYesEvent;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            Debug.Log("Keys DELETED");
            // Removing "Data" makes the next OnOpen see no saved game, so the load panel is not
            // offered.
            PlayerPrefs.DeleteKey("Data");
        }

        if (Input.GetKey(KeyCode.J))
        {
            Debug.Log(Statics.GetGameType());
        }
    }

    private void DebugUnlockIAPCallback()
    {
        Debug.Log("UNLOCK IAP");
    }

    public void CampaignGame()
    {
        // Both modes read the Campaign slot and open the load panel only when its stored game type
        // matches the chosen mode.
        if(data != string.Empty && SaveSystem.gameData[GameType.Campaign].gameType == GameType.Campaign && !firstLoadPanelOpened)
        {
            firstLoadPanelOpened = true;
            m_loadSavedGamePanel.Open();
        }
    }

    public void ChampionMode()
    {
        if (data != string.Empty && SaveSystem.gameData[GameType.Campaign].gameType == GameType.Championship && !firstLoadPanelOpened)
        {
            firstLoadPanelOpened = true;
            m_loadSavedGamePanel.Open();
        }
    }

    private void DebugUnlockMapsCallback()
    {
        Debug.Log("UNLOCK MAPS");
        // Marks all five quests of campaigns 0 and 1 as done, then saves the profile.
        for (int camp = 0; camp < 2; ++camp)
        {
            Profile.CampaignStatus campaignState = Profile.GetCampaign(camp);
            for (int quest = 0; quest < 5; ++quest)
            {
                campaignState.quests[quest] = Profile.DONE;
            }
        }
        Profile.Save();
    }
    private void DebugDeleteSaveCallback()
    {
        Debug.Log("DELETE SAVE");
        for (int camp = 0; camp < 2; ++camp)
        {
            Profile.CampaignStatus campaignState = Profile.GetCampaign(camp);
            for (int quest = 0; quest < 5; ++quest)
            {
                // Leaves quest 0 at 1 and the other four at 0 in each campaign. The
                // PlayerPrefs.DeleteAll below also erases "Data", "SeasonPassTimeExtended" and
                // every other stored preference.
                campaignState.quests[quest] = 0 + (quest == 0 ? 1 : 0);
            }
        }
        Profile.Save();

        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }


    #region Message Panel
    private void ShowMessage(string p_title, string p_message)
    {
        // Same pattern as the shop: the confirm handler is attached only when the panel shows the
        // message, and it removes itself on confirm.
        if (m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue"))
        {
            m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
        }
    }

    private void OnMessageConfirmEvent()
    {
        Debug.Log("CONFIRM");
        m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
    }
    #endregion

    #region Loading panel

    private void ShowLoading(bool p_bShow)
    {
        if (m_loadingPanel)
        {
            if (p_bShow)
            {
                m_loadingPanel.Open();
            }
            else
            {
                m_loadingPanel.Close();
            }
        }
    }
    #endregion
}
