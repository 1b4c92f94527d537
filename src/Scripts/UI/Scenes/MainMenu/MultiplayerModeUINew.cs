/*
 * Runs the first multiplayer screen. Hot-seat and championship go straight to match settings as
 * BothHost, while online play first checks the network and requires a Google Play Games sign-in. A
 * sign-in started from the online button sets m_bFromOnlineMatch, so the success handler continues
 * to the online screen; a sign-in from the log-in button only updates that button. Both
 * authentication handlers detach themselves and close the loading overlay, and the medal and level
 * label follow AchievementManager's player level.
 */
using UnityEngine;

/// <summary>
/// UI class for the first Multiplayer selection screen.
/// </summary>
public class MultiplayerModeUINew : UI
{
	[SerializeField]
	private MultiplayerMatchSettingsUI	m_uiMatchSettings			= null;
	[SerializeField]
	private OnlineMultiplayerUI			m_uiOnlineMulti				= null;
	
	// widgets
	private GameObject					m_cbLogIn					= null;
	private GameObject					m_btnHotseat				= null;
	private GameObject					m_btnQuickMatch				= null;
	private GameObject					m_btnPlayerLevel			= null;
	private UILabel						m_labelLogIn				= null;
	private GameObject					m_playSprite 				= null;
	
	private bool						m_bFromOnlineMatch			= false;
	
	[SerializeField]
	private GenericMessagePanel			m_messagePanel				= null;
	[SerializeField]
	private LoadingOverlayPanel			m_loadingPanel				= null;
	
	[SerializeField]
	private UISprite					m_spriteMedal				= null;
	private UILabel						m_labelLevel				= null;
	
	/// <summary>
	/// Sprite names indexed by player level, so a level must be 0 to 3.
	/// </summary>
	private string[] m_medals = new string[] {
		"medal_0s",
		"medal_1s",
		"medal_2s",
		"medal_3s"
	};

	#region Protected Functions
	protected override void OnOpen ()
	{
		base.OnOpen();
		
		if(AchievementManager.isSignedIn())
		{
			AchievementManager.LoadPlayerLevel();
		}
		
		// Opening this screen resets the shared match settings, so coming back here from match
		// settings discards earlier choices.
		MultiplayerMode.Instance.ResetMatchSettings();
		
		// Widget slots 0, 1, 2 and 4 are cached. The log-in and level widgets must have children
		// named FG and Lbl, and these are looked up before RefreshLogInButton uses them.
		m_cbLogIn		= m_widgets[0];
		m_btnHotseat	= m_widgets[1];
		m_btnQuickMatch	= m_widgets[2];
		m_btnPlayerLevel = m_widgets[4];
				
		m_playSprite = m_cbLogIn.transform.Find( "FG" ).gameObject;
		
		m_labelLogIn	= m_cbLogIn.transform.Find( "Lbl" ).GetComponent< UILabel >();
	
		m_labelLevel	= m_btnPlayerLevel.transform.Find( "Lbl" ).GetComponent< UILabel >();
		
		// Cleared on every open, so only a sign-in started from the online button after this
		// opening leads on to the online screen.
		m_bFromOnlineMatch = false;
		
		RefreshLogInButton( AchievementManager.isSignedIn() );
	}
	
	protected override void OnClose ()
	{
		base.OnClose();
		
	}

	/// <summary>
	/// Shows the network message and returns false when there is no connection.
	/// </summary>
	private bool CheckForInternet()
	{
		if (! Utilities.CheckForInternet())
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
	public void HotseatCallback()
	{
		Statics.SetGameType( GameType.OFFLINE_PLAYER );
		MultiplayerMode.currentPlayerType = MultiplayerMode.playerType.BothHost;
		
		Close();
		m_uiMatchSettings.Open();
	}
	
	/// <summary>
	/// Follows the same flow as hot-seat, but with the Championship game type.
	/// </summary>
	public void ChampionCallback()
	{
		Statics.SetGameType( GameType.Championship );
		MultiplayerMode.currentPlayerType = MultiplayerMode.playerType.BothHost;
		
		Close();
		m_uiMatchSettings.Open();
	}
	
	public void OnlineMatchCallback()
	{ 
		print("ONLINE MATCH");
		
		// check for internet
		if (!CheckForInternet())
			return;
		
		Statics.SetGameType( GameType.ONLINE );
		MultiplayerMode.m_isPlayingOnline = true;
		m_bFromOnlineMatch = true;
		
		// A player who is already signed in goes straight to the online screen; otherwise sign-in
		// starts and OnSignInSucceededEvent continues from there.
		if(AchievementManager.isSignedIn())
		{
			Close();
			m_uiOnlineMulti.Open();
		}
		else
		{
			PlayGameServices.authenticate();
			GPGManager.authenticationSucceededEvent += OnSignInSucceededEvent;
			GPGManager.authenticationFailedEvent += OnSignInFailedEvent;
			m_loadingPanel.ShowMessage ();
		}
	}
	
	public void LogInCallback()
	{ 
		print("LOG IN");
		
		// check for internet
		if (!CheckForInternet())
			return;
		
		// Works as a toggle: a signed-in player is signed out and the medal is reset, while a
		// signed-out player starts authentication.
		if(AchievementManager.isSignedIn())
		{
			PlayGameServices.signOut();
			RefreshLogInButton(false);
			RefreshLogInButton(false);
			resetLevel();
		}
		else
		{
			PlayGameServices.authenticate();
			GPGManager.authenticationSucceededEvent += OnSignInSucceededEvent;
			GPGManager.authenticationFailedEvent += OnSignInFailedEvent;
			m_loadingPanel.ShowMessage ();
		}
	}
	
	public void PlayerLevelInfoCallback()
	{
		// The title and description keys are built by appending the level number to fixed
		// prefixes; for example, level 2 gives title_label_playerLevel2.
		ShowMessage(Localization.Localize("title_label_playerLevel"+AchievementManager.playerLevel), Localization.Localize("title_label_playerLevelDescription"+AchievementManager.playerLevel));
	}
	
	public void OnSignInSucceededEvent( string p_response )
	{
		AchievementManager.LoadPlayerLevel();
		RefreshLogInButton(true);
		GPGManager.authenticationSucceededEvent -= OnSignInSucceededEvent;
		GPGManager.authenticationFailedEvent -= OnSignInFailedEvent;
		m_loadingPanel.Close ();
		
		// Only a sign-in started from the online button opens the online screen.
		if (m_bFromOnlineMatch)
		{
			Close();
			m_uiOnlineMulti.Open();
		}
		
		Debug.Log( "LOG IN SUCCEEDED" );
	}
	
	public void OnSignInFailedEvent( string p_error )
	{
		RefreshLogInButton(false);
		m_bFromOnlineMatch = false;
		GPGManager.authenticationSucceededEvent -= OnSignInSucceededEvent;
		GPGManager.authenticationFailedEvent -= OnSignInFailedEvent;
		m_loadingPanel.Close ();
		
		Debug.Log( "LOG IN FAILED" );
	}
	
	private void RefreshLogInButton( bool p_bIsSignedIn )
	{
		// Fades the FG sprite in over 0.35 s when signed in and fades it out when not.
		TweenAlpha.Begin( m_playSprite, 0.35f, p_bIsSignedIn? 1 : 0 );
		
		if (p_bIsSignedIn)
		{
			m_labelLogIn.text = Localization.Localize( "title_label_googleSignedIn" );
		}
		else
		{
			m_labelLogIn.text = Localization.Localize( "title_label_googleNotSignedIn" );
		}
	}
	
	private void RefreshLevelButton()
	{
		if (AchievementManager.isSignedIn())
		{
			m_spriteMedal.spriteName 	= m_medals[AchievementManager.PlayerLevel()];
			m_labelLevel.text	 		= Localization.Localize( "title_label_playerLevel"+AchievementManager.PlayerLevel() );
		}
		else
		{
			m_spriteMedal.spriteName 	= m_medals[0];
			m_labelLevel.text	 		= Localization.Localize( "title_label_playerLevel0" );
		}
	}
	
	private void resetLevel()
	{
		m_spriteMedal.spriteName 	= m_medals[0];
		m_labelLevel.text	 		= Localization.Localize( "title_label_playerLevel0" );
	}
	
	/// <summary>
	/// The message argument is ignored, so any call refreshes the level button.
	/// </summary>
	public void recieveMessage( string message )
	{
		RefreshLevelButton();
	}
	
	private void ShowMessage(string p_title, string p_message)
	{
		if(m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue"))
		{
			m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
		}
	}	
	
	private void OnMessageConfirmEvent()
	{
		Debug.Log ("CONFIRM");
		
		m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
	}
	#endregion
		
}
