/*
 * Runs a match on one device for two players, either hotseat or championship, where ChampionPlayer
 * takes the second player slot, on top of the Game base class. Awake removes this component for
 * any other game type. Start reads the Lobby left by MultiplayerMode, picks who moves first and
 * calls PreparePlayers. PreparePlayers sets factions from the Lobby, spawns each side's starting
 * units and starts the first turn. The end-turn panel's three buttons route to a don't-show-again
 * toggle kept in PlayerPrefs, to ending the turn, and to cancel. Finishing or quitting logs
 * analytics and destroys the Lobby object.
 */
using UnityEngine;
using System.Linq;

public class OfflineMultiplayerGame : Game {

	[SerializeField]
	private EndTurnPanel m_endTurnPanel;
	
	private Lobby m_lobby;
	
	public string mapName;
	
	public int[] m_startNodes;
	
	public UI m_strategyPanel;
	
	public Transform m_bg;
	public Transform m_resume;
	public Transform m_endTurn;
	public Transform m_research;
	public Transform m_goal;
	public GameObject m_review;
	public Transform m_scores;
	
	public AIPlayer ChampionPlayer;
	
	#region SINGLETON

	public static OfflineMultiplayerGame Instance
	{
		get;
		private set;
	}
	
	#endregion

	public override void Awake()
	{	
		// For other game types only this component is destroyed and base.Awake is skipped. For a
		// championship, the second player slot is replaced before base.Awake runs.
		if(Statics.GetGameType() != GameType.OFFLINE_PLAYER && Statics.GetGameType() != GameType.Championship)
		{
			Destroy(GetComponent<OfflineMultiplayerGame>());
		}
		else
		{
			if(Statics.GetGameType() == GameType.Championship)
			{
				Players[2] = ChampionPlayer;
			}
			m_startNodes = Statics.GetSpawnPoints();
			
			base.Awake();
			
			Analytics.Instance.LogEvent(new EventHitBuilder()
				.SetEventCategory("Multiplayer")
				.SetEventAction("Played")
				.SetEventLabel("Hotseat"));
			
			m_endTurnPanel.OnFunction1Event += NoShowAgainPanel;
			m_endTurnPanel.OnFunction2Event += endMyTurn;
			m_endTurnPanel.OnFunction3Event += cancelEndTurn;
		}
	}

	/// <summary>
	/// Removes widget 4 from the strategy panel and restacks the remaining buttons in 80-unit steps
	/// from 120 down to -200.
	/// </summary>
	private void SetMultiplayerStrategyPanel()
	{
		m_strategyPanel.m_widgets.RemoveAt(4); //Remove Review from Strategy UI
		
		m_review.SetActive(false);
		
		m_bg.localScale = new Vector3(580f, 620f, 1f);
		m_resume.localPosition = new Vector3(0f, 120f, 0f);
		m_research.localPosition = new Vector3(0f, 40f, 0f);
		m_goal.localPosition = new Vector3(0f, -40f, 0f);
		m_scores.localPosition = new Vector3(0f, -120f, 0f);
		m_endTurn.localPosition = new Vector3(0f, -200f, 0f);
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();

		DetectPremadeUnits();
		
		Instance = this;
		
		Game.IsPaused = false;
		
		allowInput = false;
		
		// The Lobby must be found here, before the goal panel reads its win condition and
		// PreparePlayers reads its factions.
		m_lobby = (Lobby)FindObjectOfType(typeof(Lobby));
		Profile.currMatchIndex = 1;

		InitHealthBars();

		if(Statics.GetGameType() == GameType.Championship)
		{
			CurrentPlayer = Players[1];
		}
		else
		{
			// Integer Random.Range excludes its maximum, so the first player is Players[1] or
			// Players[2] at random; a championship always starts with Players[1].
			CurrentPlayer = Players[Random.Range(1,3)];
		}
		CurrentTeam = CurrentPlayer.Team;
		
		InGameUI.m_goalPanel.SetTitleAndMessage(Localization.Localize("game_button_goal"), Localization.Localize(m_lobby.m_winCondition));

		PreparePlayers();
	}
	
	public void PreparePlayers()
	{
		Debug.Log("Player 1: " + m_lobby.m_myFaction);
		Debug.Log("Player 2: " + m_lobby.m_enemyFaction);
		
		// Enum.Parse needs the Lobby faction string to match a Faction member name exactly;
		// otherwise it throws.
		Players[1].Faction = (Faction) System.Enum.Parse(typeof(Faction), m_lobby.m_myFaction); 
		Players[2].Faction = (Faction) System.Enum.Parse(typeof(Faction), m_lobby.m_enemyFaction);
		
		//Spawn Town, Hero and two Peasants

		for( int i = 1; i < Players.Length; i++ ) //Length 3 ( 0 - 2 )
		{	
			// Each player's town goes on start node i-1, and the hero and two peasants take the
			// first three pathable land tiles within one step of the town's node.
			Unit t_capitalTown = SpawnUnitAtPoint(map[m_startNodes[i-1]], UnitType.Town, Players[i]);
			SpawnUnitAtPoint(t_capitalTown.node.GetPathable(1, TileNode.TileType.LandUnit, Players[i].Team)[0], UnitType.Hero, Players[i]);
			SpawnUnitAtPoint(t_capitalTown.node.GetPathable(1, TileNode.TileType.LandUnit, Players[i].Team)[1], UnitType.Peasant, Players[i]);
			SpawnUnitAtPoint(t_capitalTown.node.GetPathable(1, TileNode.TileType.LandUnit, Players[i].Team)[2], UnitType.Peasant, Players[i]);
		}

		// Units are turned to face the enemy only when fog is off.
		if(!FogMaker.m_isFogOn)
		{
			for( int i = 1; i < Players.Length; i++ ) //Length 3 ( 0 - 2 )
			{
				// With two players at indices 1 and 2, the enemy is always the other index.
				int enemyIndex = i == 1 ? 2 : 1;
				var targetDir = Quaternion.LookRotation(Players[enemyIndex].Capital.transform.position - Players[i].Capital.transform.position);
				
				foreach(Troop troop in Players[i].Troops )
				{
					troop.transform.rotation = targetDir;
				}
			}
		}
		
		allowInput = true;
		CenterOnUnit(null);
		CurrentPlayer.StartTurn();
	}

	/// <summary>
	/// Tries the troop prefab path first, for example "Units/Troops/Hero/Hero_France". If no Troop
	/// loads, it uses the building path, for example "Units/Buildings/Town/Town_France".
	/// </summary>
	public Unit SpawnUnitAtPoint(Vector3 p_point, UnitType p_type, BattlePlayer p_owner)
	{
		string path = "Units/Troops/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
		
		Troop prefab = (Troop)Resources.Load(path, typeof(Troop));
		
		if (prefab == null)
		{	
			path = "Units/Buildings/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
			
			Building building = (Building)Resources.Load(path, typeof(Building));
			
			return SpawnUnit(p_owner, building, map.GetTileAtPos(p_point));
		}
		else
		{	
			return SpawnUnit(p_owner, prefab, map.GetTileAtPos(p_point));
		}
	}

	/// <summary>
	/// Same lookup as the overload above, but it spawns on the given node instead of resolving a
	/// tile from a position.
	/// </summary>
	public Unit SpawnUnitAtPoint(TileNode p_node, UnitType p_type, BattlePlayer p_owner)
	{	
		string path = "Units/Troops/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
		
		Troop prefab = (Troop)Resources.Load(path, typeof(Troop));
		
		if (prefab == null)
		{	
			path = "Units/Buildings/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
			
			Building building = (Building)Resources.Load(path, typeof(Building));
			
			return SpawnUnit(p_owner, building, p_node);
		}
		else
		{	
			return SpawnUnit(p_owner, prefab, p_node);
		}
	}

	public void showEndTurnPanel()
	{
		// The "endTurnPanel" preference defaults to 1, which shows the confirmation panel; 0 ends
		// the turn without asking.
		if(PlayerPrefs.GetInt("endTurnPanel", 1) == 0)
		{
			EndTurn();
		}
		else
		{
			m_endTurnPanel.ShowMessage(Localization.Localize("game_button_endTurn"), Localization.Localize("title_label_areYouSureEndTurn"));
		}
	}

	/// <summary>
	/// Flips the preference between 1 and 0 and switches checkbox widget 2's sprites to match, then
	/// notifies SettingsUI so its end-turn setting updates.
	/// </summary>
	void NoShowAgainPanel()
	{
		if(PlayerPrefs.GetInt("endTurnPanel", 1) == 1)
		{
			m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().target.spriteName = "cbx_on";
			m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().normalSprite = "cbx_on";
			m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().hoverSprite = "cbx_on";
			PlayerPrefs.SetInt("endTurnPanel", 0);
		}

		else if(PlayerPrefs.GetInt("endTurnPanel") == 0)
		{
			m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().target.spriteName = "cbx_off";
			m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().normalSprite = "cbx_off";
			m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().hoverSprite = "cbx_off";
			PlayerPrefs.SetInt("endTurnPanel", 1);
		}
		
		InGameUI.m_settingsPanel.GetComponent<SettingsUI>().ChangeEndTurnState();
	}

	private void endMyTurn()
	{
		EndTurn();
	}

	private void cancelEndTurn()
	{
		// Unsubscribes itself, so only the first cancel after Awake reaches this handler.
		m_endTurnPanel.OnFunction3Event -= cancelEndTurn;
	}
	
	public override void Complete(BattlePlayer p_winner)
	{
		Controller.Restrict = false;
		
		string analyticsWinLose = p_winner.IsMe ? "Won" : "Lose";
		Analytics.Instance.LogEvent("Multiplayer", analyticsWinLose, "Hotseat", System.Convert.ToInt64(Time.timeSinceLevelLoad));
		
		// The Lumber Baron achievement unlocks at 5 or more sawmills, regardless of who won.
		if(numberOfSawmills >= 5) //Lumber Baron
		{
			AchievementManager.UnlockAchievement(AchievementList.kLumberBaronID);
		}

		if(Statics.GetGameType() == GameType.Championship && p_winner.IsMe)
		{
			AchievementManager.IncrementAchievement(AchievementList.kChampionsChampionID, 1);
		}
		
		// Destroying the Lobby lets InitializeGame create a fresh "LobbyInfo" object for the next
		// match.
		if(m_lobby != null && m_lobby.gameObject)
		{
			Destroy(m_lobby.gameObject);
		}
		
		GameResults gameResults = new GameResults();
		gameResults.winner = p_winner;
		
		allowInput = false;
		
		InGameUI.m_resultsPanel.m_gameResults = gameResults;
		InGameUI.m_resultsPanel.Open();
	}
	
	/// <summary>
	/// Resets input restriction, logs the quit with the time since the level loaded, and destroys
	/// the Lobby before the base Quit runs.
	/// </summary>
	public override void Quit()
	{
		Controller.Restrict = false;
		
		Analytics.Instance.LogEvent("Multiplayer", "Quit", "Hotseat", System.Convert.ToInt64(Time.timeSinceLevelLoad));
		
		Destroy(m_lobby.gameObject);
		
		
		base.Quit();
	}

	public override void BackToMainMenu()
	{
		Controller.Restrict = false;
		
		Analytics.Instance.LogEvent("Multiplayer", "Quit", "Hotseat", System.Convert.ToInt64(Time.timeSinceLevelLoad));
		
		base.BackToMainMenu();
	}
}
