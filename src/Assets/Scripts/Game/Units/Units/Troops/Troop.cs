/*
 * Defines the battle-map troop, a Unit subclass that keeps inspector base stats alongside buffable
 * Cur* copies, computes its damage against another Unit, and drives legacy Animation clips for
 * idle, move, attack and death. Reset and OnStartTurn copy the base values into the Cur* fields,
 * and the display strings, range queries and CanAttack read those copies. A turn runs OnStartTurn
 * (restore stats once BuffDur has run out, refill MovesLeft), then CanAttack, Attack and
 * GetDamageTo, then OnEndTurn (heal on a friendly building, count BuffDur down). Supply is added
 * to the owner in OnAdded and removed in OnDeath. GetPriorityList and GetOpportunityList return
 * ordered UnitType lists for a given unit type.
 */
using UnityEngine;
using System.Collections.Generic;

public class Troop : Unit
{
	public int Speed = 2;
	/// <summary>
	/// Moves restored to MovesLeft in Awake and at every turn start. CurMaxMove is the buffable
	/// copy, and the range queries use it as the movement radius.
	/// </summary>
	public int MaxMoves = 1;
	public int MovesLeft { get; set; }

	public int killCount = 0;
	public Aura m_UnitAura;
	
	/// <summary>
	/// Base cost and stats. The Cur* copies start equal to these in Reset and are restored from
	/// them in OnStartTurn once BuffDur is zero or below. Buffs should therefore change only the
	/// Cur* copies, or the change would outlive the buff.
	/// </summary>
	public int GoldCost = 5;
	[HideInInspector] public int CurMaxMove;
	[HideInInspector] public int CurGoldCost;
	
	/// <summary>
	/// Added to the owner's Supply in OnAdded and subtracted in OnDeath, so both calls must see the
	/// same value for the total to balance.
	/// </summary>
	public int Supply = 1;

	/// <summary>
	/// Base range. GetDamageTo tests this base value, not CurAtkRange, to choose which defender
	/// buff applies. IsRanged and CanAttack use CurAtkRange instead.
	/// </summary>
	public int AttackRange = 1;
	public int auraRange = 2;
	public int AttackDamageMin = 5;
	public int AttackDamageMax = 7;
	[HideInInspector] public int CurAtkDmgMin;
	[HideInInspector] public int CurAtkDmgMax;
	[HideInInspector] public int CurAtkRange;

	public bool isSpecial = false;
	public bool isPeasant = false;

	/// <summary>
	/// Flat amount added to each damage roll in GetDamageTo. OnStartTurn does not clear it, and it
	/// does not clear killBonus either.
	/// </summary>
	[HideInInspector] public int abilityBonus = 0;
	/// <summary>
	/// Kept as a float but floored wherever it is used. For example, 1.7 adds 1 to damage and
	/// appears as "(+1)" in the descriptions.
	/// </summary>
	[HideInInspector] public float killBonus = 0;
	/// <summary>
	/// Multiplies final damage only when the defender has a Building component or this troop is a
	/// hero. For example, a total of 4 with 0.5 returns 6.
	/// </summary>
	[HideInInspector] public float attackBuffBonus = 0;
	/// <summary>
	/// Scales the defender's CurDefense against attackers whose base AttackRange is 1.
	/// secondDefendBuffBonus does the same against attackers with a longer base range. OnStartTurn
	/// zeroes all three buff fractions once BuffDur expires.
	/// </summary>
	[HideInInspector] public float defendBuffBonus = 0;
	[HideInInspector] public float secondDefendBuffBonus = 0;

	/// <summary>
	/// Fraction of MaxHealth healed in OnEndTurn. For example, 0.25 with a MaxHealth of 80 heals
	/// 20, capped at MaxHealth.
	/// </summary>
	public float HealthRegenBuildingBonusPerTurn = 0.25f;
	public bool TurnToFaceTarget = true;

	/// <summary>
	/// Extra flat damage from the owner's tech levels, added to the shown attack range and to every
	/// damage roll. Owner and its TechTree must be set before this is read, since both are
	/// dereferenced without a check.
	/// </summary>
	public int AttackBonus
	{
		get
		{
			int bonus = 0;
			if (Type == UnitType.Archer ||
			    Type == UnitType.Crossbowman ||
			    Type == UnitType.MoorArcherSpecial || 
			    Type == UnitType.MoorArcherMercenary ||
			    Type == UnitType.MountedArcher ||
			    Type == UnitType.ArcherSpecialEngland ||
			    Type == UnitType.ArcherSpecialMercenary)
			{
				// This check and the next one both apply to the same archer types and add up.
				// Fletching level 2 gives +2, and level 3 or higher gives +4.
				if (this.Owner.TechTree[(int)Tech.Fletching].level >= 2)
				{
					bonus += 2;
				}
			}
			if (Type == UnitType.Archer || 
			    Type == UnitType.Crossbowman ||
			    Type == UnitType.MoorArcherSpecial || 
			    Type == UnitType.MoorArcherMercenary ||
			    Type == UnitType.MountedArcher ||
			    Type == UnitType.ArcherSpecialEngland ||
			    Type == UnitType.ArcherSpecialMercenary )
			{
				if (this.Owner.TechTree[(int)Tech.Fletching].level >= 3)
				{
					bonus += 2;
				}
			}
			if (Type == UnitType.Knight || 
			    Type == UnitType.HeavyCavalry ||
			    Type == UnitType.LightCavalry ||
			    Type == UnitType.KnightSpecialMercenary ||
			    Type == UnitType.KnightSpecialFrance )
			{
				// Cavalry types gain +2 only from HorseBreeding level 3 or higher. No lower level
				// gives a bonus.
				if (this.Owner.TechTree[(int)Tech.HorseBreeding].level >= 3)
				{
					bonus += 2;
				}
			}
			return bonus;
		}
	}

	/// <summary>
	/// Derived from the IsCavalry and IsMachine flags rather than from Type, so the prefab flags
	/// decide garrisoning.
	/// </summary>
	public bool IsInfantry { get { return !IsCavalry && !IsMachine; } }
	public bool IsMountedArcher = false;
	public bool IsCrossbowman = false;
	
	public bool IsCavalry = false;
	public bool IsMachine = false;

	public bool isHero = false;
	public bool isCatapult = false;
	/// <summary>
	/// Decided by Type alone and independent of the isCatapult field. A Trebuchet counts as siege
	/// here even though isCatapult is a separate flag.
	/// </summary>
	public bool isSiegeUnit
	{
		get{ return ( this.Type == UnitType.Trebuchet || UnitType.Catapult == this.Type );}
	}

	public bool DontMoveDuringBattleScene = false;
	/// <summary>
	/// Range 1 counts as melee. For example, a buffed CurAtkRange of 2 makes even a melee prefab
	/// count as ranged for as long as the buff lasts.
	/// </summary>
	public bool IsRanged { get { return CurAtkRange > 1; } }

	/// <summary>
	/// MovesLeft is refilled in OnStartTurn, so an infantry troop can be garrisoned again each turn
	/// until it spends a move.
	/// </summary>
	public bool CanBeGarrisoned { get { return IsInfantry && MovesLeft > 0; } }

	public bool IsGarrisoned = false;

	public AudioClip[] DeathSounds;
	public AudioClip[] WeaponAttackSounds;
	public AudioClip MapWalkSound;

	public Animation[] AnimatedObjects;
	public Animation[] RagdollObjects;

	/// <summary>
	/// Each clip listed in these lists must exist by name on every Animation in AnimatedObjects.
	/// Awake and the move callbacks index the states by clip name, and the legacy indexer gives
	/// null for a name it lacks. IdleAnim and MoveAnim must also be non-empty, because a random
	/// index is taken from them.
	/// </summary>
	public List<AnimationClip> IdleAnim = new List<AnimationClip>();
	public List<AnimationClip> MoveAnim = new List<AnimationClip>();
	public List<AnimationClip> AttackAnim = new List<AnimationClip>();
	public List<AnimationClip> ChangeWepAnim = new List<AnimationClip>();
	public List<AnimationClip> DeathAnim = new List<AnimationClip>();
	public List<AnimationClip> ProjectileDeathAnim = new List<AnimationClip>();
	public List<AnimationClip> PikeDeathAnim = new List<AnimationClip>();
	public List<AnimationClip> PikeDefendAnim = new List<AnimationClip>();

	public Projectile ProjectileObject;
	public GameObject SecondaryWeapon;

	/// <summary>
	/// Number of figures shown for the troop. MaxCount records the starting value, UpdateTroopCount
	/// scales Count by health, and OnDeath sets it to 0.
	/// </summary>
	public int Count = 1;
	public int MaxCount { get; protected set; }

	/// <summary>
	/// Three fixed-spacing rows: health over max health and kill count, attack range with
	/// AttackBonus and kill count's floored bonus, then defense and CurMaxMove. The spaces align
	/// the values to labels drawn elsewhere.
	/// </summary>
	public override string Description
	{
		get
		{
			// Exact float comparison: any nonzero killBonus, even 0.3, adds the "(+0)" suffix
			// after flooring.
			if(killBonus == 0){
				return "    " + "" + Mathf.CeilToInt(Health) + "/" + MaxHealth +"           " + killCount + "\n    " + "" + (CurAtkDmgMin + AttackBonus) + "-" + (CurAtkDmgMax + AttackBonus)+ "           " + CurAtkRange+"\n    " + "" + CurDefense + "                "+ CurMaxMove;
			}else{
				return "    " + "" + Mathf.CeilToInt(Health) + "/" + MaxHealth +"           " + killCount + "\n    " + "" + (CurAtkDmgMin + AttackBonus) + "-" + (CurAtkDmgMax + AttackBonus)+"(+"+Mathf.Floor(killBonus)+")"+ "           " + CurAtkRange+"\n    " + "" + CurDefense + "                "+ CurMaxMove;
			}
		}
	}

	private GameObject rangeIndicator;

	/// <summary>
	/// Same six values as Description, one string each, in the order health, kills, attack range,
	/// range, defense, moves. For example, min 5, max 7, AttackBonus 2 and killBonus 1.6 give
	/// "7-9(+1)" as the third entry.
	/// </summary>
	public string[] GetDescriptions()
	{
		if(killBonus == 0){
			return new string[]
			{
				Mathf.CeilToInt(Health) + "/" + MaxHealth,
					killCount + "",
					(CurAtkDmgMin + AttackBonus) + "-" + (CurAtkDmgMax + AttackBonus),
					CurAtkRange + "",
					CurDefense + "",
					CurMaxMove + "",
			};
		}else{
			return new string[]
			{
				Mathf.CeilToInt(Health) + "/" + MaxHealth,
					killCount + "",
					(CurAtkDmgMin + AttackBonus) + "-" + (CurAtkDmgMax + AttackBonus)+"(+"+Mathf.Floor(killBonus)+")",
					CurAtkRange + "",
					CurDefense + "",
					CurMaxMove + "",
			};
		}
	}

	protected override void Reset()
	{
		// The Cur* fields are set before base.Reset runs, so whatever the base does can already
		// read the current values.
		CurMaxMove = MaxMoves;
		CurGoldCost = GoldCost;
		CurAtkRange = AttackRange;
		CurAtkDmgMin = AttackDamageMin;
		CurAtkDmgMax = AttackDamageMax;

		base.Reset();

		// Falls back to collecting every Animation in the children when none were assigned. The
		// crossfade helpers loop over this array.
		if (AnimatedObjects == null || AnimatedObjects.Length == 0)
		{
			AnimatedObjects = GetComponentsInChildren<Animation>();
		}
	}

    protected virtual void Awake()
    {
		// Fills MovesLeft from MaxMoves before the first OnStartTurn, so a freshly spawned troop
		// can move at once.
		MovesLeft = MaxMoves;

		// Records the starting figure count as the maximum, then rescales Count from current
		// health. The count never goes below 1.
		MaxCount = Count;
		UpdateTroopCount();

		// set layers for blending
		foreach (Animation anim in AnimatedObjects)
		{
			// Legacy Animation blends lower layers under higher ones. Death clips on layer 100
			// override weapon change on 15, which overrides attack and pike defend on 10, which
			// override idle and move on 0.
			foreach (AnimationClip clip in IdleAnim)
			{
				anim[clip.name].layer = 0;
				// Each idle state gets a random speed between 0.4 and 1.1, so neighbouring troops
				// do not play their idle clips in step. OnMovementComplete picks a new speed in
				// the same range.
				anim[clip.name].speed = Random.Range(0.4f, 1.1f);
			}
			foreach (AnimationClip clip in MoveAnim)
			{
				anim[clip.name].layer = 0;
			}
			foreach (AnimationClip clip in AttackAnim)
			{
				anim[clip.name].layer = 10;
			}
			foreach (AnimationClip clip in ChangeWepAnim)
			{
				anim[clip.name].layer = 15;
			}
			foreach (AnimationClip clip in DeathAnim)
			{
				anim[clip.name].layer = 100;
			}
			foreach (AnimationClip clip in ProjectileDeathAnim)
			{
				anim[clip.name].layer = 100;
			}
			foreach (AnimationClip clip in PikeDeathAnim)
			{
				anim[clip.name].layer = 100;
			}
			foreach (AnimationClip clip in PikeDefendAnim)
			{
				anim[clip.name].layer = 10;
			}
		}
	}

    protected override void Start()
    {
        base.Start();
		
		// Recorded again after base.Start, so any change to Count made during base.Start becomes
		// the new maximum.
		MaxCount = Count;
    }

	public override void OnStartTurn()
	{
		base.OnStartTurn();
		// A BuffDur of zero or below means the buff has expired. For example, OnEndTurn lowers 1
		// to 0, and the next OnStartTurn restores all Cur* values and clears the defend and attack
		// fractions.
		if (this.BuffDur <= 0)
		{
			this.CurMaxMove = this.MaxMoves;
			this.CurGoldCost = this.GoldCost;
			this.CurAtkRange = this.AttackRange;
			this.CurAtkDmgMin = this.AttackDamageMin;
			this.CurAtkDmgMax = this.AttackDamageMax;
			this.attackBuffBonus = 0;
			this.defendBuffBonus = 0;
			this.secondDefendBuffBonus = 0;
			this.CurDefense = this.Defense;
		}
		// Refilled every turn from MaxMoves, not CurMaxMove, whether or not a buff is active.
		MovesLeft = MaxMoves;
	}
	public override void OnEndTurn()
	{
		// Heals only a troop that neither attacked nor spent a move this turn. Attack sets
		// IsTurnComplete, and a move lowers MovesLeft below MaxMoves.
		if (!IsTurnComplete && MovesLeft == MaxMoves)
		{
			float modifier = 1;
			// Looks for a building on the troop's own tile, so node must be set.
			Building building = this.node.GetUnitInLevel(TileNode.TileType.Building) as Building;

			// Only a building on the same team heals. Any other building, or none, leaves Health
			// unchanged.
			if (building && building.Team == this.Team)
			{
				// modifier is fixed at 1, so the heal is MaxHealth times the regen fraction. For
				// example, 100 × 0.25 adds 25.
				this.Health += this.MaxHealth * HealthRegenBuildingBonusPerTurn * modifier;
			}

			if (this.Health > this.MaxHealth)
			{
				this.Health = this.MaxHealth;
			}
			HealthBar.UpdateHealthBar();

			// Recomputed after healing so the figure count follows the new health. It is not
			// recomputed on turns that skip the heal branch.
			UpdateTroopCount();
		}

		// Decremented on every end turn, even when no buff is active. It can fall below zero,
		// which OnStartTurn treats the same as zero.
		BuffDur = BuffDur - 1;

		base.OnEndTurn();
	}

	public bool CanAttack(Unit target)
	{
		// Checks run in order: turn already used, same team, protected building, then range. The
		// first failing check returns false.
		if (IsTurnComplete) 
			return false;

		if (target.Team == this.Team) 
			return false;

		Building building = target as Building;
		// The unit is cast with `as Building`, so non-buildings give null and skip this check. A
		// building that refuses attack also opens the error panel as a side effect, so calling
		// CanAttack just to query shows the message to the player.
		if (building && !building.CanBeAttacked())
		{
			Game.Instance.InGameUI.m_errorPanel.m_title.text = "Can not Attack";
			Game.Instance.InGameUI.m_errorPanel.m_message.text = "This building can not be attacked until the surrounding buildings are destroyed.";
			Game.Instance.InGameUI.m_errorPanel.Open();
			return false;
		}

		// Range is measured from this troop's tile to the target's tile using the buffed
		// CurAtkRange.
		return this.node.IsInRange(target.node, CurAtkRange);
	}

	/// <summary>
	/// Validates the attack, marks the turn as used and faces the target. It does not compute or
	/// apply damage; GetDamageTo is separate.
	/// </summary>
	public bool Attack(Unit target)
	{
		if (!CanAttack(target))
			return false;

		// Marked before turning, so any later CanAttack this turn returns false and OnEndTurn
		// skips the heal.
		IsTurnComplete = true;

		if (TurnToFaceTarget)
		{
			Vector3 difference = target.transform.position - this.transform.position;
			// The vertical offset is removed so the troop only turns about the up axis and does
			// not tilt toward targets on higher or lower ground.
			difference.y = 0f;

			this.transform.rotation = Quaternion.LookRotation(difference);
		}
		return true;
	}

	/// <summary>
	/// Builds damage in stages: a random roll plus flat bonuses minus buffed defense, scaled by a
	/// type advantage, a defender modifier, this troop's health ratio and terrain. The result is
	/// logged and clamped at zero. attackBuffBonus is applied only against buildings or for a hero.
	/// </summary>
	public override float GetDamageTo(Unit defender)
	{
		float dmg = 0;
		Troop defenderTroop = defender as Troop;
		// The base AttackRange, not the buffed range, picks the defender buff. Ranged attackers
		// meet secondDefendBuffBonus and melee attackers meet defendBuffBonus, each multiplying
		// the defender's CurDefense. Non-troop defenders get a multiplier of 0.
		if (AttackRange > 1)
			dmg = MonoRandom.fetchRandom(CurAtkDmgMin, CurAtkDmgMax) + AttackBonus + Mathf.Floor(killBonus) + abilityBonus - (defender.CurDefense + defender.CurDefense * (defenderTroop ? defenderTroop.secondDefendBuffBonus : 0) + defender.DefenseBonus);
		else
			dmg = MonoRandom.fetchRandom(CurAtkDmgMin, CurAtkDmgMax) + AttackBonus + Mathf.Floor(killBonus) + abilityBonus - (defender.CurDefense + defender.CurDefense * (defenderTroop ? defenderTroop.defendBuffBonus : 0) + defender.DefenseBonus);
		
		// Assigned with = rather than added. The attacker type groups below do not overlap, so at
		// most one of these matchups sets it. The veteran bonus is then added on top.
		float unitAdvantage = 0;
		
		if(Type == UnitType.Swordsman || Type == UnitType.BatteringRam || Type == UnitType.HeavyInfantry || Type == UnitType.LightInfantry)
		{
			if(defender.Type == UnitType.Pikeman || 
				defender.Type == UnitType.PikemanSpecialHapsburgs ||
				defender.Type == UnitType.PikemanMercenary)
				unitAdvantage = 0.25f;
		}
		if(Type == UnitType.Pikeman || 
			Type == UnitType.PikemanSpecialHapsburgs ||
			Type == UnitType.PikemanMercenary)
		{
			if(defender.Type == UnitType.Knight || 
				defender.Type == UnitType.HeavyCavalry || 
				defender.Type == UnitType.LightCavalry ||
				defender.Type == UnitType.KnightSpecialMercenary ||
				defender.Type == UnitType.KnightSpecialFrance )
				unitAdvantage = 0.25f;
		}
		if(Type == UnitType.GermanUnit)
		{
			if(defender.Type == UnitType.Knight || 
				defender.Type == UnitType.HeavyCavalry || 
				defender.Type == UnitType.LightCavalry||
				defender.Type == UnitType.KnightSpecialMercenary ||
				defender.Type == UnitType.KnightSpecialFrance)
				unitAdvantage = 0.25f;
		}
		
		// Trebuchets and catapults get +50% against any building.
		if (Type == UnitType.Trebuchet || Type == UnitType.Catapult)
		{
			if (defender as Building)
				unitAdvantage = 0.5f;
		}

		float defenderModifier = 1;
		// A non-building defender standing on a tile that holds a capital or town building takes
		// 75% damage. Buildings themselves skip this check.
		if (!(defender as Building) && defender.node)
		{
			Building b = defender.node.GetUnitInLevel(TileNode.TileType.Building) as Building;
			if (b as CapitalBuilding || b as TownBuilding)
				defenderModifier = 0.75f;
		}

		if (Type == UnitType.Archer || Type == UnitType.Crossbowman 
			|| Type == UnitType.MoorArcherSpecial || Type == UnitType.MoorArcherMercenary
			|| Type == UnitType.MountedArcher || Type == UnitType.ArcherSpecialEngland
			|| Type == UnitType.ArcherSpecialMercenary)
		{
			// Archer types against a building use 0.5. Buildings never get the 0.75 town modifier,
			// so 0.5 is the only other value they can have.
			if (defender as Building)
			{
				defenderModifier = 0.5f;
				Debug.Log ("Archer vs Building");
			}
		}
		
		// Ten or more survived battles adds veteranBonus to the type advantage.
		if(survivingBattles >= 10){
			unitAdvantage += veteranBonus;
		}

		// Starts at 1, adds the attacker's terrain bonus and subtracts the defender's terrain
		// bonus. For example, bonuses of 0.2 and 0.1 give 1.1. defender.node is dereferenced here
		// without the null check used above.
		float tileModifier = 1;
		tileModifier += TileDataTable.getAtkBonusFor(node.Terrain);
		tileModifier -= TileDataTable.getDefBonusFor(defender.node.Terrain);

		// Worked example: a roll of 6 with killBonus 1.7 gives 7, minus CurDefense 2 × (1 + 0.5) =
		// 3, so dmg is 4. A pikeman against a knight gets 0.25, giving 5. At half health this
		// becomes 2.5, and with a tile modifier of 1.1 the total is 2.75.
		float total = (dmg + dmg * unitAdvantage) * defenderModifier * (Health/MaxHealth) * tileModifier;
		// The log is appended to on every call, including calls whose result is later clamped to
		// zero.
		MultiplayerMode.messageLog += "Log: Total Damage\n";
		MultiplayerMode.messageLog += "Defender Name: " + defender.Name + "\n";
		MultiplayerMode.messageLog += "Base Damage: " + dmg + "\n";
		MultiplayerMode.messageLog += "Unit Advantage: " + unitAdvantage + "\n";
		MultiplayerMode.messageLog += "Defender Modifier: " + defenderModifier + "\n";
		MultiplayerMode.messageLog += "Health: " + Health + "\n";
		MultiplayerMode.messageLog += "Max Health: " + MaxHealth + "\n";
		MultiplayerMode.messageLog += "Tile Modifier: " + tileModifier + "\n";
		MultiplayerMode.messageLog += "Attack Buff: " + attackBuffBonus + "\n";

		// Negative results, for example from high defense, are clamped before the buff multiply,
		// so the buff cannot turn them positive.
		if (total < 0) total = 0;
		// Uses GetComponent here, where earlier checks used an `as` cast. A defender that carries
		// a Building component on the same object also counts.
		if(defender.GetComponent<Building>())
			return total + total * attackBuffBonus;
		else if (this.isHero)
			return total + total * attackBuffBonus;
		else
			return total;
	}

	public override void OnDeath()
	{
		// Returns the supply added in OnAdded, when an owner is set. This override does not call
		// base.OnDeath.
		if (Owner)
		{
			Owner.Supply -= Supply;
		}
		Count = 0;
	}

	public void UpdateTroopCount()
	{
		// Worked example: MaxCount 20 at 37 of 100 health rounds 7.4 to 7. At 1 of 100 health it
		// rounds 0.2 to 0 and is raised to 1, so a living troop always shows at least one figure.
		Count = Mathf.Max(Mathf.RoundToInt(MaxCount * (Health / MaxHealth)), 1);
	}

	/// <summary>
	/// A null clip is ignored. The string overload crossfades the named state on every Animation
	/// that still exists, skipping destroyed ones.
	/// </summary>
	protected void CrossFadeAnimation(AnimationClip clip, float fadeTime = 0.3f)
	{
		if (clip)
		{
			CrossFadeAnimation(clip.name, fadeTime);
		}
	}

	protected void CrossFadeAnimation(string clipName, float fadeTime = 0.3f)
	{
		foreach (Animation anim in AnimatedObjects)
		{
			if (anim)
			{
				anim.CrossFade(clipName, fadeTime);
			}
		}
	}
	
	public virtual List<TileNode> GetPathableNodes()
	{
		// Tiles reachable with the buffed move radius on this troop's tile level.
		return this.node.GetPathable(CurMaxMove, this.tileLevel, Team, true);
	}

	public virtual List<TileNode> GetNodesInMoveAndAttackRange()
	{
		// Tiles within the buffed move radius plus attack range. The unit-type and team arguments
		// restrict the search to land units relative to this troop's team.
		return this.node.GetUnitsInRange(CurMaxMove, CurAtkRange, TileNode.TileType.LandUnit, Team, true, false, true, true);
	}
	
	public virtual List<TileNode> GetAllNodesInRange(float radius)
	{
		// Every node within radius on this troop's tile level.
		return this.node.GetNodesInRange(radius ,this.tileLevel, Team, true, true, true);
	}

	public virtual List<TileNode> GetAllEnemiesInRange()
	{
		// Move radius 0, so only land units reachable from the current tile with CurAtkRange
		// count.
		return this.node.GetUnitsInRange(0, CurAtkRange, TileNode.TileType.LandUnit, Team, true, false, true, false);
	}

	public virtual List<TileNode> GetAllFriendliesInRange(bool useMoveRange = false)
	{
		// Adjacent land units with range 1, optionally measured from every tile in move range.
		// Apart from the radii, it differs from the enemy queries only in its boolean arguments.
		if(useMoveRange)
			return this.node.GetUnitsInRange(CurMaxMove , 1, TileNode.TileType.LandUnit, Team, true, true, false, false);
		else
			return this.node.GetUnitsInRange(0 , 1, TileNode.TileType.LandUnit, Team, true, true, false, false);
	}

	public virtual List<TileNode> GetAllEnemiesInMoveAndAttackRange(){
		// Same as the move-and-attack query above except for the last boolean argument.
		return this.node.GetUnitsInRange(CurMaxMove, CurAtkRange, TileNode.TileType.LandUnit, Team, true, false, true, false);
	}

	/// <summary>
	/// Returns target types in order of preference for the given type, not necessarily this troop's
	/// own Type. Archer, Crossbowman and BatteringRam lists do not include ArcherSpecialMercenary.
	/// Cavalry types rank Trebuchet and Catapult right after Hero, pikemen rank cavalry before
	/// archers, and Trebuchet ranks cavalry, siege and building types. Every list starts with Hero,
	/// and any type without its own case gets the default list.
	/// </summary>
	public virtual List<UnitType> GetPriorityList(UnitType type)
	{
		List<UnitType> tempList = new List<UnitType>();;
		switch(type)
		{
		case UnitType.Swordsman:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.MoorArcherSpecial:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.MountedArcher:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.ArcherSpecialEngland:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.ArcherSpecialMercenary:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.HeavyInfantry:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.LightInfantry:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.BatteringRam:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.Archer:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.Crossbowman:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.Hero:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		case UnitType.Knight:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.LightCavalry:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.HeavyCavalry:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.KnightSpecialMercenary:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.KnightSpecialFrance:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.Pikeman:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.PikemanSpecialHapsburgs:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.PikemanMercenary:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			break;
		case UnitType.Trebuchet:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.SawMill);
			break;
		default:
			tempList.Add(UnitType.Hero);
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.ArcherSpecialMercenary);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.LightInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.PikemanMercenary);
			tempList.Add(UnitType.Knight);
			tempList.Add(UnitType.LightCavalry);
			tempList.Add(UnitType.HeavyCavalry);
			tempList.Add(UnitType.KnightSpecialMercenary);
			tempList.Add(UnitType.KnightSpecialFrance);
			break;
		}
		return tempList;
	}

	public virtual List<UnitType> GetOpportunityList(UnitType type)
	{
		List<UnitType> tempList = new List<UnitType>();
		switch(type)
		{
		case UnitType.Archer:
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.SawMill);
			tempList.Add(UnitType.Stable);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.WatchTower);
			break;
		case UnitType.Crossbowman:
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.SawMill);
			tempList.Add(UnitType.Stable);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.WatchTower);
			break;
		case UnitType.Hero:
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.SawMill);
			tempList.Add(UnitType.Stable);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.WatchTower);
			break;
		case UnitType.Knight:
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.SawMill);
			tempList.Add(UnitType.Stable);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.WatchTower);
			break;
		case UnitType.Pikeman:
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.SawMill);
			tempList.Add(UnitType.Stable);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.WatchTower);
			break;
		case UnitType.Trebuchet:
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			break;
		case UnitType.Catapult:
			tempList.Add(UnitType.Archer);
			tempList.Add(UnitType.Crossbowman);
			tempList.Add(UnitType.MoorArcherSpecial);
			tempList.Add(UnitType.MoorArcherMercenary);
			tempList.Add(UnitType.MountedArcher);
			tempList.Add(UnitType.ArcherSpecialEngland);
			tempList.Add(UnitType.Swordsman);
			tempList.Add(UnitType.BatteringRam);
			tempList.Add(UnitType.HeavyInfantry);
			tempList.Add(UnitType.Pikeman);
			tempList.Add(UnitType.PikemanSpecialHapsburgs);
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			break;
		default:
			tempList.Add(UnitType.Trebuchet);
			tempList.Add(UnitType.Catapult);
			tempList.Add(UnitType.Peasant);
			tempList.Add(UnitType.Hermandad);
			tempList.Add(UnitType.PeasantSpecial);
			tempList.Add(UnitType.Blacksmith);
			tempList.Add(UnitType.Bowyer);
			tempList.Add(UnitType.Engineer);
			tempList.Add(UnitType.Farm);
			tempList.Add(UnitType.GoldMine);
			tempList.Add(UnitType.LumberCamp);
			tempList.Add(UnitType.Mill);
			tempList.Add(UnitType.MineShaft);
			tempList.Add(UnitType.SawMill);
			tempList.Add(UnitType.Stable);
			tempList.Add(UnitType.Town);
			tempList.Add(UnitType.WatchTower);
			break;
		}
		return tempList;
	}

	public override void OnMoveStarted()
	{
		// A random clip is chosen from MoveAnim, and the same clip is used for the speed change
		// below.
		AnimationClip clip = MoveAnim[Random.Range(0, MoveAnim.Count)];
		CrossFadeAnimation(clip, 0.3f);
		// Cavalry play the chosen move clip at 1.5 to 2 times speed on every animated object. The
		// speed is set after the crossfade starts.
		if (IsCavalry)
		{
			foreach (Animation anim in AnimatedObjects)
			{
				anim[clip.name].speed = Random.Range(1.5f, 2f);
			}
		}
	}

	protected override void OnMovementComplete()
	{
		// The base completes the move first, then a random idle clip gets a fresh random speed
		// before the crossfade. This matches the range set in Awake.
		base.OnMovementComplete();

		AnimationClip clip = IdleAnim[Random.Range(0, IdleAnim.Count)];
		foreach (Animation anim in AnimatedObjects)
		{
			anim[clip.name].speed = Random.Range(0.4f, 1.1f);
		}
		CrossFadeAnimation(clip, 0.3f);
	}

	public override void OnAdded(BattlePlayer player)
	{
		// Adds supply and registers the troop with the player before base.OnAdded runs, so the
		// base already sees the troop in player.Troops. OnDeath removes the same Supply.
		player.Supply += Supply;
		player.Troops.Add(this);

		base.OnAdded(player);
	}
}
