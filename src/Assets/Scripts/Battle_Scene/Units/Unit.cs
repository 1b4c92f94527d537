using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The base of every troop and building on the map: its stats, owner, turn state, banner and health bar.
/// </summary>
public class Unit : NaviUnit
{
	// Battles a unit must survive to become a veteran, and the advantage a veteran gets in battle.
	private const int VeteranBattles = 10;
	private const float VeteranAdvantage = 0.25f;

	public UnitType Type;
	public string Name;
	public string Icon;

	public float Health;
	public float MaxHealth;
	public float HealthRegenPerTurn;

	public int Defense;
	public float CurDefense;
	public float DefenseBonus;

	public int VisionRange;
	public int BuffDur;

	public float veteranBonus;
	public int survivingBattles;

	public string actualNode = string.Empty;
	public TileNode prevNode;
	public bool isBeingBuilded;
	public bool hasUndo;

	public bool ShouldReply;
	public AudioClip SpawnSound;
	public AudioClip AttackSound;

	public Banner Banner;
	public HealthBar HealthBar;

	private bool m_isTurnComplete;

	public BattlePlayer Owner { get; set; }

	public bool IsMine { get { return Owner.IsMe; } }

	public bool IsTurnComplete
	{
		get { return m_isTurnComplete; }
		set
		{
			m_isTurnComplete = value;
			// not while a battle scene hides the banners (CommandQueue ends the AI attacker's turn after DoBattle)
			if(Banner && Banner.gameObject.activeInHierarchy)
			{
				Banner.UpdateBanner();
			}
		}
	}

	// True when the unit's state was read from a save.
	public bool IsSerialized { get; set; }

	public virtual string Description { get { return Name; } }
	public virtual string ActionName { get { return string.Empty; } }
	public virtual bool HasActions { get { return false; } }

	protected virtual void Start()
	{
		Reset();
	}

	// Sets the current values back to the unit's own.
	protected virtual void Reset()
	{
		CurDefense = Defense;
	}

	// After the type and position that BattlePlayer.Load reads to spawn the unit.
	public virtual void Save(BinaryWriter data)
	{
		data.Write((byte)Type);
		Vector3 position = node.transform.position;
		data.Write(position.x);
		data.Write(position.y);
		data.Write(position.z);

		data.Write(Health);
		data.Write(IsTurnComplete);
		data.Write(isBeingBuilded);
		data.Write((Int16)survivingBattles);
	}

	public virtual void Load(BinaryReader data)
	{
		Health = data.ReadSingle();
		IsTurnComplete = data.ReadBoolean();
		isBeingBuilded = data.ReadBoolean();
		survivingBattles = data.ReadInt16();
		CheckVeteranBonus();
		IsSerialized = true;
	}

	public virtual void OnAdded(BattlePlayer player)
	{
		Owner = player;
		Team = player.Team;
	}

	public virtual void OnDeath()
	{
		Health = 0f;
	}

	public virtual void OnStartTurn()
	{
		IsTurnComplete = false;
		isBeingBuilded = false;
		FogMaker.CalcFog(this, VisionRange, Team);
	}

	// The turn's start for a unit just respawned from a save: its turn state stays as loaded.
	public void OnStartTurnAfterLoad()
	{
		FogMaker.CalcFog(this, VisionRange, Team);
	}

	public virtual void OnEndTurn()
	{
		if(HealthRegenPerTurn > 0f && Health < MaxHealth)
		{
			Health += HealthRegenPerTurn;
			if(Health > MaxHealth)
			{
				Health = MaxHealth;
			}
			HealthBar.UpdateHealthBar();
		}
	}

	public virtual void OnSelected()
	{
		if(onUnitEvent != null)
		{
			onUnitEvent(this, (int)UnitEventCode.Selected);
		}
	}

	protected override void OnMovementComplete()
	{
		FogMaker.CalcFog(this, VisionRange, Team);
		base.OnMovementComplete();
	}

	// Units without actions (HasActions false) have nothing to do.
	public virtual void DoAction(int index)
	{
	}

	public virtual bool FillCreateUnitPanel(CreateUnitEntry entry, int index)
	{
		return false;
	}

	// Only troops deal damage.
	public virtual float GetDamageTo(Unit defender)
	{
		return 0f;
	}

	public void CheckVeteranBonus()
	{
		if(survivingBattles >= VeteranBattles && veteranBonus == 0f)
		{
			veteranBonus = VeteranAdvantage;
		}
	}
}
