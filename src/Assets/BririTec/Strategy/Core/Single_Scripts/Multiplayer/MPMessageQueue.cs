using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The messages received from the online opponent, in order. The lobby's ("UpdateMatch", "ReadyAck", "Start",
// "InitializeQuickAck") take effect as they arrive, before MultiplayerMode tells the lobby's screen. "ConnectAck" tells
// that the opponent's map has started (didReceiveAck; didSentAck tells that ours was sent). The game's messages wait in
// the queue: each frame the online game plays the one at the head through the game's own methods, once its first turn
// has begun and no move or end of turn is under way, and ResolveCurrent moves on when that action has completed (a move
// when the unit arrives, a battle when it is over, the others at once).
public static class MPMessageQueue
{
	public static Queue<Message> m_messageQueue = new Queue<Message>();
	public static bool didSentAck;
	public static bool didReceiveAck;

	private static Message m_playing;

	private static JsonSerializerOptions m_jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public static void Enqueue(string json)
	{
		Message message = JsonSerializer.Deserialize<Message>(json, m_jsonOptions);

		if (message.m_type == "ConnectAck")
		{
			didReceiveAck = true;
		}
		else if (!ApplyLobbyMessage(message))
		{
			m_messageQueue.Enqueue(message);
		}
	}

	// A lobby's message takes effect at once; a match is being set up, so neither side's map has sent its ack yet (the
	// last match's, left at the end of a frame, may have sent one again). False for the game's messages.
	private static bool ApplyLobbyMessage(Message message)
	{
		switch (message.m_type)
		{
			case "UpdateMatch":
				// The host's map, goal and fog; either side's faction. A change asks both to get ready again.
				if (MultiplayerMode.currentPlayerType != MultiplayerMode.playerType.Host)
				{
					MultiplayerMode.currentMapIndex = message.m_mapIndex;
					MultiplayerMode.currentGoalIndex = message.m_goalIndex;
					MultiplayerMode.m_isFogEnabled = message.m_isFogOn;
				}
				MultiplayerMode.secondPlayerIndex = message.m_factionIndex;
				MultiplayerMode.m_isReady = false;
				MultiplayerMode.m_isOppReady = false;
				break;
			case "ReadyAck":
				MultiplayerMode.secondPlayerIndex = message.m_factionIndex;
				MultiplayerMode.m_isOppReady = message.m_isRdy;
				break;
			case "Start":
				MonoRandom.randomSeed = message.m_randSeed;
				MultiplayerMode.Instance.InitializeGame("online");
				break;
			case "InitializeQuickAck":
				// The seed of the first side to be ready; of the first participant if both were at once.
				MultiplayerMode.secondPlayerIndex = message.m_factionIndex;
				if (!MultiplayerMode.m_isReady || message.m_playerIndex == 0)
					MonoRandom.randomSeed = message.m_randSeed;
				MultiplayerMode.m_isOppReady = true;
				if (MultiplayerMode.m_isReady)
					MultiplayerMode.Instance.InitializeGame("online");
				break;
			default:
				return false;
		}
		didSentAck = false;
		didReceiveAck = false;
		return true;
	}

	public static Message Peek()
	{
		return m_messageQueue.Count > 0 ? m_messageQueue.Peek() : null;
	}

	// The message being played has completed.
	public static void ResolveCurrent()
	{
		if (m_messageQueue.Count > 0 && m_messageQueue.Peek() == m_playing)
			m_messageQueue.Dequeue();
	}

	// Each frame of the online game: its first turn begins once both maps have started; then the head message plays.
	public static void PlayCurrent(OnlineMultiplayerGame game)
	{
		if (game.IsStateInit())
		{
			if (!didReceiveAck)
				return;
			game.StateToRunning();
			game.CurrentPlayer.StartTurn();
			game.CenterOnUnit();
		}

		Message message = Peek();
		if (message == null || message == m_playing || !game.allowInput)
			return;

		m_playing = message;
		Debug.Log("Multiplayer Mode - Message PLAYED " + message.m_type);
		if (!Play(game, message))
			ResolveCurrent();
		if (!game.CurrentPlayer.IsMe && game.GetControllerState() != WaitingState.Instance)
			game.ChangeControllerState(WaitingState.Instance);
	}

	// Plays a message as the opponent's action did; true while the action is still under way.
	private static bool Play(OnlineMultiplayerGame game, Message message)
	{
		Unit troop = UnitAt(game, message.m_troopTile, TileNode.TileType.LandUnit);
		Building building = UnitAt(game, message.m_troopTile, TileNode.TileType.Building) as Building;
		switch (message.m_type)
		{
			case "Move":
				return troop is Troop && game.MoveTroop((Troop)troop, game.map[message.m_destinationTile]);
			case "Attack":
				Unit victim = UnitAt(game, message.m_targetTroopTile, TileNode.TileType.LandUnit);
				if (victim == null)
					victim = UnitAt(game, message.m_targetTroopTile, TileNode.TileType.Building);
				if (!(troop is Troop) || victim == null)
					return false;
				MonoRandom.seed = message.m_randSeed;
				game.DoBattle((Troop)troop, victim);
				return true;
			case "Merge":
				game.MergeUnit(UnitAt(game, message.m_targetTroopTile, TileNode.TileType.LandUnit), troop);
				break;
			case "Build":
				((PeasantTroop)troop).Build((Building)Resources.Load(message.m_resourcePath, typeof(Building)));
				break;
			case "Train":
				building.Train((Troop)Resources.Load(message.m_resourcePath, typeof(Troop)));
				break;
			case "Upgrade":
				building.Upgrade();
				break;
			case "Salvage":
				game.SelectTile(building.node, true);
				game.SalvageBuilding(building);
				break;
			case "Research":
				game.InGameUI.m_techTreePanel.OnlineTechResearch(message.m_techIndex, message.m_pointsReq, message.m_techUpgradeLevel);
				break;
			case "Skill":
				troop.DoAction(message.m_skillIndex);
				break;
			case "EndTurn":
				game.EndTurn();
				break;
		}
		return false;
	}

	private static Unit UnitAt(Game game, int tile, TileNode.TileType level)
	{
		return game.map[tile].GetUnitInLevel(level) as Unit;
	}
}
