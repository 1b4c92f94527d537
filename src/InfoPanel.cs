/*
 * Shows details for the current selection: a unit when m_unit is set, otherwise the terrain and
 * resource of m_tile. For a unit it fills the name, icon, veteran marker and description lines,
 * then turns on stat icons and lays them out in two columns. Troops get six icons; other units get
 * only health and defense. For a tile it hides the stat icons and shows a terrain or resource
 * icon, the movement cost and bonuses or an impassable note, and the resource name. UpdateInfo
 * runs on each opening and can be called again to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InfoPanel : UI
{
	public UISprite m_icon;
	public UILabel m_name;
	public UILabel[] m_desc;
	public GameObject veteranIcon; 
	public GameObject[] m_StatIcons;
	public TileNode m_tile { get; set; }
	/// <summary>
	/// When this is set, it takes priority over m_tile in UpdateInfo.
	/// </summary>
	public Unit m_unit { get; set; }

	void Awake() 
	{
		// Looks up the marker by scene object name, replacing any value assigned in the inspector.
		veteranIcon = GameObject.Find("VeteranStatus");
	}

	protected override void OnOpen()
	{
		UpdateInfo();
		base.OnOpen();
	}
	
	public void UpdateInfo()
	{
		List<GameObject> iconsToPlace = new List<GameObject>();

		if(m_unit) {

			if (m_unit.veteranBonus > 0)
			{
				veteranIcon.SetActive(true);
			}else {
				veteranIcon.SetActive(false);
			}


			m_name.text = Localization.Localize("game_label_" + m_unit.Name);
			m_icon.spriteName = m_unit.Icon;
	
			Troop troop = m_unit as Troop;
			string[] stats;
			// Description lines are indented, with a wider indent when the current language is
			// Russian.
			string linePrefix = (Localization.instance.currentLanguage=="Russian"?"      ":"    ");
	
			if (troop != null)
			{
				ClearTexts();
				stats = troop.GetDescriptions();
				// Exactly six lines are copied, so GetDescriptions must return at least six
				// entries; index 6 is left for the garrison text.
				for (int i = 0; i < 6; ++i)
				{
					m_desc[i].text = linePrefix + stats[i];
				}
			}
			else
			{
				ClearTexts();
				m_desc[0].text = m_unit.Description;
			}
	
			// The health and defense icons show for every unit; the others depend on whether the
			// unit is a Troop.
			m_StatIcons[0].SetActive(true);
			m_StatIcons[2].SetActive(true);
			m_StatIcons[0].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_hp";
			m_StatIcons[2].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_def";
	
			Troop tempU = m_unit as Troop;
			if (tempU)
			{
				m_StatIcons[1].SetActive(true);
				m_StatIcons[3].SetActive(true);
				m_StatIcons[4].SetActive(true);
				m_StatIcons[5].SetActive(true);
	
				iconsToPlace.Add(m_StatIcons[0]);
				iconsToPlace.Add(m_StatIcons[1]);
				iconsToPlace.Add(m_StatIcons[2]);
				iconsToPlace.Add(m_StatIcons[3]);
				iconsToPlace.Add(m_StatIcons[4]);
				iconsToPlace.Add(m_StatIcons[5]);
	
				if (m_unit.GetComponent<Troop>().IsRanged)
				{
					m_StatIcons[1].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_atk For Ranged Units";
				}
				else
				{
					m_StatIcons[1].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_atk For Non-Ranged Units";
				}
				m_StatIcons[3].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_killcount";
				m_StatIcons[4].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_atckrange";
				m_StatIcons[5].transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon_moverange";
	
				// Infantry on a building tile gets the garrison text, whose 50% figure becomes 75%
				// for a watch tower and 25% for types other than Town.
				Building building = m_unit.node.GetUnitInLevel(TileNode.TileType.Building) as Building;
				if (building && tempU.IsInfantry)
				{
					string garrison = Localization.Localize("game_label_garrisoned");
					switch(building.Type)
					{
					case UnitType.WatchTower:
						garrison = garrison.Replace("50%", "75%");
						break;
					case UnitType.Town:
						garrison.Replace("50%", "50%");
						break;
					default:
						garrison = garrison.Replace("50%", "25%");
						break;
					}	
					m_desc[6].text = garrison;
				}
			}
			else
			{
				iconsToPlace.Add(m_StatIcons[0]);
				iconsToPlace.Add(m_StatIcons[2]);
				m_StatIcons[1].SetActive(false);
				m_StatIcons[3].SetActive(false);
				m_StatIcons[4].SetActive(false);
				m_StatIcons[5].SetActive(false);
			}
	
			// Icons stack downward from icon 0's position in steps of 0.095, and the fourth icon
			// starts a second column 0.33 to the right. A troop therefore gets icons 0 to 2 on the
			// left and 3 to 5 on the right. Icon 0 is placed at its own position, so the anchor
			// stays fixed between calls.
			Vector3 iconPos=m_StatIcons[0].transform.position;
			for (int i = 0; i < iconsToPlace.Count; i++)
			{
				//multiline
				if (i == 3) 
				{
					iconPos=m_StatIcons[0].transform.position;
					iconPos.x += 0.33f;
				}
				
				iconsToPlace[i].transform.position = iconPos;
				iconPos.y -= 0.095f;
			}
		}
		else {
			m_StatIcons[0].SetActive(false);
			m_StatIcons[1].SetActive(false);
			m_StatIcons[2].SetActive(false);
			m_StatIcons[3].SetActive(false);
			m_StatIcons[4].SetActive(false);
			m_StatIcons[5].SetActive(false);
			if(m_tile.Terrain == TileNode.TerrainType.None) {
				m_name.text = string.Empty;
			} else {
				m_name.text = Localization.Localize("game_label_" + m_tile.Terrain);
			}
			// Re-enabled first so an icon hidden for an earlier tile with no terrain does not stay
			// hidden.
			m_icon.enabled = true;
			// A resource icon takes precedence over the terrain icon.
			if(m_tile.Resource == ResourceType.None) {
			switch(m_tile.Terrain) {
			case TileNode.TerrainType.Plains:
				m_icon.spriteName = "icon_plains";
				break;
			case TileNode.TerrainType.Woods:
				m_icon.spriteName = "icon_woods";
				break;
			case TileNode.TerrainType.Mountains:
				m_icon.spriteName = "icon_mountains";
				break;
			case TileNode.TerrainType.River:
				m_icon.spriteName = "icon_river";
				break;
			case TileNode.TerrainType.Roads:
				m_icon.spriteName = "icon_roads";
				break;
			case TileNode.TerrainType.Bridge:
				m_icon.spriteName = "icon_roads";
				break;
			case TileNode.TerrainType.None:
				m_icon.enabled = false;
				break;
			
			}
			} 
			else {
				switch(m_tile.Resource) {
				case ResourceType.Food:
					m_icon.spriteName = "icon_food";
					break;
				case ResourceType.Gold:
					m_icon.spriteName = "icon_gold";
					break;
				case ResourceType.Wood:
					m_icon.spriteName = "icon_wood";
					break;
				}
			}
			
			// Impassible is a bit flag in tileTypeMask, so the test still works when other flags
			// are set.
			if ((m_tile.tileTypeMask & TileNode.TileType.Impassible) == TileNode.TileType.Impassible)
			{
				ClearTexts();
				m_desc[0].text = Localization.Localize("game_label_impassable");
			}
			else
			{
				ClearTexts();
				// Bonuses are fractions shown as percentages; for example, 0.25 is shown as 25%.
				m_desc[0].text = Localization.Localize("game_label_movementCost") + ": " + TileDataTable.getMoveCostFor(m_tile.Terrain) + "\n" + Localization.Localize("game_label_defBonus") + ": " + (TileDataTable.getDefBonusFor(m_tile.Terrain)) * 100 + "%" + "\n" +Localization.Localize("game_label_atkBonus") + ": " + (TileDataTable.getAtkBonusFor(m_tile.Terrain)) * 100 + "%" ;
			}

			
			// For food, wood or gold, ClearTexts empties m_desc[0] first, so only the resource
			// name remains; any other tile keeps its text with a trailing space.
			m_desc[0].text += " ";
			switch (m_tile.Resource)
			{
			case ResourceType.Food:
				ClearTexts();
				m_desc[0].text += Localization.Localize("game_label_food");
				break;
			case ResourceType.Wood:
				ClearTexts();
				m_desc[0].text += Localization.Localize("game_label_lumber");
				break;
			case ResourceType.Gold:
				ClearTexts();
				m_desc[0].text += Localization.Localize("game_label_gold");
				break;
			}
	
		}
	}
	
	void ClearTexts()
	{
		// Clears the first seven lines, so m_desc needs at least seven labels.
		for(int i = 0; i < 7; ++i) m_desc[i].text = String.Empty;
	}
	
}
