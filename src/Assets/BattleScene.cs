using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleScene : UnityEngine.MonoBehaviour
{
	public static event Action BattleSceneOverEvent;
	public float m_attackerFreezeTime;
	public float m_siegeUnitFireDelay;
	public bool m_doneCharging;
	public void DoBattle(Troop attacker, Unit victim, BattleCompleteDelegate onComplete) { throw new System.NotImplementedException(); }
	public delegate void BattleCompleteDelegate(Unit attacker, Unit defender);
}
