/*
 * Hero troops with per-faction abilities. Awake derives a faction number from the object's name,
 * loads that faction's ring material and spawns one hidden particle effect object that every cast
 * reuses. DoAction applies the chosen ability through ActivateAbility, then shows the effect and
 * sizes it by the ability's range. ActivateAbility gathers tiles in range and collects the troops
 * or buildings on them. It applies the effect matched by the ability's name and, online, sends the
 * cast to peers when the local player is acting. The fifth ability entry also feeds faction
 * passives read at turn start, at turn end and during damage calculation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Hero : Troop
{
	// Index 	=> Faction
	// 			=> England : Templars
	// 			=> Hapsburgs: Monks
	// 			=> Spain: Conquistador
	public 	Ability[] 		ability;
			GameObject		effectsGameObject;
			Transform 		effectsTransform;

	public	GameObject 		ability_effects;
			/// <summary>
			/// Stays 0 when the name contains none of the three faction words; it selects both the
			/// ring material and the colour in colors.
			/// </summary>
			int 			faction;
			Material 		ringMaterial;
			SetActiveFalseTimer setActiveFalseTimer;
	public 	GameObject 		particlesPrefab;

			ParticleSystem[] particleSystems;

			#region color definitions
			
			/// <summary>
			/// Base values for sizing the effect; DoAction scales particle systems 1 and 2 from
			/// these by the ability's range.
			/// </summary>
			Vector3 initParticleSize 	= new Vector3(.36f, .36f, .36f);
			Vector3 incrementParticleSize = new Vector3(.72f, .72f, .72f);
			
			Color[] colors 	= {
				new Color( 112f/255f, 193f/255f, 255f/255f, 255f/255f),
				new Color( 255f/255f, 066f/255f, 255f/255f, 255f/255f),
				new Color( 245f/255f, 202f/255f, 028f/255f, 255f/255f),
				new Color( 139f/255f, 230f/255f, 103f/255f, 255f/255f)
			};
			
			/// <summary>
			/// Index 0 drives particle system 1 and index 1 drives particle system 2; the values
			/// are set in Awake.
			/// </summary>
			int[] particleCount= new int[2];
			int[] rate 		= new int[2];
			
			#endregion
		
	protected override void Awake()
	{
		isHero = true;
		
		if(name.Contains("England"))
		{
			faction = 1;
		}
		else if(name.Contains("Hapsburgs"))
		{
			faction = 2;
		}
		else if(name.Contains("Spain"))
		{
			faction = 3;
		}
		
		ringMaterial = Resources.Load("Materials/SkillMaterials/Ring"+faction) as Material;
		// One effect instance is created per hero and kept inactive until an ability is used.
		effectsGameObject = Instantiate(particlesPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		setActiveFalseTimer	 = effectsGameObject.GetComponent<SetActiveFalseTimer>();
		effectsTransform = effectsGameObject.transform;
		
		particleSystems = effectsGameObject.GetComponentsInChildren<ParticleSystem>();
		
		effectsGameObject.SetActive(false);
		
		particleCount[0] = 50;
		particleCount[1] = 30;
		
		rate[0] = 50;
		rate[1] = 15;
		
		base.Awake();
	}
	
	public override void OnStartTurn()
	{
		base.OnStartTurn();
		
		// Spanish hero passive refreshed at start of turn. 
		if(Game.Instance.CurrentPlayer.Faction == Faction.Spain)
		{
			// Assigned rather than added, so the bonus is the same value every turn instead of
			// growing.
			secondDefendBuffBonus = ability[4].m_Effect;
		}
	}
	
	public override void OnEndTurn()
	{ 
		if(Game.Instance.CurrentPlayer.Faction == Faction.England)
		{
			// Compounds at each end of turn while the current player is England: a regen of 2 with
			// an effect of 0.1 becomes 2.2, then 2.42.
			HealthRegenPerTurn = HealthRegenPerTurn + HealthRegenPerTurn * ability[4].m_Effect;
		}
		
		base.OnEndTurn();
	}
	
	public override float GetDamageTo(Unit defender)
	{
		Troop enemy = defender as Troop;
		if(enemy)
		{
			// French buff.
			if(enemy.name.Contains("Sword") && (Game.Instance.CurrentPlayer.Faction == Faction.France))
			{
				// Added to attackBuffBonus before the base damage calculation; the faction tested
				// is the current player's, not this hero's.
				attackBuffBonus += ability[4].m_Effect;
			}
			
			// Hapsburgs buff.
			if(enemy.AttackRange > 1 && (Game.Instance.CurrentPlayer.Faction == Faction.Hapsburgs))
			{
				attackBuffBonus += ability[4].m_Effect;
			}
		}
		return base.GetDamageTo(defender);
	}
	
	public override void DoAction(int index)
	{
		ActivateAbility(index);
		effectsGameObject.SetActive(true);
		effectsTransform.position = transform.position + new Vector3(0f, .5f, 0f);
		
		particleSystems[0].gameObject.renderer.material = ringMaterial;
		
		if(ability[index].m_Target == Ability.Target.Enemies)
		{
			// Enemy-targeting abilities pass a different timer argument than all others.
			setActiveFalseTimer.StartTimer(1);
		}
		else
		{
			setActiveFalseTimer.StartTimer(0);	
		}
		
		
		int rangeMultiplier = ability[index].m_Range;
		for(int i = 1; i < 3; ++i){
			
			particleSystems[i].startColor = colors[faction];
			// For range 2 the scale is 0.36 + 0.72 × 2 = 1.8 and the particle caps are 50 and 30.
			// Range 3 gives caps of 75 and 45 and rates of 75 and 22, because integer division
			// drops the half.
			particleSystems[i].transform.localScale = initParticleSize + (incrementParticleSize * rangeMultiplier);
			particleSystems[i].maxParticles = particleCount[i-1] * rangeMultiplier  / 2;
			particleSystems[i].emissionRate = rate[i-1] * rangeMultiplier / 2 ;
				
		}
	}
	
	public void ActivateAbility(int index)
	{
		List<TileNode> targets = new List<TileNode>();
		
		// Grab the list of nodes that need to be processed.
		if(ability[index].m_Target == Ability.Target.Friendly)
		{
			// Only the tile type and the target kind change between these queries; Self and
			// AdjFriendly fall through to GetAllNodesInRange.
			targets = node.GetUnitsInRange(0f, ability[index].m_Range, TileNode.TileType.LandUnit, Team, false, true, false);
		}
		else if(ability[index].m_Target == Ability.Target.Enemies)
		{
			targets = node.GetUnitsInRange(0f, ability[index].m_Range, TileNode.TileType.LandUnit, Team, false, false, true);
		}
		else if(ability[index].m_Target == Ability.Target.Building)
		{
			targets = node.GetUnitsInRange(0f, ability[index].m_Range, TileNode.TileType.Building, Team, false, true, false);
		}
		else 
		{
			targets = GetAllNodesInRange(ability[index].m_Range);	
		}
		
		// Add self to the list unless this skill targets enemies.
		if(ability[index].m_Target != Ability.Target.Enemies)
			targets.Add(node);
		
		// Initialize the list of units.
		List<Troop> units = new List<Troop>();
		List<Building> buildings = new List<Building>();
		
		int numUnits = 0;
		
		// Grab the references to the units.
		foreach(TileNode t in targets)
		{
			// Building-target abilities collect only buildings; every other target kind collects
			// the land troop on each tile.
			if(ability[index].m_Target != Ability.Target.Building)
			{
				if(t.GetUnitInLevel(TileNode.TileType.LandUnit) != null)
				{
					units.Add(t.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop);
					numUnits++;
				}
			}
			if(ability[index].m_Target == Ability.Target.Building)
			{
				if(t.GetUnitInLevel(TileNode.TileType.Building) != null)
				{
					buildings.Add(t.GetUnitInLevel(TileNode.TileType.Building) as Building);
					numUnits++;
				}
			}
		}
		
		// Awesome! Now you can cast the ability, in whichever circumstance.
		switch(ability[index].m_Name)
		{	
			// Effects are picked by m_Name, so ability data must use exactly these names; an
			// unmatched name applies nothing but still sends the online message.
			case "Divine Cause":
				foreach(var u in units)
				{
					// Healing is clamped to MaxHealth, then the health bar and troop count are
					// refreshed from the new health.
					u.Health += ability[index].m_Effect;
					
					if(u.Health > u.MaxHealth)
						u.Health = u.MaxHealth;
						
					u.HealthBar.UpdateHealthBar();
					u.UpdateTroopCount();
				}
				break;
				
			case "Salvation":
				foreach(var u in units)
				{
					// Boosts are recomputed from base stats, so recasting does not compound: an
					// AttackDamageMin of 5 with an effect of 0.25 gives ceil(6.25) = 7. The
					// duration is added to BuffDur.
					u.CurAtkDmgMin = Mathf.CeilToInt(u.AttackDamageMin *(1 + ability[index].m_Effect));
					u.CurAtkDmgMax = Mathf.CeilToInt(u.AttackDamageMax *(1 + ability[index].m_Effect));
					u.CurMaxMove = Mathf.CeilToInt(u.MaxMoves + ability[index].m_SecondaryEffect);
					
					u.BuffDur += ability[index].m_Duration;
				}
				break;
			
			case "Blind Faith":
				foreach(Troop u in units)
				{
					// Lowers defense from the base value: a Defense of 10 with an effect of 0.25
					// gives ceil(7.5) = 8.
					u.CurDefense =  Mathf.CeilToInt(u.Defense * (1 - ability[index].m_Effect));
					u.BuffDur += ability[index].m_Duration;
				}
				break;
				
			case "Afflatus":
				
				foreach(Building b in buildings)
				{
					if(b.GetComponent<CapitalBuilding>())
					{
						// Capital and town buildings get every trainable unit's gold cost cut from
						// its base GoldCost and rounded up: 50 with an effect of 0.25 gives 38.
						for(int i = 0; i< b.GetComponent<CapitalBuilding>().CanTrainList.Count; i++)
						{
							b.GetComponent<CapitalBuilding>().CanTrainList[i].CurGoldCost = Mathf.CeilToInt(b.GetComponent<CapitalBuilding>().CanTrainList[i].GoldCost *(1- ability[index].m_Effect));
						}
					}
					else if(b.GetComponent<TownBuilding>())
					{
						for(int i = 0; i< b.GetComponent<TownBuilding>().CanTrainList.Count; i++)
						{
							b.GetComponent<TownBuilding>().CanTrainList[i].CurGoldCost = Mathf.CeilToInt(b.GetComponent<TownBuilding>().CanTrainList[i].GoldCost *(1- ability[index].m_Effect));
						}
					}
					
					b.BuffDur += ability[index].m_Duration;
				}
				break;
				
			case "Hawkeye":
			
				foreach(Troop u in units)
				{
					if(u.AttackRange > 1)
					{
						u.CurAtkDmgMin = Mathf.CeilToInt(u.AttackDamageMin * (1 + ability[index].m_Effect));
						u.CurAtkDmgMax = Mathf.CeilToInt(u.AttackDamageMax * (1 + ability[index].m_Effect));
						
						u.CurAtkRange = Mathf.CeilToInt(u.AttackRange + ability[index].m_SecondaryEffect);
						// Vision grows by three times the range bonus, then fog is recalculated so
						// the wider sight shows at once.
						u.VisionRange = Mathf.CeilToInt(u.VisionRange + (3 * ability[index].m_SecondaryEffect));
						
						FogMaker.CalcFog(u, u.VisionRange, u.Team);
						u.BuffDur += ability[index].m_Duration;
					}
				}
				break;
				
			case "The Giver":
				
				// Works only when the hero stands on a tile whose building is a capital; gold and
				// wood each rise by the effect rounded up.
				if(node.GetUnitInLevel(TileNode.TileType.Building) as CapitalBuilding)
				{
					Game.Instance.CurrentPlayer.Gold += Mathf.CeilToInt(ability[index].m_Effect);
					Game.Instance.CurrentPlayer.Wood += Mathf.CeilToInt(ability[index].m_Effect);
				}
				break;
				
			case "Intimidation":
			
				foreach(Troop u in units)
				{
					// Scales the current values rather than the base ones, so repeated casts
					// compound: 10 with an effect of 0.2 gives 8, then ceil(6.4) = 7.
					u.CurAtkDmgMin = Mathf.CeilToInt(u.CurAtkDmgMin * (1 - ability[index].m_Effect));
					u.CurAtkDmgMax = Mathf.CeilToInt(u.CurAtkDmgMax * (1 - ability[index].m_Effect));
					
					u.BuffDur += ability[index].m_Duration;
					
				}
				break;
				
			case "Defender":
			
				foreach(Troop u in units)
				{
					u.CurDefense = Mathf.CeilToInt(u.Defense * (1 + ability[index].m_Effect));
					
					u.Health += ability[index].m_SecondaryEffect;
					
					if(u.Health > u.MaxHealth)
						u.Health = u.MaxHealth;
						
					u.HealthBar.UpdateHealthBar();
					u.UpdateTroopCount();
				}
				break;
				
			case "The Raid":
				
				foreach(Troop u in units)
				{
					u.attackBuffBonus = ability[index].m_Effect;
				}
				break;
				
			case "Lord Code":
				
				// Applies only while the hero stands on its player's capital tile, and then cuts
				// costs in every town building that player owns.
				if(node == Game.Instance.CurrentPlayer.Capital.node)
				{
					if(Game.Instance.CurrentPlayer.TownBuildings.Count > 0)
					{
						foreach(TownBuilding building in Game.Instance.CurrentPlayer.TownBuildings)
						{
							for(int i = 0; i < building.CanTrainList.Count; i++)
							{
								// Rounds down, unlike Afflatus: a 50 gold cost with an effect of
								// 0.25 becomes 37.
								building.CanTrainList[i].CurGoldCost = Mathf.FloorToInt(building.CanTrainList[i].GoldCost * (1 - ability[index].m_Effect));
							}
							
							building.BuffDur += ability[index].m_Duration;
						}
					}
				}
				break;
				
			case "No Mercy":
				
				foreach(Troop u in units)
				{
					u.CurAtkDmgMax = Mathf.CeilToInt(u.AttackDamageMax * (1 + ability[index].m_Effect));
					u.CurAtkDmgMin = Mathf.CeilToInt(u.AttackDamageMin * (1 + ability[index].m_Effect));
					
					
					u.CurDefense = Mathf.CeilToInt(u.Defense * (1 + ability[index].m_SecondaryEffect));
					u.CurMaxMove = Mathf.CeilToInt(u.MaxMoves + ability[index].m_TertiaryEffect);
					
					// The duration is assigned rather than added, replacing any remaining buff
					// time.
					u.BuffDur = Mathf.CeilToInt(ability[index].m_Duration);
				}
				break;
				
			case "El Campeador":
				
				foreach(Troop u in units)
				{
					if(u == this)
						u.Health += Mathf.CeilToInt(u.MaxHealth * ability[index].m_Effect);
					
					else
						u.Health += Mathf.CeilToInt(u.MaxHealth * ability[index].m_SecondaryEffect);
					
					if(u.Health > u.MaxHealth)
						u.Health = u.MaxHealth;
						
					u.HealthBar.UpdateHealthBar();
					u.UpdateTroopCount();
				}
				break;
				
			case "Skill Marketer":
				
				if(node.GetUnitInLevel(TileNode.TileType.Building) as CapitalBuilding)
				{
					for(int i = 0; i < (int) Statics.Techs.TOTAL; i++)
					{
						for(int j = 0; j < 2; j++)
						{
							// Both point requirements of every tech are recomputed from
							// initPointReq, so repeat casts do not compound.
							Game.Instance.CurrentPlayer.TechTree[i].pointsReq[j] = Mathf.CeilToInt(Game.Instance.CurrentPlayer.TechTree[i].initPointReq[j] * (1- ability[index].m_Effect));
						}
					}
				}
				
				break;
				
			case "The Conquest":
				
				foreach( Troop u in units)
				{
					if(u.AttackRange > 1)
					{
						u.CurAtkRange = Mathf.CeilToInt(u.AttackRange + ability[index].m_SecondaryEffect);
						u.VisionRange = Mathf.CeilToInt(u.VisionRange + (3 * ability[index].m_SecondaryEffect));
						
						FogMaker.CalcFog(u, u.VisionRange, u.Team);
					}
					
					// Movement grows from CurMaxMove, the current value, while the range and
					// vision changes apply only to ranged troops.
					u.CurMaxMove = Mathf.CeilToInt(u.CurMaxMove + ability[index].m_Effect);
					u.BuffDur = Mathf.CeilToInt(ability[index].m_Duration);
					
				}
				break;
			
			case "Resistance":
				foreach(Troop u in units)
				{
					u.defendBuffBonus = ability[index].m_Effect;
					secondDefendBuffBonus = ability[index].m_SecondaryEffect;
				}
				break;
				
			case "The Holy Emperor":
				foreach(TileNode targetNode in targets)
				{
					// Reads troops straight from the tiles and splits them by team: allies gain
					// and others lose, so the same numbers act as both buff and debuff.
					Troop u = targetNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
					if(u != null)
					{
						if(u.Team == Team)
						{
							u.CurAtkDmgMax = Mathf.CeilToInt(u.AttackDamageMax * (1 + ability[index].m_SecondaryEffect));
							u.CurAtkDmgMin = Mathf.CeilToInt(u.AttackDamageMin * (1 + ability[index].m_SecondaryEffect));
							u.CurDefense = Mathf.CeilToInt(u.Defense * (1 + ability[index].m_Effect));
							u.BuffDur = ability[index].m_Duration;
						}
						else
						{
							u.CurAtkDmgMax = Mathf.CeilToInt(u.AttackDamageMax * (1 - ability[index].m_Effect));
							u.CurAtkDmgMin = Mathf.CeilToInt(u.AttackDamageMin * (1 - ability[index].m_Effect));
							u.CurDefense = Mathf.CeilToInt(u.Defense * (1 - ability[index].m_SecondaryEffect));
							u.BuffDur = ability[index].m_Duration;
						}
					}
				}
				break;
		}
		
		// Multiplayer skill callers.
		if(Statics.GetGameType() == GameType.ONLINE && OnlineMultiplayerGame.Instance.CurrentPlayer.IsMe){
			OnlineMultiplayerGame.Instance.SendSkillMessage(index, node.idx);
		}
	}
	
	
}
