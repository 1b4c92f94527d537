/*
 * Drives the match-settings screen shared by hot-seat, quick match, online host/client lobbies and
 * invite-friend games. MultiplayerMode.currentPlayerType decides which selectors and buttons can
 * be used and what Start does. OnOpen reads the map, goal and faction indices from the static
 * MultiplayerMode state, sets widget enablement for the current role, and subscribes to real-time
 * messages and Play Games peer events; OnClose and OnDestroy remove those subscriptions. Start
 * either offers the shop when a chosen faction is locked, or freezes the settings and hands off to
 * MultiplayerMode by role. Quick match waits for OnRoomConnected, and both its 60 second Invoke
 * timeout and its cancel path restore the selectors and leave the room.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// UI class for the selection screen for Hot-seat and Quick Match Multiplayer modes.
/// </summary>
public class MultiplayerMatchSettingsUI : UI
{
	[SerializeField]
	private MultiplayerModeUINew		m_uiMultiplayerMode		= null;
	[SerializeField]
	private MatchSettingsSelection		m_selectionMap			= null;
	[SerializeField]
	private MatchSettingsSelection		m_selectionGoal			= null;
	[SerializeField]
	private MatchSettingsSelection		m_selectionFaction01	= null;
	[SerializeField]
	private MatchSettingsSelection		m_selectionFaction02	= null;
	[SerializeField]
	private GameObject					m_btnFogOfWar			= null;
	[SerializeField]
	private GameObject					m_btnStartGame			= null;
	[SerializeField]
	private QuickMatchPanel				m_quickMatchPanel		= null;
	[SerializeField]
	private LoadingOverlayPanel			m_loadingPanel			= null;
	[SerializeField]
	private GenericMessagePanel			m_messagePanel			= null;
	[SerializeField]
	private GenericConfirmationPanel m_confirmationPanel;
	[SerializeField]
	private ShopUI m_shopPanel;
	[SerializeField]
	private MultiplayerControllerUI m_controllerPanel;
	[SerializeField]
	private UICheckbox			m_cbP1					= null;
	[SerializeField]
	private UICheckbox			m_cbP2					= null;
	
	
	/// <summary>
	/// Selectors are initialised before their indices are set, and enablement is reset for the
	/// current role before the button labels are refreshed.
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();
		
		m_selectionMap.Init();
		m_selectionGoal.Init();
		m_selectionFaction01.Init();
		m_selectionFaction02.Init();
		
		// An invite-friend arrival switches the game type to ONLINE and marks online play before
		// the selectors are filled.
		if (MultiplayerMode.Instance.comeFromInviteFriend)
		{
			Statics.SetGameType( GameType.ONLINE );
			MultiplayerMode.m_isPlayingOnline = true;
		}
		
		m_selectionMap.SetIndexAndRefresh( MultiplayerMode.currentMapIndex );
		m_selectionGoal.SetIndexAndRefresh( MultiplayerMode.currentGoalIndex );
		m_selectionFaction01.SetIndexAndRefresh( MultiplayerMode.firstPlayerIndex );
		m_selectionFaction02.SetIndexAndRefresh( MultiplayerMode.secondPlayerIndex );
		
		SetDefaultEnable();
		
		RefreshButtonFogOfWar();
		RefreshButtonStartGame();
		
		// The second faction selector is cast to FactionMatchSettingsSelection, so it must be that
		// type. NoHost hides it and the P2 checkbox; every other role shows them.
		if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.NoHost)
		{
			(m_selectionFaction02 as FactionMatchSettingsSelection).ShowSelection( false );
			m_cbP2.gameObject.SetActive( false );
		}
		else
		{
			(m_selectionFaction02 as FactionMatchSettingsSelection).ShowSelection( true );
			m_cbP2.gameObject.SetActive( true );
		}
		
		// These handlers stay registered only while the screen is open, because OnClose removes
		// them. Peer disconnects reuse OnPeerLeft.
		MultiplayerMode.OnRealTimeMessageReceivedEvent += OnRealTimeMessageReceived;

		GPGMultiplayerManager.onPeerDeclinedEvent += OnPeerDeclined;
		GPGMultiplayerManager.onPeerLeftEvent += OnPeerLeft;
		GPGMultiplayerManager.onPeerDisconnectedEvent += OnPeerLeft;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent += OnDisconnectedFromRoom;
	}
	
	public override void OnOpenComplete ()
	{
		base.OnOpenComplete();
		// The controller panel opens only for BothHost play with at least two controllers
		// connected and a panel assigned.
		if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.BothHost && Controller.ControllerCount() >= 2 && m_controllerPanel != null)
			m_controllerPanel.Open();
	}
	
	protected override void OnClose ()
	{
		base.OnClose();
		
		MultiplayerMode.OnRealTimeMessageReceivedEvent -= OnRealTimeMessageReceived;

		GPGMultiplayerManager.onPeerDeclinedEvent -= OnPeerDeclined;
		GPGMultiplayerManager.onPeerLeftEvent -= OnPeerLeft;
		GPGMultiplayerManager.onPeerDisconnectedEvent -= OnPeerLeft;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent -= OnDisconnectedFromRoom;
	}
	
	#region Private Functions
	/// <summary>
	/// Enables or disables every button of a selector through the base UI helpers, then records
	/// that state in the selector's widgetEnabled flag.
	/// </summary>
	private void SetEnableWidgetOnSelection(MatchSettingsSelection p_selection, bool p_bEnable)
	{
		foreach (GameObject gObj in p_selection.Buttons)
		{
			if (p_bEnable)
				EnableWidget( gObj );
			else
				DisableWidget( gObj );
		}
		
		p_selection.widgetEnabled = p_bEnable;
	}
	#endregion
	
	
	#region Public Functions
	public void OnBackCallback()
	{
		// The room is left only when an online lobby exists for an ONLINE game, but the return to
		// the mode menu happens in every case.
		Controller.Restrict = false;
		// check if i'm the one who create the room
		if (MultiplayerMode.m_isLobbyOnline && Statics.GetGameType() == GameType.ONLINE)
		{
			MultiplayerMode.Instance.LeaveRoom();
		}
		
		BackToMultiplayerMenu();
	}
	
	/// <summary>
	/// Flips the shared fog flag and relabels the button. For any networked role the match is
	/// updated, and a host's Start is disabled until OnRealTimeMessageReceived re-evaluates it.
	/// </summary>
	public void OnToggleFogOfWar()
	{
		MultiplayerMode.m_isFogEnabled	= !MultiplayerMode.m_isFogEnabled;
		
		RefreshButtonFogOfWar();

		if(MultiplayerMode.currentPlayerType != MultiplayerMode.playerType.BothHost)
		{
			MultiplayerMode.Instance.UpdateMatch();
			if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Host)
			{
				SetEnableStartButton(false);
			}
		}

	}
	
	/// <summary>
	/// A locked faction for player one, or for player two in BothHost play, stops the start and
	/// instead offers the shop. Otherwise every setting is frozen, P1 is marked ready, and the role
	/// decides the next step.
	/// </summary>
	public void OnStartCallback()
	{
		bool rankedGame = false;
		
		// Check lock on faction selection
		if ((m_selectionFaction01 as FactionMatchSettingsSelection).IsCurrentFactionLocked())
			rankedGame = true;
		
		if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.BothHost)
		if ((m_selectionFaction02 as FactionMatchSettingsSelection).IsCurrentFactionLocked())
			rankedGame = true;
		
		if(rankedGame)
		{
			// The Yes handler is attached only when the confirmation panel reports that it was
			// shown.
			if (m_confirmationPanel != null && m_confirmationPanel.ShowMessage(Localization.Localize("title_button_multiplayer"), Localization.Localize("title_label_multiplayerPromptFaction")))
			{
				m_confirmationPanel.OnYesEvent += OnYesEvent;
			}
		}
		else
		{
			SetEnableWidgetOnSelection(m_selectionMap, false);
			SetEnableWidgetOnSelection(m_selectionGoal, false);
			SetEnableWidgetOnSelection(m_selectionFaction01, false);
			SetEnableWidgetOnSelection(m_selectionFaction02, false);
			
			DisableWidget(m_btnFogOfWar);
			DisableWidget(m_btnStartGame);
			
			m_cbP1.isChecked = true;
			
			// The invite-friend flag is checked after Host and Client but before NoHost, so an
			// invited player with any other role takes the room-wait path.
			if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Host)
			{
				MultiplayerMode.Instance.StartGame();
			}
			else if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Client)
			{
				MultiplayerMode.Instance.Ready();
			}
			else if(MultiplayerMode.Instance.comeFromInviteFriend)
			{
				MultiplayerMode.OnRoomConnectedEvent += OnRoomConnected;
				MultiplayerMode.Instance.comeFromInviteFriend = false;
				MultiplayerMode.Instance.myPlayerIsReady = true;
			}
			else if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.NoHost)
			{
				// For quick match, the search starts and the waiting panel opens. The 60 second
				// timer is found by method name, so renaming QuickMatchTimeout would silently
				// break both Invoke and CancelInvoke.
				MultiplayerMode.Instance.FindQuickMatch();
				
				m_quickMatchPanel.ShowMessage();
				m_quickMatchPanel.OnCancelEvent += OnCancelQuickMatch;
				MultiplayerMode.OnRoomConnectedEvent += OnRoomConnected;
				
				Invoke( "QuickMatchTimeout", 60.0f );
			}
			else if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.BothHost)
			{
				MultiplayerMode.Instance.StartOfflineGame();
				MultiplayerMode.Instance.StartGame();
			}
		}
	}

	/// <summary>
	/// Detaches itself after use so that handlers do not pile up across repeated prompts.
	/// </summary>
	private void OnYesEvent()
	{
		OpenShop();
		m_confirmationPanel.OnYesEvent -= OnYesEvent;
	}
	
	/// <summary>
	/// Re-applies every synced setting from MultiplayerMode. The Start state is set before the
	/// checkboxes because SetEnableStartButton(true) runs SetDefaultEnable, which clears both
	/// checkboxes.
	/// </summary>
	private void OnRealTimeMessageReceived()
	{
		m_selectionMap.SetIndexAndRefresh( MultiplayerMode.currentMapIndex );
		m_selectionGoal.SetIndexAndRefresh( MultiplayerMode.currentGoalIndex );
		m_selectionFaction01.SetIndexAndRefresh( MultiplayerMode.firstPlayerIndex );
		m_selectionFaction02.SetIndexAndRefresh( MultiplayerMode.secondPlayerIndex );
		
		RefreshButtonFogOfWar();

		if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Host)
		{
			// A host may start only once the opponent is ready, and a client's Ready button stays
			// enabled until this player is ready.
			SetEnableStartButton( MultiplayerMode.m_isOppReady );
		}
		else if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Client)
		{
			SetEnableStartButton( !MultiplayerMode.m_isReady );
		}
		
		m_cbP1.isChecked = MultiplayerMode.m_isReady;
		m_cbP2.isChecked = MultiplayerMode.m_isOppReady;
	}

	/// <summary>
	/// Decline, leave, peer disconnect and room disconnect all show a message that returns to the
	/// mode menu when confirmed.
	/// </summary>
	private void OnPeerDeclined(string p_id)
	{
		string title	= Localization.Localize( "title_label_gameDisconnected" );
		string message	= Localization.Localize( "title_label_promptOpponentDeclined" );
		ShowMessage( title, message );
	}

	private void OnPeerLeft(string p_id)
	{
		string title	= Localization.Localize( "title_label_gameDisconnected" );
		string message	= Localization.Localize( "title_label_promptOpponentLeft" );
		ShowMessage( title, message );
	}
	
	/// <summary>
	/// A found room cancels the timeout, closes the waiting panel, drops both quick-match handlers
	/// and starts the countdown coroutine by name.
	/// </summary>
	private void OnRoomConnected()
	{
		CancelInvoke( "QuickMatchTimeout" );
		m_quickMatchPanel.Close ();
		
		MultiplayerMode.OnRoomConnectedEvent -= OnRoomConnected;
		m_quickMatchPanel.OnCancelEvent -= OnCancelQuickMatch;
		
		StartCoroutine( "StartGame" );
	}
	
	/// <summary>
	/// The waiting panel has already closed itself in its CancelCallback. This restores only the
	/// timer, the handlers, player one's selector, the Start button and the ready mark, then leaves
	/// the room.
	/// </summary>
	private void OnCancelQuickMatch()
	{
		CancelInvoke( "QuickMatchTimeout" );
		
		MultiplayerMode.OnRoomConnectedEvent -= OnRoomConnected;
		m_quickMatchPanel.OnCancelEvent -= OnCancelQuickMatch;
		
		SetEnableWidgetOnSelection( m_selectionFaction01, true );
		
		EnableWidget( m_btnStartGame );
		
		m_cbP1.isChecked = false;
		
		AutoHighlightWidget();
		
		MultiplayerMode.Instance.LeaveRoom();
	}
	
	/// <summary>
	/// Runs after 60 seconds without a room. It does the same restore as a cancel, also closes the
	/// waiting panel, then shows a no-match message whose confirmation does not leave this screen.
	/// </summary>
	private void QuickMatchTimeout()
	{
		m_quickMatchPanel.Close();
		
		MultiplayerMode.OnRoomConnectedEvent -= OnRoomConnected;
		m_quickMatchPanel.OnCancelEvent -= OnCancelQuickMatch;
		
		SetEnableWidgetOnSelection( m_selectionFaction01, true );
		
		EnableWidget( m_btnStartGame );
		
		m_cbP1.isChecked = false;
		
		AutoHighlightWidget();
		
		MultiplayerMode.Instance.LeaveRoom();
		
		string title	= Localization.Localize( "title_button_quickMatch" );
		string message	= Localization.Localize( "title_label_noMatchFound" );
		m_messagePanel.ShowMessage( title, message, "title_button_continue" );
	}
	
	/// <summary>
	/// The countdown is 0.5 s plus three 1.0 s steps, so InitializeQuickMatch runs about 3.5
	/// seconds after the room connects.
	/// </summary>
	private IEnumerator StartGame()
	{
		m_loadingPanel.ShowMessage( Localization.Localize( "title_label_matchFound" ) );
		yield return new WaitForSeconds( 0.5f );
		
		m_loadingPanel.ShowMessage( Localization.Localize( "title_label_matchStartingIn3" ) );
		yield return new WaitForSeconds( 1.0f );
		
		m_loadingPanel.ShowMessage( Localization.Localize( "title_label_matchStartingIn2" ) );
		yield return new WaitForSeconds( 1.0f );
		
		m_loadingPanel.ShowMessage( Localization.Localize( "title_label_matchStartingIn1" ) );
		yield return new WaitForSeconds( 1.0f );
		
		m_loadingPanel.Close();
		
		MultiplayerMode.Instance.InitializeQuickMatch();
	}
	
	private void OnDisconnectedFromRoom()
	{
		string title	= Localization.Localize( "title_label_gameDisconnected" );
		string message	= Localization.Localize( "title_label_promptPlayerDisconnect" );
		ShowMessage( title, message );
	}
	
	/// <summary>
	/// Returns to the mode menu and detaches itself, so each shown message triggers at most one
	/// return.
	/// </summary>
	private void OnMessageConfirmEvent()
	{
		BackToMultiplayerMenu();
		m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
	}
	

	/// <summary>
	/// Everything is enabled and both checkboxes cleared first, then each role narrows that. NoHost
	/// and Client may change only player one's faction, and a Host may also change map, goal and
	/// fog but not Start. Any other role, such as BothHost, keeps everything enabled with both
	/// players marked ready.
	/// </summary>
	private void SetDefaultEnable()
	{
		SetEnableWidgetOnSelection( m_selectionMap, true );
		SetEnableWidgetOnSelection( m_selectionGoal, true );
		SetEnableWidgetOnSelection( m_selectionFaction01, true );
		SetEnableWidgetOnSelection( m_selectionFaction02, true );
		
		m_cbP1.isChecked = false;
		m_cbP2.isChecked = false;
		
		EnableWidget(m_btnFogOfWar);
		EnableWidget(m_btnStartGame);
		
		if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.NoHost)
		{
			SetEnableWidgetOnSelection( m_selectionMap, false );
			SetEnableWidgetOnSelection( m_selectionGoal, false );
			SetEnableWidgetOnSelection( m_selectionFaction01, true );
			SetEnableWidgetOnSelection( m_selectionFaction02, false );
			
			DisableWidget(m_btnFogOfWar);
			EnableWidget(m_btnStartGame);
		}
		else if(MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Host)
		{
			SetEnableWidgetOnSelection( m_selectionMap, true );
			SetEnableWidgetOnSelection( m_selectionGoal, true );
			SetEnableWidgetOnSelection( m_selectionFaction01, true );
			SetEnableWidgetOnSelection( m_selectionFaction02, false );
			
			EnableWidget(m_btnFogOfWar);
			DisableWidget(m_btnStartGame);
		}
		else if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Client)
		{
			SetEnableWidgetOnSelection( m_selectionMap, false );
			SetEnableWidgetOnSelection( m_selectionGoal, false );
			SetEnableWidgetOnSelection( m_selectionFaction01, true );
			SetEnableWidgetOnSelection( m_selectionFaction02, false );
			
			DisableWidget(m_btnFogOfWar);
			EnableWidget(m_btnStartGame);
		}
		else
		{
			m_cbP1.isChecked = true;
			m_cbP2.isChecked = true;
		}
	}
	
	/// <summary>
	/// Clears pending multiplayer messages and both online flags before opening the mode menu,
	/// whose OnOpen resets the match settings.
	/// </summary>
	private void BackToMultiplayerMenu()
	{
		Close ();
		
		if (MPMessageQueue.m_messageQueue != null)
			MPMessageQueue.m_messageQueue.Clear();
		
		MultiplayerMode.m_isLobbyOnline		= false;
		MultiplayerMode.m_isPlayingOnline	= false;
		m_uiMultiplayerMode.Open();
	}
	
	/// <summary>
	/// Enabling goes through SetDefaultEnable, so it also restores every selector and clears both
	/// checkboxes for the current role.
	/// </summary>
	public void SetEnableStartButton(bool p_bEnabled)
	{
		if (p_bEnabled)
		{
			SetDefaultEnable();             
			EnableWidget( m_btnStartGame );
		}
		else
		{
			DisableWidget( m_btnStartGame );
		}
	}
	
	public void RefreshButtonFogOfWar()
	{
		string title_label_enabled	= Localization.Localize( "button_label_on" );
		string title_label_disabled	= Localization.Localize( "button_label_off" );
		string title_label_fog		= Localization.Localize( "title_button_fogOfWar" );
		
		// The label is the localized fog title, a colon and a space, then the localized on or off
		// text for the current flag.
		string fogOfWar = title_label_fog +": "+ (MultiplayerMode.m_isFogEnabled?title_label_enabled:title_label_disabled);
		
		SetButtonLabel( m_btnFogOfWar, fogOfWar );
	}
	
	public void RefreshButtonStartGame()
	{
		// Host and BothHost see Start, a Client sees Ready and NoHost sees Find Match. Any other
		// role leaves the label unchanged.
		if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.BothHost || MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Host)
		{
			SetButtonLabel( m_btnStartGame, Localization.Localize( "title_button_start" ) );
		}
		else if ( MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.Client )
		{
			SetButtonLabel( m_btnStartGame, Localization.Localize( "title_button_ready" ) );
		}
		else if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.NoHost)
		{
			SetButtonLabel( m_btnStartGame, Localization.Localize( "game_label_findMatch" ) );
		}
	}
	
	private void ShowMessage(string p_title, string p_message)
	{
		// The return-to-menu handler is attached only if the panel reports that the message was
		// shown.
		if(m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue"))
		{
			m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
		}
	}
	#endregion
	
	protected override void OnLeftButton ()
	{
		// Rows 0 to 3 are the map, goal and two faction selectors, so left and right step their
		// values; every other row uses the base navigation.
		if (m_selectIndex == 0)
		{
			m_selectionMap.OnLeftCallback();
		}
		else if (m_selectIndex == 1)
		{
			m_selectionGoal.OnLeftCallback();
		}
		else if (m_selectIndex == 2)
		{
			m_selectionFaction01.OnLeftCallback();
		}
		else if (m_selectIndex == 3)
		{
			m_selectionFaction02.OnLeftCallback();
		}
		else
		{
			base.OnLeftButton();
		}
	}
	
	protected override void OnRightButton ()
	{
		if (m_selectIndex == 0)
		{
			m_selectionMap.OnRightCallback();
		}
		else if (m_selectIndex == 1)
		{
			m_selectionGoal.OnRightCallback();
		}
		else if (m_selectIndex == 2)
		{
			m_selectionFaction01.OnRightCallback();
		}
		else if (m_selectIndex == 3)
		{
			m_selectionFaction02.OnRightCallback();
		}
		else
		{
			base.OnRightButton();
		}
	}
	
	public void OpenShop()	                         
	{
		if(m_shopPanel != null)
		{
			m_shopPanel.OpenFromMultiplayer(this);
		}
	}

	
	public void ShopCloseCallback()	                         
	{
		// Re-reads both faction indices from MultiplayerMode after the shop closes so the
		// selectors match the shared state.
		m_selectionFaction01.SetIndexAndRefresh( MultiplayerMode.firstPlayerIndex );
		m_selectionFaction02.SetIndexAndRefresh( MultiplayerMode.secondPlayerIndex );
	}	

	private void OnDestroy()
	{
		// Repeats the unsubscriptions from OnClose for an object destroyed while open; removing a
		// handler that is not attached has no effect.
		MultiplayerMode.OnRealTimeMessageReceivedEvent -= OnRealTimeMessageReceived;
		
		GPGMultiplayerManager.onPeerDeclinedEvent -= OnPeerDeclined;
		GPGMultiplayerManager.onPeerLeftEvent -= OnPeerLeft;
		GPGMultiplayerManager.onPeerDisconnectedEvent -= OnPeerLeft;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent -= OnDisconnectedFromRoom;		
	}
}
