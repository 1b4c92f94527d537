/*
 * Fills the pre-fight prompt with both units' portraits, flags, names and stats, and predicts the
 * outcome. updateBattleInfo writes a text block for each side, then turns on and restacks the
 * matching stat icons. It calls CalculateAverageDamage once for the attacker and, when the
 * defender is not a building, once for the defender's counterattack. The two estimates choose one
 * of three localized verdicts and a background color.
 */
using System.Collections.Generic;
using UnityEngine;

//This class is used to show combat descriptors when attacking() using BattlePrompt.prefab.
public class BattlePrompt : UI 
{
	public UISprite m_iconYou;	//Image of the attacker

	public UISprite m_iconEnemy;	//Image of the defender

	public UISprite m_flagYou;	//The flag of the attacker

	public UISprite m_flagEnemy;	//The flag of the defender

	public UISprite m_BGPrediction;	//The prediction text's background sprite

	public UILabel m_nameYou;	//Name of attacker

	public UILabel m_nameEnemy;	//Name of defender

	public UILabel m_descYou;	//Stats of attacker

	public UILabel m_descEnemy;	//Stats of defender

	public UILabel m_descPrediction;	//Display combat outcome

    /// <summary>
    /// Four stat icons per side, in the order of the text lines: health, attack, defense and kill
    /// count; non-troops use only indices 0 and 2.
    /// </summary>
    public UISprite[] m_StatAttacker;
    public UISprite[] m_StatDefender;
	
	protected override void OnOpen()
	{
		base.OnOpen();
		
		LocalizeUI("Left/Title", "game_label_confirmAction");
		LocalizeUI("Left/Btn4-Fight/Lbl", "game_button_fight");
		LocalizeUI("Left/Btn5-Fight/Lbl", "game_button_cancel");
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	//This function is used to set up the UI container.
	public void updateBattleInfo(Unit attacker, Unit defender)
	{
        List<UISprite> activeAtkStats = new List<UISprite>();
        List<UISprite> activeDefStats = new List<UISprite>();

        // All eight icons start hidden so none from an earlier prompt stay visible; each branch
        // below re-enables its own.
        m_StatAttacker[0].enabled = false;
        m_StatAttacker[1].enabled = false;
        m_StatAttacker[2].enabled = false;
        m_StatAttacker[3].enabled = false;
        m_StatDefender[0].enabled = false;
        m_StatDefender[1].enabled = false;
        m_StatDefender[2].enabled = false;
        m_StatDefender[3].enabled = false;


		m_iconYou.spriteName = attacker.Icon;	//Display attacker's image.
		m_iconEnemy.spriteName = defender.Icon;	//Display defender's image.
		m_flagYou.spriteName = "flag_" + attacker.Owner.Faction.ToString().ToLower();	//Display attacker's flag based on the unit's faction.
		m_flagEnemy.spriteName = "flag_" + defender.Owner.Faction.ToString().ToLower();	//Display defender's flag based on the unit's faction.
		m_nameYou.text = Localization.Localize("game_label_" + attacker.Name);	//Display attacker's name.
		m_nameEnemy.text = Localization.Localize("game_label_" + defender.Name);//Display defender's name.

        Troop attackTroop = attacker as Troop;
        if (!attackTroop)
		{
			//If it is a building. We only need to display it's HP and Defense Stat. No need for Damage etc..
			m_descYou.text = "        " + Mathf.CeilToInt(attacker.Health) + "/" + attacker.MaxHealth + "\n        " + attacker.Defense;
            m_StatAttacker[0].enabled = true;
            m_StatAttacker[2].enabled = true;
            activeAtkStats.Add(m_StatAttacker[0]);
            activeAtkStats.Add(m_StatAttacker[2]);
		}
		else
		{
            // Padding before each value is seven spaces for Russian and five for any other
            // language.
            string extraSpaces = Localization.instance.currentLanguage == "Russian" ? "       " : "     ";
            // Attack shows as a truncated range: killBonus 1.5, CurAtkDmgMin 4 and AttackBonus 2
            // give (int)7.5 = 7 as the lower bound.
            m_descYou.text = extraSpaces + Mathf.CeilToInt(attackTroop.Health) + "/" + attackTroop.MaxHealth + 
                "\n" + extraSpaces + (int)(attackTroop.killBonus + attackTroop.CurAtkDmgMin  + attackTroop.AttackBonus) + "-" + (int)(attackTroop.killBonus + attackTroop.CurAtkDmgMax + attackTroop.AttackBonus) +
                "\n" + extraSpaces + attackTroop.Defense +
                "\n" + extraSpaces + attackTroop.killCount;


            m_StatAttacker[0].enabled = true;
            m_StatAttacker[1].enabled = true;
            m_StatAttacker[2].enabled = true;
            m_StatAttacker[3].enabled = true;
            activeAtkStats.Add(m_StatAttacker[0]);
            activeAtkStats.Add(m_StatAttacker[1]);
            activeAtkStats.Add(m_StatAttacker[2]);
            activeAtkStats.Add(m_StatAttacker[3]);

            if(attackTroop.IsRanged)
                m_StatAttacker[1].spriteName = "icon_atk For Ranged Units";
            else
                m_StatAttacker[1].spriteName = "icon_atk For Non-Ranged Units";
            
		}
		

        Troop defendTroop = defender as Troop;
        if (!defendTroop)
		{
			//If it is a building. We only need to display it's HP and Defense Stat. No need for Damage etc..
			m_descEnemy.text = "       " + Mathf.CeilToInt(defender.Health) + "/" + defender.MaxHealth + "\n       " + defender.Defense;
            m_StatDefender[0].enabled = true;
            m_StatDefender[2].enabled = true;
            activeDefStats.Add(m_StatDefender[0]);
            activeDefStats.Add(m_StatDefender[2]);
		}
		else 
		{
            string extraSpaces = Localization.instance.currentLanguage == "Russian" ? "       " : "     ";
            m_descEnemy.text = extraSpaces + Mathf.CeilToInt(defendTroop.Health) + "/" + defendTroop.MaxHealth + 
                "\n" + extraSpaces + (int)(defendTroop.killBonus + defendTroop.CurAtkDmgMin + defendTroop.AttackBonus) + "-" + (int)(defendTroop.killBonus + defendTroop.CurAtkDmgMax + defendTroop.AttackBonus) + 
                "\n" + extraSpaces + defendTroop.Defense + 
                "\n" + extraSpaces + defendTroop.killCount;


            m_StatDefender[0].enabled = true;
            m_StatDefender[1].enabled = true;
            m_StatDefender[2].enabled = true;
            m_StatDefender[3].enabled = true;
            activeDefStats.Add(m_StatDefender[0]);
            activeDefStats.Add(m_StatDefender[1]);
            activeDefStats.Add(m_StatDefender[2]);
            activeDefStats.Add(m_StatDefender[3]);

            if(defendTroop.IsRanged)
                m_StatDefender[1].spriteName = "icon_atk For Ranged Units";
            else
                m_StatDefender[1].spriteName = "icon_atk For Non-Ranged Units";
		}
		
        // Active icons are restacked from icon 0's position in steps of 0.06 world units, so for a
        // building the defense icon moves up just below the health icon.
        Vector3 pos = m_StatAttacker[0].transform.position;
        Vector3 pos2 = m_StatDefender[0].transform.position;

        for (int i = 0; i < activeAtkStats.Count; i++)
        {
            activeAtkStats[i].transform.position = pos;
            pos.y -= 0.06f;
        }

        for (int i = 0; i < activeDefStats.Count; i++)
        {
            activeDefStats[i].transform.position = pos2;
            pos2.y -= 0.06f;
        }



		// attackStrength stays 0 for a non-troop attacker, because CalculateAverageDamage reads
		// Troop fields of its first argument.
		float attackStrength = attackTroop ? CalculateAverageDamage(attacker, defender) : 0f;
		float defendStrength = 0f;
		
		// The counterattack estimate is skipped for building defenders and set back to zero when
		// the attacker is one of the listed archer types.
		if (defender as Building == null)
		{
			defendStrength = CalculateAverageDamage(defender, attacker);//If the target is a building, we cannot see the damage calculation either since they would have 0 ATK value
		}

        //No counterattack for these archers
        if (attacker.Type == UnitType.Archer || attacker.Type == UnitType.Crossbowman || 
            attacker.Type == UnitType.MoorArcherSpecial || attacker.Type == UnitType.MoorArcherMercenary ||
            attacker.Type == UnitType.MountedArcher || attacker.Type == UnitType.ArcherSpecialEngland ||
            attacker.Type == UnitType.ArcherSpecialMercenary)
            defendStrength = 0;

		//More checks for expected outcome
		if (defendStrength < attacker.Health && attackStrength >= defender.Health)
		{
			// Victory needs the attacker to survive the counter and the estimate to kill: a
			// counter of 8 against health 20 and damage of 30 against health 25 qualify.
			m_descPrediction.text = Localization.Localize("game_label_thisShallBeAVictorySire");
			m_BGPrediction.color = new Color32(39, 120, 39, 200);
		}
		else if( attackStrength / defender.MaxHealth > defendStrength / attacker.MaxHealth && defendStrength < attacker.Health)
		{
			// Otherwise the odds favor the attacker when it takes a larger share of the defender's
			// maximum health than it loses and survives: 20 of 100 is 0.2, against 10 of 80, which
			// is 0.125.
			m_descPrediction.text = Localization.Localize("game_label_theOddsFavorUsSire");
			m_BGPrediction.color = new Color32(27, 130, 228, 200);
		}
		else 
		{
			// Every other case, including one where the attacker would die, is shown as
			// unfavorable.
			m_descPrediction.text = Localization.Localize("game_label_theOddsDoNotFavorUsSire");
			m_BGPrediction.color = new Color32(248, 89, 78, 200);
		}
	}
	
	/// <summary>
	/// Estimates one hit: average base damage plus bonuses minus defense, scaled by the matchup,
	/// civil and terrain factors and by the attacker's health fraction.
	/// </summary>
	private float CalculateAverageDamage(Unit attacker, Unit defender)
	{
		Troop attackerTroop = attacker as Troop;
		Troop defenderTroop = defender as Troop;
		float attackVal = 0f;
		// Attackers with AttackRange above 1 are reduced by the defender's secondDefendBuffBonus
		// and all others by defendBuffBonus; either buff multiplies CurDefense and applies only to
		// troop defenders. Example: max 10, min 6, AttackBonus 2, killBonus 1.5 and abilityBonus
		// 0, against defense 3, buff 0.5 and DefenseBonus 1, give 8 + 2 + 1 - 5.5 = 5.5.
		if (attackerTroop.AttackRange > 1)
		{
			attackVal = ((attackerTroop.CurAtkDmgMax + attackerTroop.CurAtkDmgMin) / 2) + attackerTroop.AttackBonus + Mathf.Floor(attackerTroop.killBonus) + attackerTroop.abilityBonus - (defender.CurDefense + (defender.CurDefense*(defenderTroop ? defenderTroop.secondDefendBuffBonus : 0)) + defender.DefenseBonus);
		}
		else
		{
			attackVal = ((attackerTroop.CurAtkDmgMax + attackerTroop.CurAtkDmgMin) / 2) + attackerTroop.AttackBonus + Mathf.Floor(attackerTroop.killBonus) + attackerTroop.abilityBonus - (defender.CurDefense + (defender.CurDefense*(defenderTroop ? defenderTroop.defendBuffBonus : 0)) + defender.DefenseBonus);
		}
		
		// At most one matchup bonus applies, since the four attacker groups below do not overlap;
		// siege weapons against buildings get 0.5 and the others get 0.25.
		float vsBonus = 0;
		if((attackerTroop.Type == UnitType.HeavyInfantry || attackerTroop.Type == UnitType.LightInfantry || 
		    attackerTroop.Type == UnitType.BatteringRam || attackerTroop.Type == UnitType.Swordsman) && 
			(defender.Type == UnitType.Pikeman || defender.Type == UnitType.PikemanSpecialHapsburgs || 
		 	defender.Type == UnitType.PikemanMercenary))
		{
			vsBonus = 0.25f;
		}
		
		if((attackerTroop.Type == UnitType.Pikeman || attackerTroop.Type == UnitType.PikemanSpecialHapsburgs ||
		    attackerTroop.Type == UnitType.PikemanMercenary) && 
			(defender.Type == UnitType.Knight || defender.Type == UnitType.HeavyCavalry || 
			 defender.Type == UnitType.LightCavalry || defender.Type == UnitType.KnightSpecialMercenary ||
			 defender.Type == UnitType.KnightSpecialFrance))
		{
			vsBonus = 0.25f;
		}
		
		if((attackerTroop.Type == UnitType.GermanUnit) && 
		   (defender.Type == UnitType.Knight || defender.Type == UnitType.HeavyCavalry || 
		 defender.Type == UnitType.LightCavalry || defender.Type == UnitType.KnightSpecialMercenary ||
		 defender.Type == UnitType.KnightSpecialFrance))
		{
			vsBonus = 0.25f;
		}
		
		//Siege Weps get bonus against buildings
		if((attackerTroop.Type == UnitType.Trebuchet || attackerTroop.Type == UnitType.Catapult) && (defender as Building))
		{
			vsBonus = 0.50f;
		}
		
		// A troop defender on a tile with a capital or town takes three quarters of the damage;
		// the archer rule below applies only to building defenders, so the two never combine.
		float civilBonus = 1f;
		if (defender as Building == null && defender.node)
		{
			Building defenderBuilding = defender.node.GetUnitInLevel(TileNode.TileType.Building) as Building;
			if(defenderBuilding as CapitalBuilding || defenderBuilding as TownBuilding)
			{
				civilBonus = 3f/4f;
			}
		}
		
		//Archers deal half damage to buildings
        if (attackerTroop.Type == UnitType.Archer || attackerTroop.Type == UnitType.Crossbowman || 
            attackerTroop.Type == UnitType.MoorArcherSpecial || attackerTroop.Type == UnitType.MoorArcherMercenary ||
            attackerTroop.Type == UnitType.MountedArcher || attackerTroop.Type == UnitType.ArcherSpecialEngland ||
            attackerTroop.Type == UnitType.ArcherSpecialMercenary)
		{
			if(defender as Building)
			{
				civilBonus = 1f/2f;
			}
		}

		// Terrain adds the attacker tile's attack bonus and subtracts the defender tile's defense
		// bonus, so equal bonuses leave a factor of 1.
		float terrainBonus = 1;
		terrainBonus += TileDataTable.getAtkBonusFor(attackerTroop.node.Terrain);
		terrainBonus -= TileDataTable.getDefBonusFor(defender.node.Terrain);
		
		// Continuing the example with vsBonus 0.25, civilBonus 0.75, half health and terrain 1:
		// 5.5 × 1.25 × 0.75 × 0.5 ≈ 2.58. Nothing clamps the result, so heavy defense can make it
		// negative.
		float damage = (attackVal + (attackVal * vsBonus) )
			* civilBonus
			* (attackerTroop.Health / attackerTroop.MaxHealth)
			* terrainBonus;
		
		return damage;
	}
}
