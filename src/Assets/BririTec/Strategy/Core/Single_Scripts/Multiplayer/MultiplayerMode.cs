/*
 * Sets up a two-player match over Google Play Games real-time multiplayer and passes the chosen
 * settings to a Lobby object before the game loads. The invite, invitation-inbox and quick-match
 * entry points subscribe to the GPGMultiplayerManager room callbacks. Those callbacks record room
 * and participant ids, work out each side's index, and re-raise the results as this class's own
 * static events for the UI. Outgoing Message objects are serialized to JSON and sent reliably to
 * every peer, while incoming bytes are decoded onto MPMessageQueue. Most match state lives in
 * static fields that persist across scenes. InitializeGame turns that state into a map, goal,
 * factions and seed on the Lobby, then loads the "Loader" scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;
using LitJson;

public class MultiplayerMode : MonoBehaviour {

	public enum playerType
	{
		Host,
		Client,
		NoHost,
		BothHost,
		/// <summary>
		/// FirstPlayer shares Host's underlying value, so a comparison against either one matches
		/// the same state.
		/// </summary>
		FirstPlayer = Host
	}
	
	public enum menuType
	{
		GameTypeMenu,
		OnlineMatchMenu,
		MatchSettingsMenu
	}
	
	private Lobby m_lobby;

	//Bools
	public static bool m_isLobbyOnline = false;
	public bool m_isFull = false;
	public static bool m_isOppReady = false;
	public static bool m_isReady = false;
	public static bool m_isPlayingOnline = false;

	public int m_myIndex = 0;

	public bool comeFromInviteFriend = false;

	public bool myPlayerIsReady;
	public bool oponentIsready;

	public List<string> m_mapNames;
	public List<string> m_goalNames;
	public static bool m_isFogEnabled;

	public static string messageLog;

	public static menuType currentMenu = menuType.GameTypeMenu;

	//UI
	[SerializeField]
	MultiplayerMatchSettingsUI m_uiMatchSettings;

	public static event Action<bool> OnInvitePlayersCompletedEvent;
	public static event Action<bool> OnInvitationInboxCompletedEvent;
	public static event Action OnRoomCreatedEvent;
	public static event Action OnRoomConnectedEvent;
	public static event Action OnPeerLeftEvent;
	public static event Action OnPeerDisconnectedEvent;
	public static event Action OnRealTimeMessageReceivedEvent;

	#region DELEGATE - GPG MULTIPLAYER MANAGER

	/// <summary>
	/// A quick match sets NoHost beforehand, and that value is left untouched here so quick matches
	/// stay without a host; BothHost or Host becomes Host.
	/// </summary>
	void OnRoomCreated(GPGRoom p_roominfo, GPGRoomUpdateStatus p_status)
	{
		if( currentPlayerType != playerType.NoHost )
			currentPlayerType = playerType.Host;

		m_roomId = p_roominfo.roomId;
		m_myId = GPGMultiplayer.getCurrentPlayerParticipantId();

		OnRoomCreatedEvent.fire();
	}
	/// <summary>
	/// Raised once both participants are in the room. UpdateLobbyData has to run after m_myId is
	/// set just above, because it uses that id to pick out the peer. A side already marked Host
	/// pushes its settings with UpdateMatch; any other non-quick-match side becomes Client and
	/// takes faction index 1.
	/// </summary>
	void OnRoomConnected(GPGRoom p_roominfo, GPGRoomUpdateStatus p_status)
	{
		m_isFull = true;
		m_roomId = p_roominfo.roomId;
		m_myId = GPGMultiplayer.getCurrentPlayerParticipantId();

		UpdateLobbyData();

		if( currentPlayerType != playerType.NoHost )
		{
			if( currentPlayerType == playerType.Host )
				UpdateMatch();
			else
			{
				currentPlayerType = playerType.Client;
				firstPlayerIndex = 1;
			}
		}

		OnRoomConnectedEvent.fire();
	}
	void OnPeerDisconnected(string p_id)
	{
		OnPeerDisconnectedEvent.fire();
	}
	void OnPeerLeft(string p_id)
	{
		OnPeerLeftEvent.fire();
	}
	/// <summary>
	/// The bytes are decoded as UTF-8, matching the encoding in SendMessageToQueue, and queued
	/// before the event fires so handlers can read the message.
	/// </summary>
	void OnRealTimeMessageReceived(string p_senderParticipantId, byte[] p_message)
	{	
		MPMessageQueue.Enqueue( System.Text.Encoding.UTF8.GetString( p_message ) );
		OnRealTimeMessageReceivedEvent.fire();
	}
	/// <summary>
	/// Resets queued messages and the full and ready flags only; the GPG handlers stay subscribed
	/// until OnLeftRoom runs.
	/// </summary>
	void OnDisconnectedFromRoom()
	{
		MPMessageQueue.m_messageQueue.Clear();

		m_isFull = false;
		m_isOppReady = false;
		m_isReady = false;
	}
	/// <summary>
	/// Removes every handler that StartMultiplayerSubscription added, so a later invite or quick
	/// match subscribes fresh without each callback running twice.
	/// </summary>
	void OnLeftRoom()
	{
		GPGMultiplayerManager.onRoomCreatedEvent -= OnRoomCreated;
		GPGMultiplayerManager.onRoomConnectedEvent -= OnRoomConnected;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= OnRealTimeMessageReceived;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent -= OnDisconnectedFromRoom;
		GPGMultiplayerManager.onPeerLeftEvent -= OnPeerLeft;
		GPGMultiplayerManager.onPeerDisconnectedEvent -= OnPeerDisconnected;
		GPGMultiplayerManager.onLeftRoomEvent -= OnLeftRoom;
	}

	#endregion

	/// <summary>
	/// Unsubscribes itself first so one selector screen produces one completion; room handlers are
	/// subscribed only when the selection succeeded, but the UI event fires either way.
	/// </summary>
	void OnPlayerSelectorScreenComplete(bool p_success)
	{
		GPGMultiplayerManager.onInvitePlayersCompletedEvent -= OnPlayerSelectorScreenComplete;
		if( p_success )
		{
			StartMultiplayerSubscription();
		}
		OnInvitePlayersCompletedEvent.fire(p_success);
	}
	void OnInvitationBoxScreenComplete(bool p_success)
	{
		GPGMultiplayerManager.onInvitationInboxCompletedEvent -= OnInvitationBoxScreenComplete;
		if( p_success )
		{
			StartMultiplayerSubscription();
		}
		OnInvitationInboxCompletedEvent.fire(p_success);
	}

	/// <summary>
	/// Must be balanced by OnLeftRoom; calling it twice without leaving a room would register every
	/// handler twice.
	/// </summary>
	void StartMultiplayerSubscription()
	{
		GPGMultiplayerManager.onRoomCreatedEvent += OnRoomCreated;
		GPGMultiplayerManager.onRoomConnectedEvent += OnRoomConnected;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent += OnRealTimeMessageReceived;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent += OnDisconnectedFromRoom;
		GPGMultiplayerManager.onPeerLeftEvent += OnPeerLeft;
		GPGMultiplayerManager.onPeerDisconnectedEvent += OnPeerDisconnected;
		GPGMultiplayerManager.onLeftRoomEvent += OnLeftRoom;
	}
	
	#region SINGLETON

	public static MultiplayerMode Instance
	{
		get ;
		private set ;
	}

	#endregion

	public List<string> m_mapFileName;
	public List<string> m_championMapFileName;
	public string m_roomId = "";
	public string m_myId = "";

	public string m_currentMap = "Random";
	public string m_goal = "Annihilate all enemies";

	public static int firstPlayerIndex = 0;
	public static int secondPlayerIndex;

	public static int currentMapIndex = 1;
	public static int currentGoalIndex = 1;

	public static playerType currentPlayerType = playerType.BothHost;
	
	//Setup Game
	
	public static string m_myFaction = "France";
	public static string m_enemyFaction = "England";
	
	public string[] countryList = {"France", "England", "Hapsburgs", "Spain"};
	public int m_enemyIndex = 1;
	
	/// <summary>
	/// The three lists are index-aligned, with index 0 as the random entry, so map index 1 is the
	/// first concrete map. The lists are filled before the singleton check, so a duplicate fills
	/// them too and is then destroyed.
	/// </summary>
	void Awake()
	{
		m_mapFileName = new List<string>();
		m_championMapFileName = new List<string>();
		m_mapNames = new List<string>();
		
		m_mapFileName.Add("Random");
		m_mapFileName.Add("MP_bloody_summer");
		m_mapFileName.Add("MP_heart_of_winter");
		m_mapFileName.Add("MP_NEW_Anthell");
		m_mapFileName.Add("MP_NEW_Choice");
		m_mapFileName.Add("MP_NEW_Maze");
		m_mapFileName.Add("MP_NEW_TwoRivers");
		m_mapFileName.Add("MP_NEW_Hangman");
		m_mapFileName.Add("MP_NEW_Ambush");

		m_championMapFileName.Add("CHRandom");
		m_championMapFileName.Add("CH_bloody_summer");
		m_championMapFileName.Add("CH_heart_of_winter");
		m_championMapFileName.Add("CH_NEW_Anthell");
		m_championMapFileName.Add("CH_NEW_Choice");
		m_championMapFileName.Add("CH_NEW_Maze");
		m_championMapFileName.Add("CH_NEW_TwoRivers");
		m_championMapFileName.Add("CH_NEW_Hangman");
		m_championMapFileName.Add("CH_NEW_Ambush");
		
		m_mapNames.Add("title_button_random"); //Random
		m_mapNames.Add("Bloody Summer");
		m_mapNames.Add("Heart of Winter");
		m_mapNames.Add("Anthell");
		m_mapNames.Add("Choices");
		m_mapNames.Add("Maze");
		m_mapNames.Add("Two Rivers");

		m_goalNames.Add("title_button_random");
		m_goalNames.Add("title_button_captureTheHero");
		m_goalNames.Add("title_button_captureTheTown");
		m_goalNames.Add("title_button_annihilateAllEnemies");
		
		// The first instance survives scene loads and owns Instance; any later copy destroys its
		// whole GameObject.
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Map and goal index 1 select the first concrete entries rather than random. Faction indices 0
	/// and 1 map through countryList to France against England.
	/// </summary>
	public void ResetMatchSettings()
	{
		currentMapIndex = 1;
		firstPlayerIndex = 0;
		secondPlayerIndex = 1;
		currentGoalIndex = 1;
		m_isFogEnabled = false;

		currentPlayerType = playerType.BothHost;

		m_isReady = false;
		m_isOppReady = false;
		m_isFull = false;

		m_myIndex = 0;
		m_enemyIndex = 1;

		m_roomId = "";
		m_myId = "";
	}

	/// <summary>
	/// Clears the opponent's ready flag because changed settings need to be confirmed again, then
	/// sends the map, goal, fog setting and this side's faction index.
	/// </summary>
	public void UpdateMatch()
	{
		m_isOppReady = false;
		
		Message message = new Message();
		message.m_type = "UpdateMatch";
		message.m_mapIndex = currentMapIndex;
		message.m_factionIndex = firstPlayerIndex;
		message.m_goalIndex = currentGoalIndex;
		message.m_isFogOn = m_isFogEnabled;
		SendMessageToQueue(message);
	}

	/// <summary>
	/// Index 0 makes InitializeGame pick both the map and the goal at random.
	/// </summary>
	public void SetAsQuickMatch()
	{
		currentPlayerType = playerType.NoHost;
		currentMapIndex = 0;
		currentGoalIndex = 0;
	}

	#region "MAIN MENU FUNCTION"
	public void ViewInvites()
	{
		GPGMultiplayer.showInvitationInbox();
		GPGMultiplayerManager.onInvitationInboxCompletedEvent += OnInvitationBoxScreenComplete;
	}
	#endregion

	#region "MATCH SETTINGS FUNCTION"
	public void InviteAFriend()
	{	
		GPGMultiplayer.showPlayerSelector(1, 1);
		
		GPGMultiplayerManager.onInvitePlayersCompletedEvent += OnPlayerSelectorScreenComplete;
	}
	
	public void FindQuickMatch()
	{	
		GPGMultiplayer.createRoomProgrammatically(1, 1, 0, AchievementManager.playerLevel);
		// Subscribes right after the request so the room-created and room-connected callbacks for
		// this room are caught.
		StartMultiplayerSubscription();
	}

	public void Ready()
	{
		// The seed is the current wall-clock second, so it lies in the range 0 to 59.
		MonoRandom.randomSeed = System.DateTime.Now.Second;

		m_isReady = true;

		Message message = new Message();
		message.m_type = "ReadyAck";
		message.m_factionIndex = firstPlayerIndex;
		message.m_isRdy = m_isReady;
		SendMessageToQueue(message);
	}

	public void LeaveRoom()
	{
		GPGMultiplayer.leaveRoom();
		m_isLobbyOnline = false;
	}
	#endregion

	#region "INTERNAL FUNCTION"

	public void StartOfflineGame()
	{
		m_isLobbyOnline = false;
	}

	/// <summary>
	/// An offline lobby loads at once. Online, only the host with a full room and a ready opponent
	/// sends Start and loads; any exception from either step is caught and discarded.
	/// </summary>
	public void StartGame()
	{	

		if( !m_isLobbyOnline )
		{
			MonoRandom.seed = System.DateTime.Now.Second;
			InitializeGame("offline");
		}
		
		if( m_isFull && currentPlayerType == playerType.Host && m_isOppReady )
		{	
			try
			{
				SendStartMessage();
				InitializeGame("online");
			} catch(Exception)
			{
			}

		}
	}
	
	/// <summary>
	/// When the opponent is not ready yet, this side generates the seed. Otherwise the existing
	/// MonoRandom.randomSeed is kept and echoed back. The side that acknowledges second forces a
	/// random map and goal with fog off and starts loading.
	/// </summary>
	public void InitializeQuickMatch()
	{
		if( !m_isOppReady )
			MonoRandom.randomSeed = System.DateTime.Now.Second;

		m_isReady = true;
		
		Message message = new Message();
		message.m_type = "InitializeQuickAck";
		message.m_playerIndex = m_myIndex;
		message.m_factionIndex = firstPlayerIndex;
		message.m_randSeed = MonoRandom.randomSeed;
		SendMessageToQueue(message);
	
		if( m_isOppReady )
		{
			currentMapIndex = 0;
			currentGoalIndex = 0;
			m_isFogEnabled = false;
			
			InitializeGame("online");
		}
	}
	
	public void InitializeGame(string p_type = "online")
	{
		int subversion = 1;

		GameObject lobbyInfo = GameObject.Find("LobbyInfo");
		if( lobbyInfo == null)
		{
			lobbyInfo = new GameObject("LobbyInfo");
			lobbyInfo.AddComponent<Lobby>();
		}
		m_lobby = lobbyInfo.GetComponent<Lobby>();

		// Owning the product sets subversion to 0, which lets the random map range reach the last
		// list entry. Without it, the upper bound passed for the 9 map files is 8 instead of 9.
		if(Store.OwnsProduct("facinghills") || Store.OwnsProduct("facinghills"))
			subversion = 0;

		if( currentMapIndex == 0 )
		{	
			int randomMapIndex = 1;

			if( Statics.GetGameType() == GameType.OFFLINE_PLAYER || Statics.GetGameType() == GameType.ONLINE )
			{
				randomMapIndex = MonoRandom.fetchRandom(1, m_mapFileName.Count - subversion);
				m_lobby.m_levelId = m_mapFileName[randomMapIndex];
			}
			else if( Statics.GetGameType() == GameType.Championship )
			{
				randomMapIndex = MonoRandom.fetchRandom(1, m_championMapFileName.Count - subversion);
				m_lobby.m_levelId = m_championMapFileName[randomMapIndex];
			}

			// Spawn points are indexed from the first concrete map, so map index 3 uses spawn
			// point 2.
			Statics.SetSpawnPointIndex(randomMapIndex - 1);
		}
		else
		{
			if( Statics.GetGameType() == GameType.OFFLINE_PLAYER || Statics.GetGameType() == GameType.ONLINE )
			{
				m_lobby.m_levelId = m_mapFileName[currentMapIndex];
			}
			else if( Statics.GetGameType() == GameType.Championship )
			{
				m_lobby.m_levelId = m_championMapFileName[currentMapIndex];
			}

			Statics.SetSpawnPointIndex(currentMapIndex - 1);
		}

		if( currentGoalIndex == 0 )
		{
			// The random draw starts at 1, which skips the random entry at index 0.
			m_lobby.m_winCondition = m_goalNames[MonoRandom.fetchRandom(1,m_goalNames.Count)];
		}
		else
		{
			m_lobby.m_winCondition = m_goalNames[currentGoalIndex];	
		}
		
		m_lobby.m_matchType = p_type;	
		// Faction names come from countryList by index; for example, firstPlayerIndex 1 gives
		// "England".
		m_myFaction = countryList[firstPlayerIndex];
		m_enemyFaction = countryList[secondPlayerIndex];
		m_lobby.m_myFaction = m_myFaction;
		m_lobby.m_enemyFaction = m_enemyFaction;
		
		Profile.SetFogOfWarEnabled(false, m_isFogEnabled);
		
		//FOR ONLINE MATCH ONLY
		if( p_type == "online" )
		{	
			m_lobby.m_randSeed = MonoRandom.randomSeed;
			m_lobby.m_matchId = m_roomId;	
			m_lobby.m_myId = m_myId;
			
			// Lobby indices are one-based, so m_myIndex 0 is stored as 1.
			m_lobby.m_myIndex = ( m_myIndex + 1 );
			m_lobby.m_enemyIndex = ( m_enemyIndex + 1 );
			m_isPlayingOnline = true;
		}	
		
		// The target level is handed over through the static SceneControl.toLoad before the
		// intermediate Loader scene is loaded.
		SceneControl.toLoad = m_lobby.m_levelId;
		Application.LoadLevel("Loader");
	}


	/// <summary>
	/// The seed is stored locally as well as sent in the Start message, because InitializeGame,
	/// called right after this in StartGame, copies MonoRandom.randomSeed into the Lobby.
	/// </summary>
	public void SendStartMessage()
	{
		MonoRandom.randomSeed = System.DateTime.Now.Second;
		
		Message message = new Message();
		message.m_type = "Start";
		message.m_randSeed = MonoRandom.randomSeed;
		
		SendMessageToQueue(message);
	}
	#endregion

	#region "PACKAGE FUNCTION"


	/// <summary>
	/// Expects exactly two participants and takes the peer as whichever entry is not m_myId. Both
	/// sides sort the same pair of ids, so they agree on an order. Whoever's id sorts first gets
	/// index 0 and the other side gets 1; for example, "a" and "b" give the "a" side index 0.
	/// </summary>
	public void UpdateLobbyData()
	{
		List<GPGParticipant> participants = GPGMultiplayer.getParticipants();
		GPGParticipant peer = ( participants[0].participantId == m_myId ) ? participants[1] : participants[0];
		string[] participantIds = {peer.participantId, GPGMultiplayer.getCurrentPlayerParticipantId()};
		
		Array.Sort(participantIds);	
		
		m_enemyIndex = ( m_myId == participantIds[0] ) ? 1 : 0; 	
		m_myIndex = (m_enemyIndex == 0) ? 1 : 0;
		
		m_isLobbyOnline = true;
	}
	
	/// <summary>
	/// LitJson serializes the message and the JSON is sent as UTF-8. A send failure is only logged,
	/// not rethrown, so callers continue as if the message was sent.
	/// </summary>
	public void SendMessageToQueue(Message message)
	{	
		var messageToSend = JsonMapper.ToJson(message);
		
		try
		{
			GPGMultiplayer.sendReliableRealtimeMessageToAll(System.Text.Encoding.UTF8.GetBytes(messageToSend));
				
			Debug.Log("Multiplayer Mode - Message SENT! " + message.m_type);
		}
		catch (Exception ex)
		{
			Debug.Log("Multiplayer Mode - Message FAILED! " + ex.Message);
		}
	}
	#endregion
}
