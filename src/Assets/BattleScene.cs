using System;
using System.Collections;
using Prime31;
using UnityEngine;

// The close-up battle between two units: the attacker strikes (after the charge, or the siege engine's shot), then the
// defender strikes back if it is a troop still standing and the attacker is no archer (as BattlePrompt predicts). Damage
// is each unit's own GetDamageTo, taken from Health; a unit brought to 0 dies (OnDeath) and counts as its slayer's kill,
// a building as its capture. Skipped battles resolve at once; a click (SkipBattleUI) ends the cut-scene early.
public class BattleScene : MonoBehaviour
{
	public static event Action BattleSceneOverEvent;

	public float m_attackerFreezeTime = 2f;
	public float m_siegeUnitFireDelay = 3f;
	public bool m_doneCharging;

	private const float m_counterDelay = 3.5f;
	private const float m_endDelay = 2.5f;

	private Troop m_attacker;
	private Unit m_victim;
	private Action<Unit, Unit> m_onComplete;
	private int m_strikes;

	public void DoBattle(Troop attacker, Unit victim, Action<Unit, Unit> onComplete)
	{
		m_attacker = attacker;
		m_victim = victim;
		m_onComplete = onComplete;
		m_strikes = 0;
		m_doneCharging = false;

		if (Game.Instance.skipBattles)
		{
			EndBattle();
		}
		else
		{
			StartCoroutine("PlayBattle");
		}
	}

	private IEnumerator PlayBattle()
	{
		yield return new WaitForSeconds(m_attacker.isSiegeUnit ? m_siegeUnitFireDelay : m_attackerFreezeTime);
		Strike();
		m_doneCharging = true;
		yield return new WaitForSeconds(m_counterDelay);
		Strike();
		yield return new WaitForSeconds(m_endDelay);
		EndBattle();
	}

	private void OnClick()
	{
		if (m_onComplete != null)
		{
			StopCoroutine("PlayBattle");
			EndBattle();
		}
	}

	private void EndBattle()
	{
		while (m_strikes < 2)
		{
			Strike();
		}
		m_doneCharging = true;

		Action<Unit, Unit> onComplete = m_onComplete;
		m_onComplete = null;
		BattleSceneOverEvent.fire();
		onComplete(m_attacker, m_victim);
	}

	private void Strike()
	{
		m_strikes++;
		if (m_strikes == 1)
		{
			Hit(m_attacker, m_victim, Game.Instance.InGameUI.m_healthPanel2);
		}
		else if (m_victim is Troop && m_victim.Health > float.Epsilon && !IsArcher(m_attacker.Type))
		{
			Hit((Troop)m_victim, m_attacker, Game.Instance.InGameUI.m_healthPanel1);
		}
	}

	private void Hit(Troop striker, Unit target, HealthPanel panel)
	{
		target.Health -= striker.GetDamageTo(target);
		if (target.Health < 0f)
		{
			target.Health = 0f;
		}
		target.HealthBar.UpdateHealthBar();
		if (target is Troop)
		{
			((Troop)target).UpdateTroopCount();
		}
		if (!Game.Instance.skipBattles)
		{
			panel.UpdateHealth(striker);
		}
		if (target.Health <= float.Epsilon)
		{
			target.OnDeath();
			striker.killCount++;
			if (target is Building)
			{
				striker.Owner.Captures++;
			}
			else
			{
				striker.Owner.Kills++;
			}
		}
	}

	private static bool IsArcher(UnitType type)
	{
		return type == UnitType.Archer || type == UnitType.Crossbowman || type == UnitType.MoorArcherSpecial
			|| type == UnitType.MoorArcherMercenary || type == UnitType.MountedArcher
			|| type == UnitType.ArcherSpecialEngland || type == UnitType.ArcherSpecialMercenary;
	}
}
