/*
 * Offers invite, inbox and quick-match routes into the match-settings screen, each after a network
 * check. Invite and inbox subscribe to a completion event and a room event and show the loading
 * overlay. A failed completion closes the overlay and drops the room handler, while the room event
 * closes this screen and opens match settings. Quick match skips the room wait and opens settings
 * directly after SetAsQuickMatch.
 */
using UnityEngine;

/// <summary>
/// UI class for the Online Multiplayer screen.
/// </summary>
public class OnlineMultiplayerUI : UI
{
	[SerializeField]
	private MultiplayerMatchSettingsUI	m_uiMatchSettings			= null;

	[SerializeField]
	private GenericMessagePanel			m_messagePanel				= null;
	[SerializeField]
	private LoadingOverlayPanel			m_loadingPanel				= null;
	
	
	#region Protected Functions
	protected override void OnOpen ()
	{
		base.OnOpen();
	}
	
	protected override void OnClose ()
	{
		base.OnClose();
		
		// Every Close, including those made when moving on to match settings, clears
		// m_isPlayingOnline.
		MultiplayerMode.m_isPlayingOnline = false;
	}

	private bool CheckForInternet()
	{
		if (!Utilities.CheckForInternet())
		{
			string title	= Localization.Localize( "title_label_networkConnection" );
			string message	= Localization.Localize( "title_label_promptNoNetworkConnection" );
			m_messagePanel.ShowMessage( title, message, "title_button_continue" );
			
			return false;
		}
		
		return true;
	}
	
	#endregion

	
	#region Public Functions
	public void InviteFriendCallback()
	{
		Debug.Log("INVITE A FRIEND");
		
		if (!CheckForInternet())
			return;
		
		MultiplayerMode.Instance.InviteAFriend();
		
		// Subscribed after InviteAFriend; the overlay stays up until room creation or a failed
		// selector closes it.
		MultiplayerMode.OnInvitePlayersCompletedEvent += OnPlayerSelectorScreenComplete;
		MultiplayerMode.OnRoomCreatedEvent += OnRoomCreatedEvent;
		
		m_loadingPanel.ShowMessage ();
	}

	

	
	public void ViewInvitesCallback()
	{
		Debug.Log("VIEW INVITES");
		
		if (!CheckForInternet())
			return;
		
		MultiplayerMode.Instance.ViewInvites();
		
		MultiplayerMode.OnInvitationInboxCompletedEvent += OnInvitationBoxScreenComplete;
		MultiplayerMode.OnRoomConnectedEvent += OnRoomConnectedEvent;
		
		m_loadingPanel.ShowMessage ();
	}
	
	public void QuickMatchCallback()
	{
		Debug.Log( "QUICK MATCH" );
		
		if (!CheckForInternet())
			return;
		
		Close();
		
		MultiplayerMode.Instance.SetAsQuickMatch();
		m_uiMatchSettings.Open();
	}
	
	// Handle UI notifications from other scripts
	public void OnRoomCreatedEvent()
	{
		Close();
		m_loadingPanel.Close ();
		MultiplayerMode.OnRoomCreatedEvent -= OnRoomCreatedEvent;
		
		m_uiMatchSettings.Open();
	}
	// Handle UI notifications from other scripts
	public void OnRoomConnectedEvent()
	{
		Close();
		m_loadingPanel.Close ();
		MultiplayerMode.OnRoomConnectedEvent -= OnRoomConnectedEvent;
		
		m_uiMatchSettings.Open();
	}
	// Handle UI notifications from other scripts
	public void OnPlayerSelectorScreenComplete(bool p_success)
	{
		// On success the room handler stays attached to wait for OnRoomCreatedEvent, and the
		// completion handler is removed in both cases.
		if (!p_success)
		{
			m_loadingPanel.Close ();
			MultiplayerMode.OnRoomCreatedEvent -= OnRoomCreatedEvent;
		}
		
		MultiplayerMode.OnInvitePlayersCompletedEvent -= OnPlayerSelectorScreenComplete;
	}
	// Handle UI notifications from other scripts
	public void OnInvitationBoxScreenComplete(bool p_success)
	{
		// Works the same as the invite case, but for the inbox and OnRoomConnectedEvent.
		if (!p_success)
		{
			m_loadingPanel.Close ();
			MultiplayerMode.OnRoomConnectedEvent -= OnRoomConnectedEvent;
		}
		
		MultiplayerMode.OnInvitationInboxCompletedEvent -= OnInvitationBoxScreenComplete;
	}
	#endregion
}
