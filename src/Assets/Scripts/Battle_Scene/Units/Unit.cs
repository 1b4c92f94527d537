using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : NaviUnit
{
	public UnitType Type;
	public string Name;
	public string Icon;
	public float Health;
	public float MaxHealth;
	public int Defense;
	public float CurDefense;
	public float DefenseBonus;
	public int VisionRange;
	public int BuffDur;
	public float veteranBonus;
	public int survivingBattles;
	public float HealthRegenPerTurn;
	public string actualNode;
	public bool isBeingBuilded;
	public bool hasUndo;
	public bool ShouldReply;
	public AudioClip SpawnSound;
	public AudioClip AttackSound;
	public TileNode prevNode;
	public Banner Banner;
	public HealthBar HealthBar;
	public BattlePlayer Owner { get; set; }
	public bool IsMine { get; set; }
	public bool IsTurnComplete { get; set; }
	public bool IsSerialized { get; set; }
	public virtual string Description { get; set; }
	public virtual string ActionName { get; set; }
	public virtual bool HasActions { get; set; }
	protected virtual void Start() { throw new System.NotImplementedException(); }
	protected virtual void Reset() { throw new System.NotImplementedException(); }
	public virtual void Load(System.IO.BinaryReader data) { throw new System.NotImplementedException(); }
	public virtual void Save(System.IO.BinaryWriter data) { throw new System.NotImplementedException(); }
	public virtual void OnAdded(BattlePlayer player) { throw new System.NotImplementedException(); }
	public virtual void OnDeath() { throw new System.NotImplementedException(); }
	public virtual void OnStartTurn() { throw new System.NotImplementedException(); }
	public virtual void OnEndTurn() { throw new System.NotImplementedException(); }
	public virtual void OnSelected() { throw new System.NotImplementedException(); }
	public virtual void OnMoveStarted() { throw new System.NotImplementedException(); }
	public virtual void DoAction(int index) { throw new System.NotImplementedException(); }
	public virtual bool FillCreateUnitPanel(CreateUnitEntry entry, int index) { throw new System.NotImplementedException(); }
	public virtual float GetDamageTo(Unit defender) { throw new System.NotImplementedException(); }
	public void CheckVeteranBonus() { throw new System.NotImplementedException(); }
	public void OnStartTurnAfterLoad() { throw new System.NotImplementedException(); }
}
