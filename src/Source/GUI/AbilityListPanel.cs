/*
 * Shows the selected hero's four ability slots as a list and runs the chosen one. OnOpen takes the
 * hero from Game.Instance.SelectedUnit and builds the localized title and description strings.
 * FillPanel then shows only the slots the current player has unlocked, disables building-target
 * abilities when no building is on the hero's tile, resizes the background and stacks the visible
 * entries top down. Ability1 to Ability4 call DoAction with slot indices 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AbilityListPanel : UI
{

	public UISprite m_background;

	private int size = 0;

	private AbilityEntry[] m_abilityEntry = new AbilityEntry[4];

	private string[] m_abilityNameKeys = new string[4];

	private string[] m_abilityDescKeys = new string[4];

	public Hero m_hero
	{
		get;set;
	}
	
	
	void Awake()
	{
		// Caches each widget's AbilityEntry under the same index, which FillPanel uses to reach
		// that slot's labels and icon.
		for (int i = 0; i < m_widgets.Count; i++)
		{
			m_abilityEntry[i] = m_widgets[i].gameObject.GetComponent<AbilityEntry>();
		}
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
        if(Game.Instance.CurrentTeam == 2)
        {
            allowPlayer1 = false;
            allowPlayer2 = true;
        }
		// m_hero must be set before the two calls below, which both read it; size is reset
		// afterwards so the next open counts entries from zero.
		m_hero = Game.Instance.SelectedUnit as Hero;

		InitLocalizationKeys();
		
		FillPanel();
        size = 0;
	}
	
	private void InitLocalizationKeys()
	{
		BattlePlayer p = Game.Instance.CurrentPlayer;
		for (int i = 0; i < 4; i++)
		{
			// Spaces are dropped from the ability name, so an ability named "Shield Wall" gives
			// keys ending in "TitleShieldWall" and "DescShieldWall" after the faction.
			string name = m_hero.ability[i].m_Name.Replace(" ", string.Empty);
			m_abilityNameKeys[i] = Localization.Localize("game_label_Abi" + p.Faction + "Title" + name);
			m_abilityDescKeys[i] = Localization.Localize("game_label_Abi" + p.Faction + "Desc" + name);
		}
	}
	
	private void FillPanel()
	{
		if (m_hero.IsMine && m_hero.ability.Length > 0)
		{
			for (int i = 0; i < m_widgets.Count; i++)
			{
				if (Game.Instance.CurrentPlayer.isAbilityUnlock[i])
				{
					m_widgets[i].gameObject.SetActive(true);
                    size++;
					m_abilityEntry[i].m_name.text = m_abilityNameKeys[i];
					m_abilityEntry[i].m_description.text = m_abilityDescKeys[i];
					m_abilityEntry[i].m_icon.spriteName = m_hero.ability[i].m_icon;
					
					EnableWidget(m_widgets[i]);
					if (m_hero.ability[i].m_Target == Ability.Target.Building && !m_hero.node.GetUnitInLevel(TileNode.TileType.Building))
					{
						DisableWidget(m_widgets[i]);
					}
				}
				else
				{
					m_widgets[i].gameObject.SetActive(false);
				}
			}
			
			CheckActiveWidgets();
			
			Vector3 backgroundSize = m_background.transform.localScale;
			// Height grows by 132 per shown entry plus 4 per gap: with size 3 and three active
			// widgets, 41 + 396 + 8 = 445.
			backgroundSize.y = 41 + (this.size * 132) + ((m_activeWidgets.Count - 1) * 4);
			m_background.transform.localScale = backgroundSize;
			List<GameObject> objectToButtonOrder = new List<GameObject>();
			for (int i = 0; i < m_widgets.Count; i++)
			{
				if (m_widgets[i].activeInHierarchy)
				{
					objectToButtonOrder.Add(m_widgets[i]);
				}
			}
			
			// Visible entries are placed from y = -41 downward in steps of 134, so three entries
			// sit at -41, -175 and -309.
			Vector3 buttonPosition = new Vector3(0f, -41f, -20);
			for (int i = 0; i < objectToButtonOrder.Count; i++)
			{
				objectToButtonOrder[i].transform.localPosition = buttonPosition;
                buttonPosition.y -= 134f;
			}
		}
	}
	
	void Ability1()
	{
		Game.Instance.SelectedUnit.DoAction(0);
		Game.Instance.SendMessage("ActionPromptDone");
	}
	
	void Ability2()
	{
		Game.Instance.SelectedUnit.DoAction(1);
		Game.Instance.SendMessage("ActionPromptDone");
	}
	
	void Ability3()
	{
		Game.Instance.SelectedUnit.DoAction(2);
		Game.Instance.SendMessage("ActionPromptDone");
	}
	
	void Ability4()
	{
		Game.Instance.SelectedUnit.DoAction(3);
		Game.Instance.SendMessage("ActionPromptDone");
	}
}
