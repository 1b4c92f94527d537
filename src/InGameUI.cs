/*
 * Holds references to the in-game panels, localizes fixed labels on wake, and decides which panels
 * are open at start. Start hides the child UI objects and opens the top panel. It also opens the
 * help screen once for campaign games with a controller, and the info and menu panels for offline
 * multiplayer. Each frame, Update sets the time scale and the game's pause flag from which panels
 * are active, and an application pause event opens the pause panel.
 */
using UnityEngine;

public class InGameUI : MonoBehaviour
{
	public HealthPanel m_healthPanel1;
	public HealthPanel m_healthPanel2;
	public SkipBattleUI m_skipBattle;
	public InfoPanel m_infoPanel;
	public UI m_menuPanel;
	public TopPanel m_topPanel;
	public UI m_selectUnitPrompt;
	public ActionPanel m_actionPrompt;
	public SalvageInfos m_salvageInfos;
	public BattlePrompt m_battlePrompt;
	public AbilityListPanel m_abilityList;
	public CreateUnitPrompt m_createUnitPrompt;
	public MessagePanel m_submitPanel;
	public TurnPanel m_turnPanel;
	public UI m_strategyPanel;
	public TechTreePanel m_techTreePanel;
	public MessagePanel m_fullVersionPanel;
	public MessagePanel m_goalPanel;
	public ReviewPanel m_reviewPanel;
	public MessagePanel m_errorPanel;
	public UI m_pausePanel;
	public UI m_quitPanel;
	public UI m_helpUI;
	public UI m_helpShieldUI;
	public SettingsUI m_settingsPanel;
	public ResultsPanel m_resultsPanel;
	public ScoresPanel m_scoringPanel;
	public UILabel resolutionlabel;
	public ShopUI m_shop;
	public GameObject m_touchBlocker;
	public UILabel savingLabel;
	void OpenHelp()
	{
	    m_helpUI.Open();
	}

    void Awake() 
    {
		resolutionlabel.text = Screen.width +"x"+Screen.height;
		// When Utilities.IsDeviceShield is true, m_helpShieldUI replaces m_helpUI before
		// localization, so later opens use it as well.
		if(Utilities.IsDeviceShield()) {
			m_helpUI = m_helpShieldUI;	
		}
	    m_helpUI.LocalizeUI("Btn-Continue/Label", "title_button_continue");
		
        m_pausePanel.LocalizeUI("Title", "game_label_gamePaused");
        m_pausePanel.LocalizeUI("Btn0-Resume/Lbl", "game_button_resume");
        m_pausePanel.LocalizeUI("Btn1-Settings/Lbl", "game_button_settings");
        m_pausePanel.LocalizeUI("Btn2-Help/Lbl", "game_button_help");
        m_pausePanel.LocalizeUI("Btn3-Quit/Lbl", "game_button_quit");
        
        m_reviewPanel.LocalizeUI("Anc-Top/Title", "game_button_review");
        
        m_fullVersionPanel.LocalizeUI("Title", "title_label_broadsword");
        m_fullVersionPanel.LocalizeUI("Message", "game_label_comingSoonFullVersion");
        
        m_strategyPanel.LocalizeUI("Title", "game_label_Strategy");
        m_strategyPanel.LocalizeUI("Btn0-EndTurn/Lbl", "game_button_endTurn");
        m_strategyPanel.LocalizeUI("Btn1-Research/Lbl", "game_button_research");
        m_strategyPanel.LocalizeUI("Btn2-Goal/Lbl", "game_button_goal");
        m_strategyPanel.LocalizeUI("Btn3-Review/Lbl", "game_button_review");
        m_strategyPanel.LocalizeUI("Btn4-Scores/Lbl", "game_button_scores");

        m_submitPanel.LocalizeUI("Top/Message", "game_label_submittingTurn");
    }

	void Start()
	{
		m_touchBlocker.SetActive(false);
		// With the default arguments, GetComponentsInChildren finds only active UI components,
		// including any on this object, and each one found starts hidden.
		UI[] controls = GetComponentsInChildren<UI>();
        for (int i = 0; i < controls.Length; ++i)
        {
            controls[i].gameObject.SetActive(false);
        }
		OpenAtStart(m_topPanel);

		int gameType = Statics.GetGameType();
		// The help screen opens automatically only once, because the ViewControls pref defaults to
		// 1 and is set to 0 after it is shown.
		if (gameType == GameType.Campaign && Controller.ControllerCount() > 0 && PlayerPrefs.GetInt("ViewControls", 1) == 1)
		{
			OpenAtStart(m_helpUI);
			PlayerPrefs.SetInt("ViewControls", 0);
		}

		if(Game.Instance as OfflineMultiplayerGame) {
			OpenAtStart(m_infoPanel);
			OpenAtStart(m_menuPanel);
		}

	}

	private void OpenAtStart(UI p_ui)
	{
		// Opens the panel without its tween by turning m_tweenOnOpen off for this call, then
		// restores the panel's own setting.
		bool tween = p_ui.m_tweenOnOpen;
		p_ui.m_tweenOnOpen = false;
		p_ui.Open();
		p_ui.m_tweenOnOpen = tween;
	}

	void OnApplicationPause(bool pause)
	{
		// The pause argument is not read. No pause panel opens while already paused or once
		// results exist, and in campaign games it is also held back while the tutorial shows.
		if (!Game.IsPaused && m_resultsPanel.m_gameResults == null)
		{
			if ((Statics.GetGameType() == GameType.Campaign && !CampaignGame.m_isShowingTutorial) || Statics.GetGameType() != GameType.Campaign)
			{
				m_pausePanel.Open();
			}
		}
	}

	void Update()
	{
		// Both checks run every frame and the second one wins, so with the strategy panel open the
		// game stays paused even when the pause panel is closed. OnUnPaused and OnPaused are
		// invoked on every frame their condition holds, not only when it changes.
		if (!m_pausePanel.gameObject.activeSelf)
		{
			Time.timeScale = 1;
            if (Game.Instance.OnUnPaused != null)
            {
                Game.Instance.OnUnPaused();
            }
			Game.IsPaused = false;
		}

		if(m_strategyPanel.gameObject.activeSelf) 
		{
			Time.timeScale = 0;
            if (Game.Instance.OnPaused != null)
            {
                Game.Instance.OnPaused();
            }
			Game.IsPaused = true;
		}
	}
}
