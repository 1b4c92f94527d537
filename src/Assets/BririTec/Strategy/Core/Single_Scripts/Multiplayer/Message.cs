using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
