using UnityEngine;

// The match settings that MultiplayerMode.InitializeGame hands to the map scene (object "LobbyInfo").
// It outlives the scene loads; the map's Game destroys it when the match ends or is left.
public class Lobby : MonoBehaviour
{
	public string m_levelId;
	public string m_winCondition;
	public string m_matchType;
	public string m_myFaction;
	public string m_enemyFaction;
	public int m_randSeed;
	public string m_matchId;
	public string m_myId;
	public int m_myIndex;
	public int m_enemyIndex;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
