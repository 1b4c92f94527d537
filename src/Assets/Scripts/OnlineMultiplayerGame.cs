/*
 * Runs the online multiplayer match on top of Game. Start takes indices and factions from the
 * lobby, picks a starting player and spawns each player's town, hero and peasants at fixed spawn
 * nodes. During a turn, actions by the local player are turned into messages for the peer. A move
 * is held back in m_lastMove and sent only before a follow-up action or on confirmation, and it is
 * dropped on undo. Each frame, Update plays queued incoming messages, and the move and battle
 * completion callbacks resolve the matching queued message so playback can go on. Leaving,
 * quitting or losing the peer ends the room, resets the static ack flags and shows results.
 */
using System;
using UnityEngine;

// Handles settings and logic specific to online multiplayer mode.
public class OnlineMultiplayerGame : Game
{ 
    // Singleton
    public static OnlineMultiplayerGame Instance { get; private set; }
    
    public UI m_strategyPanel;
    public Transform m_bg;
    public Transform m_resume;
    public Transform m_endTurn;
    public Transform m_research;
    public Transform m_goal;
    public GameObject m_review;
    public Transform m_scores;

    [SerializeField]
    private EndTurnPanel m_endTurnPanel;

    private Lobby m_lobby;

    /// <summary>
    /// Move recorded by MoveTroop but not yet sent; it is flushed before a following attack, merge,
    /// build, salvage or skill message, or when the action is confirmed.
    /// </summary>
    private int m_enemyIndex;

    Message m_lastMove = null;

	/// <summary>
	/// Spawn tile indices; player i uses m_startNodes[i - 1].
	/// </summary>
	public int[] m_startNodes;

    // Used for starting a game after connecting up.
    public override void Awake()
    {
        // Instance is assigned before the game-type check, so it is set even when the component
        // then removes itself.
        Instance = this;

        // Outside online games this component destroys itself and skips all setup.
        if (Statics.GetGameType() != GameType.ONLINE)
        {
            Destroy(GetComponent<OnlineMultiplayerGame>());
            return;
        }

		m_startNodes = Statics.GetSpawnPoints();

        base.Awake();

        Analytics.Instance.LogEvent(new EventHitBuilder()
          .SetEventCategory("Multiplayer")
          .SetEventAction("Played")
          .SetEventLabel("Online"));

        // The end-turn dialog's three buttons map to toggling the don't-show-again option,
        // confirming and cancelling.
        m_endTurnPanel.OnFunction1Event += NoShowAgainPanel;
        m_endTurnPanel.OnFunction2Event += endMyTurn;
        m_endTurnPanel.OnFunction3Event += cancelEndTurn;

    }

    public override void Start()
    {
        base.Start();

        DetectPremadeUnits();

        IsPaused = false;
        // Input stays off after setup; the state machine entered at the end of PreparePlayers
        // governs it.
        allowInput = false;
                
        m_lobby = (Lobby)FindObjectOfType(typeof(Lobby));

        InitHealthBars();

        // Setup players ======================================================

        Profile.currMatchIndex = m_lobby.m_myIndex;

        // Our player, with faction.
        Players[m_lobby.m_myIndex].Name = m_lobby.m_myFaction;
 

        // Opponent
        Players[m_lobby.m_enemyIndex].Name = m_lobby.m_enemyFaction;
      
        //setup turn state
        CurrentPlayer = Players[MonoRandom.fetchRandom(1, 3)];

        // The starting player is drawn with MonoRandom.fetchRandom(1, 3), and CurrentTeam is set
        // to the local or enemy lobby index depending on whether that player is local.
        CurrentTeam = CurrentPlayer.IsMe ? m_lobby.m_myIndex : m_lobby.m_enemyIndex;

        PreparePlayers();
        CenterOnUnit();
        InGameUI.m_goalPanel.SetTitleAndMessage(Localization.Localize("game_button_goal"), Localization.Localize(m_lobby.m_winCondition));

        MultiplayerMode.OnPeerLeftEvent += OnPeerLeft;
    }

    public void PreparePlayers()
    {
        Debug.Log("El indice es " + m_lobby.m_myIndex);
        Debug.Log("con la facción " + m_lobby.m_myFaction);
        Debug.Log("El indice enemigo es " + m_lobby.m_enemyIndex);
        Debug.Log("con la facción " + m_lobby.m_enemyFaction);

        // Enum.Parse throws if the lobby's faction string names no Faction value.
        Players[m_lobby.m_myIndex].Faction = (Faction)Enum.Parse(typeof(Faction), m_lobby.m_myFaction);

        Players[m_lobby.m_enemyIndex].Faction = (Faction)Enum.Parse(typeof(Faction), m_lobby.m_enemyFaction);

        // Spawn capitals, heroes and peasants ================================
        for (int i = 1; i < Players.Length; ++i)
        {
            // Loop starts at 1, so Players[0] gets no units; the hero and two peasants take the
            // first three tiles returned by GetPathable(1, ...) around the town.
            Unit town = SpawnUnitAtPoint(map[m_startNodes[i-1]], UnitType.Town, Players[i]);
     
            // Hero.
            SpawnUnitAtPoint(town.node.GetPathable(1, TileNode.TileType.LandUnit, Players[i].Team)[0],
                UnitType.Hero, Players[i]);
            
            // Peasants.
            SpawnUnitAtPoint(town.node.GetPathable(1, TileNode.TileType.LandUnit, Players[i].Team)[1],
                UnitType.Peasant, Players[i]);

            SpawnUnitAtPoint(town.node.GetPathable(1, TileNode.TileType.LandUnit, Players[i].Team)[2],
                UnitType.Peasant, Players[i]);
        }
		
        if (!FogMaker.m_isFogOn)
        {
            for (int i = 1; i < Players.Length; ++i)
            {
                // Rotate troops to face other players capital.
                int oppositePlayer = i == 1 ? 2 : 1;
                // Assumes exactly players 1 and 2, each with a capital spawned above.
                Quaternion rotation = Quaternion.LookRotation(Players[oppositePlayer].Capital.transform.position - Players[i].Capital.transform.position);
                foreach (Troop troop in Players[i].Troops)
                {
                    troop.transform.rotation = rotation;
                }
            }
        }

        // After the UI refresh, the controller is put into WaitingState to start play.
        InGameUI.m_topPanel.UpdateAll();

        // Start the game ====================================================
        ChangeControllerState(WaitingState.Instance);
    }

    public override void Update()
    {
		// Sends ConnectAck once; the static flag stays set until BackToMainMenu or
		// OnApplicationQuit clears it.
		if(!MPMessageQueue.didSentAck){
			Message connectMessage = new Message();
			connectMessage.m_type = "ConnectAck";
			MultiplayerMode.Instance.SendMessageToQueue(connectMessage);
			MPMessageQueue.didSentAck = true;
		}
		// Incoming messages are played before the base update each frame.
		MPMessageQueue.PlayCurrent(this);

        base.Update();
    }
	
	public void showEndTurnPanel(){
        // The "endTurnPanel" pref defaults to 1, meaning ask for confirmation; 0 ends the turn
        // immediately.
        if (UnityEngine.PlayerPrefs.GetInt("endTurnPanel", 1) != 0){
             m_endTurnPanel.ShowMessage(Localization.Localize("game_button_endTurn"), Localization.Localize("title_label_areYouSureEndTurn"));
        }
        else
            EndTurn();
    }

    private void NoShowAgainPanel() {
        // Toggles the pref between 1 and 0 and sets the checkbox sprite to match, then tells the
        // settings UI to sync its own control.
        if (UnityEngine.PlayerPrefs.GetInt("endTurnPanel", 1) == 1) {
            Debug.Log("$$$$$$ Paso por 4");
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().target.spriteName = "cbx_on";
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().normalSprite = "cbx_on";
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().hoverSprite = "cbx_on";
            PlayerPrefs.SetInt("endTurnPanel", 0);
        }
        else if (PlayerPrefs.GetInt("endTurnPanel") == 0) {
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().target.spriteName = "cbx_off";
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().normalSprite = "cbx_off";
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton>().hoverSprite = "cbx_off";
            PlayerPrefs.SetInt("endTurnPanel", 1);
        }
        InGameUI.m_settingsPanel.GetComponent<SettingsUI>().ChangeEndTurnState();
    }

    private void endMyTurn() {
        EndTurn();
    }
    
    private void cancelEndTurn() {
        // Detaches itself from the panel's third event and does nothing else.
        m_endTurnPanel.OnFunction3Event -= cancelEndTurn;
    }

    public override void OnUnitEvent(NaviUnit unit, int eventCode)
    {
        base.OnUnitEvent(unit, eventCode);
        
        // On arrival at new tile
        if (eventCode == (int)UnitEventCode.MoveComplete ) {
			// When a replayed move finishes, the queued Move message is resolved so the next
			// message can play.
			if(MPMessageQueue.Peek() != null && MPMessageQueue.Peek().m_type == "Move")
				MPMessageQueue.ResolveCurrent();
			
		}
    }

    public override bool MoveTroop(Troop p_troop, TileNode p_node)
    {
		// Only the local player's moves are recorded; moves replayed from the peer pass straight
		// to the base.
		if (CurrentPlayer.IsMe) {
            m_lastMove = new Message();
            m_lastMove.m_type = "Move";
            m_lastMove.m_destinationTile = p_node.idx;
            m_lastMove.m_troopTile = p_troop.node.idx;
			Debug.Log(m_lastMove.m_troopTile + " -> " + m_lastMove.m_destinationTile);
        }
        
        return base.MoveTroop(p_troop, p_node);
    }

    public override void DoBattle(Troop p_attacker, Unit p_defender)
    {
        // Any pending move is sent first so the peer replays it before the attack.
        if (CurrentPlayer.IsMe) {
            if (m_lastMove != null) {
                MultiplayerMode.Instance.SendMessageToQueue(m_lastMove);
                m_lastMove = null;
            }
            Message attackMessage = new Message();
            attackMessage.m_type = "Attack";
            attackMessage.m_troopTile = p_attacker.node.idx;
            attackMessage.m_targetTroopTile = p_defender.node.idx;
            // The current random seed travels with the attack, along with the attacker and target
            // tiles.
            attackMessage.m_randSeed = MonoRandom.randomSeed;
            MultiplayerMode.Instance.SendMessageToQueue(attackMessage);
        }

        base.DoBattle(p_attacker, p_defender);
    }

    public void SendMergeMessage(int p_targetTroopTile, int p_troopTile) {
        if (m_lastMove != null) {
            MultiplayerMode.Instance.SendMessageToQueue(m_lastMove);
            m_lastMove = null;
        }

        Message mergeMessage = new Message();
        mergeMessage.m_type = "Merge";
        mergeMessage.m_targetTroopTile = p_targetTroopTile;
        mergeMessage.m_troopTile = p_troopTile;

        MultiplayerMode.Instance.SendMessageToQueue(mergeMessage);
    }

    public void SendBuildMessage(int p_troopTile, string p_resourcePath)
    {
        if (m_lastMove != null) {
            MultiplayerMode.Instance.SendMessageToQueue(m_lastMove);
            m_lastMove = null;
        }

        Message buildMessage = new Message();
        buildMessage.m_type = "Build";
        buildMessage.m_troopTile = p_troopTile;
        buildMessage.m_resourcePath = p_resourcePath;

        MultiplayerMode.Instance.SendMessageToQueue(buildMessage);
    }

    public void SendSalvageMessage(int p_buildingTile)
    {
        if (m_lastMove != null) {
            MultiplayerMode.Instance.SendMessageToQueue(m_lastMove);
            m_lastMove = null;
        }

        Message salvageMessage = new Message();
        salvageMessage.m_type = "Salvage";
        salvageMessage.m_troopTile = p_buildingTile;

        MultiplayerMode.Instance.SendMessageToQueue(salvageMessage);
    }

    /// <summary>
    /// Train, upgrade and research messages are sent at once and leave m_lastMove as it is.
    /// </summary>
    public void SendTrainMessage(int p_buildingTile, string p_resourcePath)
    {
        Message trainMessage = new Message();
        trainMessage.m_type = "Train";
        trainMessage.m_troopTile = p_buildingTile;
        trainMessage.m_resourcePath = p_resourcePath;

        MultiplayerMode.Instance.SendMessageToQueue(trainMessage);
    }

	public void SendUpgradeMessage(int p_buildingTile)
	{
		Message upgradeMessage = new Message();
		upgradeMessage.m_type = "Upgrade";
		upgradeMessage.m_troopTile = p_buildingTile;
		
		MultiplayerMode.Instance.SendMessageToQueue(upgradeMessage);
	}

    public void SendResearchMessage(int techIndex, int pointsReq, int techUpgradeLevel)
    {
        Message researchMessage = new Message();
        researchMessage.m_type = "Research";
        researchMessage.m_techIndex = techIndex;
        researchMessage.m_pointsReq = pointsReq;
        researchMessage.m_techUpgradeLevel = techUpgradeLevel;

        MultiplayerMode.Instance.SendMessageToQueue(researchMessage);
    }

    public void SendSkillMessage(int p_skillIndex, int p_troopTile)
    {
        if (m_lastMove != null) {
            MultiplayerMode.Instance.SendMessageToQueue(m_lastMove);
            m_lastMove = null;
        }

        Message skillMessage = new Message();
        skillMessage.m_type = "Skill";
        skillMessage.m_troopTile = p_troopTile;
        skillMessage.m_skillIndex = p_skillIndex;

        MultiplayerMode.Instance.SendMessageToQueue(skillMessage);
    }

    public override void ActionPromptUndo()
    {
        base.ActionPromptUndo();

        // Dropping the pending move means an undone move is never sent to the peer.
        m_lastMove = null;
    }

    public override void ActionPromptDone()
    {
        if (m_lastMove != null) {
            MultiplayerMode.Instance.SendMessageToQueue(m_lastMove);
            m_lastMove = null;
        }

        base.ActionPromptDone();
    }

    public override void OnBattleComplete(Unit attacker, Unit defender)
    {
        base.OnBattleComplete(attacker, defender);

        // Resolves the queued Attack message once the replayed battle completes, mirroring the
        // move case in OnUnitEvent.
        if (MPMessageQueue.Peek() != null && MPMessageQueue.Peek().m_type == "Attack")
            MPMessageQueue.ResolveCurrent();
    }

    public override void EndTurn()
    {
		// Only the local player's end of turn is announced; a turn end replayed from the peer is
		// not echoed back.
		if (CurrentPlayer.IsMe) {
            Message endTurnMessage = new Message();
            endTurnMessage.m_type = "EndTurn";
            MultiplayerMode.Instance.SendMessageToQueue(endTurnMessage);
        }

        base.EndTurn();
    }

    public override void Complete(BattlePlayer p_winner)
    {
        // Win or loss is judged from the local player's side for analytics.
        string type = p_winner.IsMe ? "Won" : "Lose";
        Analytics.Instance.LogEvent("Multiplayer", type, "Online", Convert.ToInt64(Time.timeSinceLevelLoad));

        if (m_lobby) {
            Destroy(m_lobby.gameObject);
        }

        GameResults results = new GameResults();
        results.winner = p_winner;

        allowInput = false;
        InGameUI.m_resultsPanel.m_gameResults = results;
        InGameUI.m_resultsPanel.Open();
    }

    /// <summary>
    /// Spawns a unit either a troop or building of the given info at the desired point in the level.
    /// </summary>
    public Unit SpawnUnitAtPoint(Vector3 p_point, UnitType p_type, BattlePlayer p_owner)
    {
        string path;

        // Looks for a troop prefab first, e.g. "Units/Troops/Town/Town_England", and if none
        // loads, tries "Units/Buildings/Town/Town_England".
        path = "Units/Troops/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
        Troop refTroop = (Troop)Resources.Load(path, typeof(Troop));

        if (refTroop == null)
        {
            path = "Units/Buildings/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
            Building refBuilding = (Building)Resources.Load(path, typeof(Building));
			// The point is turned into a tile with map.GetTileAtPos before spawning.
			return SpawnUnit(p_owner, refBuilding, map.GetTileAtPos(p_point), null);
		} else {
		    return SpawnUnit(p_owner, refTroop, map.GetTileAtPos(p_point), null);
		}
    }

	public Unit SpawnUnitAtPoint(TileNode p_node, UnitType p_type, BattlePlayer p_owner)
	{
		string path;
		
		path = "Units/Troops/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
		Troop refTroop = (Troop)Resources.Load(path, typeof(Troop));
		
		if (refTroop == null)
		{
			path = "Units/Buildings/" + p_type.ToString() + "/" + p_type.ToString() + "_" + p_owner.Faction;
			Building refBuilding = (Building)Resources.Load(path, typeof(Building));
			return SpawnUnit(p_owner, refBuilding, p_node, null);
		} else {
		    return SpawnUnit(p_owner, refTroop, p_node, null);
		}
	}

    public override void BackToMainMenu()
    {
        Analytics.Instance.LogEvent("Multiplayer", "Quit", "Online", Convert.ToInt64(Time.timeSinceLevelLoad));

        MultiplayerMode.Instance.LeaveRoom();
        
		// Resetting both ack flags lets the next online game send its ConnectAck again.
		MPMessageQueue.didReceiveAck = false;
		MPMessageQueue.didSentAck = false;
		
		if (m_lobby) {
			Destroy(m_lobby.gameObject);
		}
        
        base.BackToMainMenu();
    }

    public override void Quit()
    {
        Analytics.Instance.LogEvent("Multiplayer", "Quit", "Online", Convert.ToInt64(Time.timeSinceLevelLoad));

        Application.Quit();
    }

    private void OnApplicationQuit()
    {
        MultiplayerMode.Instance.LeaveRoom();

        MPMessageQueue.didReceiveAck = false;
        MPMessageQueue.didSentAck = false;
    }

    private void OnPeerLeft()
    {
        // When the peer leaves, the local player is declared the winner, checked via Players[1]
        // and otherwise Players[2].
        if (Players[1].IsMe) {
            Complete(Players[1]);
        }
        else {
            Complete(Players[2]);
        }

        MultiplayerMode.OnPeerLeftEvent -= OnPeerLeft;
    }

    private void OnDestroy()
    {
        // The peer-left event is static, so this handler must be removed when this object is
        // destroyed.
        MultiplayerMode.OnPeerLeftEvent -= OnPeerLeft;
    }
}
