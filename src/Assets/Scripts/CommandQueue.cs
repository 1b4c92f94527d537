/*
 * Runs game commands one at a time. The head of Queue is the running command: Begin starts it
 * according to its action, and EndCurrent drops it and starts the next one. A command finishes in
 * one of three ways: at once inside Begin, when FixedUpdate sees that mEndTime has passed, or
 * after a unit event sets mEndTime. When the last command ends, the current player is asked to
 * make its next move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommandQueue : MonoBehaviour
{
	public Queue<GameCommand> Queue { get; private set; }
	public float mEndTime = float.MaxValue;
	
	/// <summary>
	/// Peek throws InvalidOperationException on an empty queue, so this is only valid while a
	/// command is running.
	/// </summary>
	public GameCommand Current { get { return Queue.Peek(); } }
	
	void Awake()
	{
		Queue = new Queue<GameCommand>();
	}
	
	void FixedUpdate()
	{
		if (Queue.Count > 0 && Time.time >= mEndTime)
		{
			EndCurrent();
		}
	}
	
	public void Enqueue(GameCommand cmd)
	{
		Queue.Enqueue(cmd);
		// Only a command entering an empty queue is started here; later ones wait until EndCurrent
		// reaches them.
		if (Queue.Count == 1)
		{
			Begin();
		}
	}
	
	public void EndCurrent()
	{
		if (Queue.Count > 0)
		{
			Queue.Dequeue();
			if (Queue.Count > 0)
			{
				Begin();
			}
			else
			{
				Game.Instance.CurrentPlayer.MakeMove();
			}
		}
	}
	
	private void Begin()
	{
		GameCommand cmd = Current;
		// Reset here so that actions which set no deadline (Move, Capture, Garrison) wait for a
		// unit event or an outside EndCurrent, instead of ending at a leftover time.
		mEndTime = float.MaxValue;
		switch (cmd.action)
		{
		case GameAction.Delay:
			{
				// A missing time parameter gives float.MinValue, which puts the deadline far in
				// the past, so the delay ends on the next FixedUpdate.
				mEndTime = Time.time + cmd.GetParameterFloat("time");
			}
			break;
			
		case GameAction.Move:
			{
				if (cmd.targetNode != null && Game.Instance.MoveTroop(cmd.troop, cmd.targetNode))
				{
					cmd.troop.onUnitEvent += OnUnitEvent;
				}
				else
				{
					cmd.troop.MovesLeft = 0;
					cmd.troop.IsTurnComplete = true;
					// Train, Build and Merge also end inside Begin. The next command then starts
					// through the same EndCurrent call, before Begin returns.
					EndCurrent();
				}
			}
			break;
			
		case GameAction.Attack:
			{
				Game.Instance.m_gameCamera.FollowObject(cmd.troop.transform);
				// Out of range means no battle is fought; the command simply ends 0.1 s later.
				if (!cmd.troop.node.IsInRange(cmd.targetUnit.node, cmd.troop.AttackRange))
				{
					mEndTime = Time.time + 0.1f;
				}
				else
				{
					Game.Instance.DoBattle(cmd.troop, cmd.targetUnit);
					cmd.troop.MovesLeft = 0;
					cmd.troop.IsTurnComplete = true;
					mEndTime = Time.time + cmd.GetParameterFloat("time");
				}
			}
			break;
			
		case GameAction.Train:
			{
				Troop troop = cmd.GetTroop("troop");
				if (troop != null)
				{
					Game.Instance.m_gameCamera.FollowObject(cmd.building.Train(troop).transform);
				}
				EndCurrent();
			}
			break;
			
		case GameAction.Build:
			{
				PeasantTroop peasant = cmd.troop as PeasantTroop;
				if (peasant)
				{
					Building bTemplate = cmd.GetBuilding("building");
					peasant.Build(bTemplate);
				}
				EndCurrent();
			}
			break;
			
		case GameAction.Capture:
			break;
			
		case GameAction.Garrison:
			break;
			
		case GameAction.Merge:
			{
				Troop t1 = cmd.troop;
				Troop t2 = cmd.targetUnit as Troop;
				// The troop with more health is passed first. On equal health, for example 5
				// against 5, the target goes first.
				if (t1.Health > t2.Health)
				{
					doMerge(t1, t2);
				}
				else
				{
					doMerge(t2, t1);
				}
				EndCurrent();
			}
			break;
		}
	}

	void OnUnitEvent(NaviUnit unit, int eventCode)
	{
		GameCommand cmd = Current;
		if (unit == cmd.troop)
		{
			switch (cmd.action)
			{
			case GameAction.Move:
				{
					if (eventCode == (int)UnitEventCode.MoveComplete)
					{
						// Ends 0.25 s after arrival, and unsubscribes so that later moves of this
						// troop no longer reach this handler.
						mEndTime = Time.time + 0.25f;
						cmd.troop.onUnitEvent -= OnUnitEvent;
					}
				}
				break;
			}
		}
		else if (unit == cmd.targetUnit)
		{
		}
	}
	
	void doMerge(Troop t1, Troop t2)
	{
		Game.Instance.MergeUnit(t1, t2);
	}
}
