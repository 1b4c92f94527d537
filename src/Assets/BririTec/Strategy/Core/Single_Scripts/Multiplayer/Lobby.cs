using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lobby : UnityEngine.MonoBehaviour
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
}
