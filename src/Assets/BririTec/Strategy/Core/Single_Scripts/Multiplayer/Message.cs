// One online multiplayer message, sent as JSON by MultiplayerMode.SendMessageToQueue and parsed by MPMessageQueue.
// m_type names it ("UpdateMatch", "ReadyAck", "Start", "InitializeQuickAck", "ConnectAck", "Move", "Attack", "Merge",
// "Build", "Salvage", "Train", "Upgrade", "Research", "Skill", "EndTurn"); the other fields are its data.
public class Message
{
	public string m_type;
	public int m_mapIndex;
	public int m_factionIndex;
	public int m_goalIndex;
	public bool m_isFogOn;
	public bool m_isRdy;
	public int m_playerIndex;
	public int m_randSeed;
	public int m_troopTile;
	public int m_destinationTile;
	public int m_targetTroopTile;
	public string m_resourcePath;
	public int m_skillIndex;
	public int m_techIndex;
	public int m_pointsReq;
	public int m_techUpgradeLevel;
}
