/*
 * Builds the action menu for m_unit, which must be assigned before the panel opens because OnOpen
 * reads it. UpdateButtons first sets which of nine widget slots are visible for a troop or a
 * building, then enables or disables each slot by the unit's state. Last, it stacks the visible
 * slots and sizes the background to fit. A unit that is neither a troop nor a building keeps its
 * old visibility and gets only the layout pass.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ActionPanel : UI 
{
	public Unit m_unit
	{
		get;set;
	}

	public UILabel m_upgradeCost;

	public UISprite m_background;

	protected override void OnOpen()
	{
		base.OnOpen();
		UpdateButtons();
	}
	
	private void UpdateButtons()
	{
		Troop troop = m_unit as Troop;
		if (troop)
		{
			m_widgets[0].SetActive(true);
			m_widgets[1].SetActive(true);
			m_widgets[2].SetActive(false);
			m_widgets[3].SetActive(true);
			m_widgets[4].SetActive(false);
			m_widgets[5].SetActive(false);
			m_widgets[6].SetActive(false);
			m_widgets[7].SetActive(false);
			m_widgets[8].SetActive(true);

			// Slot 2 is visible only for heroes, but its enabled state follows the current
			// player's hasAbility for every troop.
			if (troop.isHero) m_widgets[2].SetActive(true);
			if (Game.Instance.CurrentPlayer.hasAbility)
			{
				EnableWidget(m_widgets[2]);
			}
			else
			{
				DisableWidget(m_widgets[2]);
			}
			
			List<TileNode> enemies = troop.GetAllEnemiesInRange();
			List<TileNode> friendlies = troop.GetAllFriendliesInRange(false);

			if (enemies.Count > 0)
			{
				EnableWidget(m_widgets[1]);
			}
			else
			{
				DisableWidget(m_widgets[1]);
			}

			// Slot 3 starts disabled and only the friendly scan below can enable it.
			DisableWidget(m_widgets[3]);
			
			PeasantTroop PeasTroop = troop as PeasantTroop;
			if (PeasTroop)
			{
				m_widgets[5].SetActive(true);
				m_widgets[6].SetActive(true);
				// Slot 5 needs remaining actions and something buildable; otherwise slot 6 is
				// enabled when the peasant stands on a building that is not a capital.
				if (PeasTroop.HasActions && PeasTroop.canBuildSomething())
				{
					EnableWidget(m_widgets[5]);
					DisableWidget(m_widgets[6]);
				}
				else
				{
					DisableWidget(m_widgets[5]);
					if (PeasTroop.node.GetUnitInLevel(TileNode.TileType.Building) && 
					    !((Building)PeasTroop.node.GetUnitInLevel(TileNode.TileType.Building)).GetComponent<CapitalBuilding>())
					{
						EnableWidget(m_widgets[6]);
					}
					else
					{
						DisableWidget(m_widgets[6]);
					}
				}
			}
			
			foreach (TileNode f in friendlies)
			{
				if (f.GetUnitInLevel(TileNode.TileType.LandUnit) != null && f.GetUnitInLevel(TileNode.TileType.LandUnit).name.Contains(troop.name))
				{
					Unit friendlyUnit = f.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
					
					// A friendly counts only if its object name contains this troop's name and its
					// health plus this troop's still fits its maximum: 40 + 50 against 100 enables
					// slot 3, but 60 + 50 does not.
					if (friendlyUnit.Health + troop.Health <= friendlyUnit.MaxHealth)
					{
						EnableWidget(m_widgets[3]);
					}
				}
			}
		}
		
		Building building = m_unit as Building;
		if (building)
		{
			m_widgets[0].SetActive(false);
			m_widgets[1].SetActive(false);
			m_widgets[2].SetActive(false);
			m_widgets[3].SetActive(false);
			m_widgets[4].SetActive(true);
			m_widgets[5].SetActive(false);
			m_widgets[6].SetActive(false);
			m_widgets[7].SetActive(true);
			m_widgets[8].SetActive(false);

			if (building as WatchTowerBuilding)
			{
				m_widgets[1].SetActive(true);
				m_widgets[3].SetActive(false);
				m_widgets[8].SetActive(false);
			}
			if (building as CapitalBuilding)
			{
				m_widgets[7].SetActive(true);
			}

			if (building as TownBuilding)
			{
				m_widgets[7].SetActive(false);
			}

			if (building.HasActions && building.ActionName == "Train")
			{
				EnableWidget(m_widgets[4]);
			}
			else
			{
				DisableWidget(m_widgets[4]);
			}

			
			// Slot 7 is disabled at the last tier, for example at level 3 or above with four
			// TierObjects. At level 0 below the last tier, slot 7's state and the cost label are
			// left unchanged.
			if (building.Level >= (building.TierObjects.Count - 1))
			{
				DisableWidget(m_widgets[7]);
			}
			else if (building.Level != 0)
			{
				m_upgradeCost.text = building.UpgradeCost.ToString();
				EnableWidget(m_widgets[7]);
			}

			// At level 3, slot 7 is hidden outright when entry 6 of the owner's tech tree has
			// level 3 or more.
			if(building.Level == 3 && m_unit.Owner.TechTree[6].level >= 3)
			{
				m_widgets[7].SetActive(false);
			}
		}
		
		List<GameObject> objectToButtonOrder = new List<GameObject>();
		for (int i = 0; i < m_widgets.Count; i++)
		{
			if (m_widgets[i].activeInHierarchy)
			{
				objectToButtonOrder.Add(m_widgets[i]);
			}
		}
		//Here we set the background height to the amount of objects active
		// The magic numbers are added to get more control
		Vector3 scale = new Vector3(350f, 70f, 1f);
		// Four visible buttons give a height of 150 + 280 = 430, and the buttons then sit at y 94,
		// 24, -46 and -116.
		scale.y = 150 + (objectToButtonOrder.Count * 70);
		m_background.transform.localScale = scale;
		//Here we iterate through the buttons and update the height
		Vector3 btnPos = new Vector3(175f, 94f, -20);
		
		for (int i = 0; i < objectToButtonOrder.Count; i++)
		{
			objectToButtonOrder[i].transform.localPosition = btnPos;
			btnPos.y -= 70f;
		}
	}
}
