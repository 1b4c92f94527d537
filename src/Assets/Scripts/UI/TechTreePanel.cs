/*
 * Drives the research screen for the current player. One selector cycles through the player's tech
 * tree and offers levels 2 and 3 for tech points; a second cycles through the hero's four
 * abilities, each unlockable for 10 points. Selection lives in shared fields: techIndex,
 * skillIndex, techUpgradeLevel (-1 when no level is picked) and pointsReq, the cost shown in the
 * lower summary. The public handlers change these fields and then call the Tech/Skill update
 * methods, which redraw labels and buttons from them. Research spends points, raises the level
 * and, in online play, sends the change.
 */
using System;
using UnityEngine;

public class TechTreePanel : UI
{
	public UISprite m_techIcon;
	public UILabel[] m_names;
	public BuyFullVersionPanel m_buyFullVersionPanel;

	/// <summary>
	/// -1 means no upgrade level is selected; TechLevel2 and TechLevel3 set it to 2 or 3.
	/// </summary>
	private int techUpgradeLevel = -1;
	private string[] m_abilityNameKeys = new string[4];
	private string[] m_abilityDescKeys = new string[4];
	private int techIndex;
	private int skillIndex;
	/// <summary>
	/// Point cost of the current selection. It is 10 or 0 while a skill is shown, and TechResearch
	/// returns early while it is 0.
	/// </summary>
	private int pointsReq = 0;
	private BattlePlayer player;
	private Hero hero;
	/// <summary>
	/// Set by TechUpdateButtons and checked first by TechResearch.
	/// </summary>
	private bool canResearchTech = true;
	private bool canResearchSkill = true;

	public GenericMessagePanel m_genericMessagePanel;

	protected override void OnOpen()
	{
		base.OnOpen();

		player = Game.Instance.CurrentPlayer;
		hero = Game.Instance.CurrentPlayer.m_hero;

		InitLocalizationKeys();
		ResetValues();

		UpdateLevelButtons();
		TechUpdateButtons();
		TechUpdateLabels();
		SkillUpdateButtons();
		SkillUpdateLabels();
		LowerUITechUpdateLabels();
	}

	/// <summary>
	/// Each of the four ability keys is built from the faction and the ability name with spaces
	/// removed. For example, faction England and ability "Iron Wall" give
	/// "game_label_AbiEnglandTitleIronWall". The arrays store the localized text, not the key, and
	/// hero.ability needs at least four entries.
	/// </summary>
	private void InitLocalizationKeys()
	{
		for(int i = 0; i < 4; i++)
		{
			string suffixName = hero.ability[i].m_Name.Replace(" ", string.Empty);
			m_abilityNameKeys[i] = Localization.Localize("game_label_Abi" + player.Faction + "Title" + suffixName);
			m_abilityDescKeys[i] = Localization.Localize("game_label_Abi" + player.Faction + "Desc" + suffixName);
		}
		player.InitTechTree();
	}

	private void ResetValues()
	{
		techUpgradeLevel = -1;
		pointsReq = 0;
	}

	private void TechCallUpdates()
	{
		UpdateLevelButtons();
		TechUpdateLabels();
		TechUpdateButtons();

		LowerUITechUpdateLabels();
		SkillUpdateButtons();
	}

	private void TechUpdateLabels()
	{
		// Levels are 1-based while descriptions is 0-based, so level 1 shows descriptions[0].
		BattlePlayer.TechEntry tech = player.TechTree[techIndex];
		int currentLvl = tech.level - 1;
		m_names[0].text = Localization.Localize("game_label_" + tech.name);
		m_names[1].text = Localization.Localize("game_label_currentUpgrade") + player.TechTree[techIndex].descriptions[currentLvl];
		m_names[2].text = string.Empty;
	}

	/// <summary>
	/// Widgets 3 and 4 are the level-2 and level-3 buttons. Each is enabled if its index is no more
	/// than level + 1, otherwise if the remaining points cover its cost (15, then 25 from what is
	/// left). canResearchTech ends true once either button was enabled by points. Example: level 1
	/// with 20 points enables widget 3 (5 left), disables widget 4 and gives true; level 3 enables
	/// both by level and gives false.
	/// </summary>
	private void TechUpdateButtons()
	{
		BattlePlayer.TechEntry tech = player.TechTree[techIndex];
		canResearchTech = false;
		int availablePoints = player.TechPoints;
		int nextUpgradeLvl = (tech.level + 1);
		bool hasRefundedPoints = false;
		for(int i = 3; i < 5; i++)
		{
			if(i <= nextUpgradeLvl)
			{
				EnableWidget(m_widgets[i]);
			}
			else if(i == 3 && availablePoints >= 15)
			{
				hasRefundedPoints = true;
				EnableWidget(m_widgets[i]);
				availablePoints -= 15;
			}
			else if(i == 4 && availablePoints >= 25)
			{
				hasRefundedPoints = true;
				EnableWidget(m_widgets[i]);
				availablePoints -= 25;
			}
			else
			{
				DisableWidget(m_widgets[i]);
				canResearchTech = false;
			}

			if(hasRefundedPoints)
			{
				canResearchTech = true;
			}
			else
			{
				canResearchTech = false;
			}
		}

		m_techIcon.spriteName = "researchIcon" + (techIndex + 1).ToString();
	}

	public void TechChangeLeft()
	{
		int len = player.TechTree.Length;


		// Wraps to the last entry when stepping left from index 0. Changing tech clears any
		// selected level and cost.
		if ((--techIndex) < 0)
		{
			techIndex = len - 1;
		}

		techUpgradeLevel = -1;
		pointsReq = 0;

		LowerUITechUpdateLabels();
		TechCallUpdates();
	}

	public void TechChangeRight()
	{
		int len = player.TechTree.Length;


		if ((++techIndex) >= len)
		{
			techIndex = 0;
		}

		techUpgradeLevel = -1;
		pointsReq = 0;
		
		LowerUITechUpdateLabels();
		TechCallUpdates();
	}

	/// <summary>
	/// Previews the current level's description with no cost; nextLvl here is the current level
	/// minus one.
	/// </summary>
	public void TechLevel1()
	{
		int nextLvl = player.TechTree[techIndex].level - 1;
		TempUpdateLevelButtonsAndDesc(nextLvl);
		techUpgradeLevel = -1;
		pointsReq = 0;
		LowerUITechUpdateLabels();
	}

	public void TechLevel2()
	{
		int nextLvl = player.TechTree[techIndex].level - 1;
		int reqPoints = 0;
		// Only a tech at level 1 costs anything to reach level 2 (pointsReq[0]). At level 2 or
		// above the cost stays 0, so TechResearch then changes nothing.
		if(nextLvl == 0)
		{
			reqPoints = player.TechTree[techIndex].pointsReq[0];
		}

		if(nextLvl < 2 && pointsReq >= 0 && reqPoints <= player.TechPoints)
		{
			pointsReq = reqPoints;
			techUpgradeLevel = 2;
			TempUpdateLevelButtonsAndDesc(1);
		}
		LowerUITechUpdateLabels();
		
	}

	public void TechLevel3()
	{
		int nextLvl = player.TechTree[techIndex].level - 1;
		int reqPoints = 0;
		// Sums the cost of every step still missing. From level 1 that is pointsReq[0] +
		// pointsReq[1], from level 2 only pointsReq[1], and from level 3 the loop is empty and the
		// cost stays 0.
		for(int i = nextLvl; i < 2; i++)
		{
			reqPoints += player.TechTree[techIndex].pointsReq[i];
		}

		if(nextLvl < 3 && pointsReq >= 0 && reqPoints <= player.TechPoints)
		{
			pointsReq = reqPoints;
			techUpgradeLevel = 3;
			TempUpdateLevelButtonsAndDesc(2);
		}
		LowerUITechUpdateLabels();
	}

	public void TechResearch()
	{
		// Without enough points, the shortfall is shown. Reaching level 2 needs 15 and reaching
		// level 3 needs 25, so a tech at level 1 with 9 points reports 6.
		if(!canResearchTech)
		{
			int techReq = 0;
			if(player.TechTree[techIndex].level + 1 == 2)
			{
				techReq = 15;
			}
			if(player.TechTree[techIndex].level + 1 == 3)
			{
				techReq = 25;
			}
			m_genericMessagePanel.ShowMessage(
				Localization.Localize("title_label_shop") , 
				Localization.Localize("game_label_youNeed") + " " + (techReq - player.TechPoints).ToString() 
				+ " " + Localization.Localize("game_label_toUnlock"), "Ok");
			return;
		}

 		// Research also needs the "tech" store product. Campaign and championship offer the
 		// full-version purchase panel; other modes only show a message.
 		if(!Store.OwnsProduct("tech"))
 		{
			if (Statics.GetGameType() == GameType.Campaign ||
			    Statics.GetGameType() == GameType.Championship)
			{
	 			m_buyFullVersionPanel.ShowMessage(Localization.Localize("game_label_techPromptPurchase"));
			}
			else
			{
				m_genericMessagePanel.ShowMessage(Localization.Localize("title_label_shop"), 
				                                  Localization.Localize("game_label_abilityPromptPurchase"), "Ok");
			}
 			return;
 		}

		// Nothing is bought when no level with a cost is selected.
		if(pointsReq <= 0)
		{
			return;
		}

		if(techUpgradeLevel != -1)
		{
			// Researches grows by the number of levels gained, e.g. 2 when going from level 1 to
			// 3. The achievement fires only when the campaign count is exactly 14.
			player.Researches += techUpgradeLevel - player.TechTree[techIndex].level;
			player.TechTree[techIndex].level = techUpgradeLevel;
			player.TechPoints -= pointsReq;
			player.Researches += techUpgradeLevel - player.TechTree[techIndex].level;

			if (Game.Instance as CampaignGame && player.Researches == 14)
			{
				AchievementManager.UnlockAchievement(AchievementList.kTechnologicallyAdvanced);
			}

			// Broadcast only when the current player is local, carrying the tech index, the cost
			// and the new level.
			if (OnlineMultiplayerGame.Instance != null && OnlineMultiplayerGame.Instance.CurrentPlayer.IsMe)
			{
				OnlineMultiplayerGame.Instance.SendResearchMessage(techIndex, pointsReq, techUpgradeLevel);
			}
		}

		ResetValues();
		TechCallUpdates();
	}

	private void TempUpdateLevelButtonsAndDesc(int index)
	{
		BattlePlayer.TechEntry tech = player.TechTree[techIndex];
		int currentLvl = tech.level - 1;
		string[] level_sprite = new string[] { "level_off_", "level_on_" };
		string[] techNames = new string[] { Localization.Localize("game_label_currentUpgrade") + " " , 
											Localization.Localize("game_label_upgradeTech2") + " ", 
											Localization.Localize("game_label_upgradeTech3") + " "} ;
		m_names[1].text = techNames[GetIndex(currentLvl, index)] + tech.descriptions[index];
		m_names[2].text = (pointsReq <= 0 || index == 0) 
							? string.Empty 
							: Localization.Localize("game_label_costTechPrefix") + " " + pointsReq.ToString() + " " + Localization.Localize("game_label_costTechSuffix");
		m_widgets[3].GetComponent<UISprite>().spriteName = (level_sprite[((((index - 1) | (1)) + 1) >> 1)] + 2).ToString();
		m_widgets[4].GetComponent<UISprite>().spriteName = (level_sprite[((((index - 2) | (1)) + 1) >> 1)] + 3).ToString();
	}

	private int GetIndex(int currentTechLevel, int selectedTechLevel)
	{
		return (selectedTechLevel > currentTechLevel) ? selectedTechLevel : 0;
	}

	private void UpdateLevelButtons()
	{
		int currentLvl = player.TechTree[techIndex].level - 1;

		// Widgets 2, 3 and 4 show levels 1 to 3, lit up to and including the current level.
		for (int lvl = 0; lvl < 3; lvl++)
		{
			if(lvl <= currentLvl)
			{
				m_widgets[lvl + 2].GetComponent<UISprite>().spriteName = "level_on_" + (lvl + 1).ToString();
			}
			else
			{
				m_widgets[lvl + 2].GetComponent<UISprite>().spriteName = "level_off_" + (lvl + 1).ToString();
			}
		}
	}

	/// <summary>
	/// Lower summary: available points, selected cost, and points left after paying it.
	/// </summary>
	private void LowerUITechUpdateLabels()
	{
		m_names[5].text = player.TechPoints.ToString();
		m_names[6].text = pointsReq.ToString();
		m_names[7].text = (player.TechPoints - pointsReq).ToString();
	}

	/// <summary>
	/// The skill cost is set first so the summary labels drawn by the later calls show it.
	/// techUpgradeLevel is cleared last, while pointsReq keeps the skill cost.
	/// </summary>
	private void SkillCallUpdates()
	{
		SetSkillPointsReq();
		SkillUpdateLabels();
		SkillUpdateButtons();
		TechCallUpdates();

		techUpgradeLevel = -1;
	}

	private void SkillUpdateLabels()
	{
		m_names[3].text = m_abilityNameKeys[skillIndex];
		m_names[4].text = m_abilityDescKeys[skillIndex];

		// This 10-point cost matches the value used in SkillUpdateButtons, SetSkillPointsReq and
		// SkillResearch, so all four must change together.
		m_names[8].text = player.isAbilityUnlock[skillIndex] ? string.Empty : Localization.Localize("game_label_costTechPrefix") + " 10 " + Localization.Localize("game_label_costTechSuffix");
	}

	/// <summary>
	/// Widget 8, the unlock button, is disabled for an ability already unlocked. canResearchSkill
	/// is updated only for locked abilities and otherwise keeps its last value.
	/// </summary>
	private void SkillUpdateButtons()
	{
		EnableWidget(m_widgets[8]);

		if (player.isAbilityUnlock[skillIndex])
		{
			DisableWidget(m_widgets[8]);
		}
		else
		{
			if (player.TechPoints < 10)
			{
				canResearchSkill = false;
			}
			else
			{
				canResearchSkill = true;
			}
		}

		LowerUISkillUpdateLabels();
		TechUpdateButtons();

	}

	private void SetSkillPointsReq()
	{
		if (player.isAbilityUnlock[skillIndex])
		{
			pointsReq = 0;
		}
		else
		{
			pointsReq = 10;
		}
	}

	public void SkillChangeLeft()
	{
		// There are four abilities, so the index wraps between 0 and 3.
		if ((--skillIndex) < 0)
		{
			skillIndex = 3;
		}

		SkillCallUpdates();
	}

	public void SkillChangeRight()
	{
		if ((++skillIndex) > 3)
		{
			skillIndex = 0;
		}

		SkillCallUpdates();
	}

	private void SkillResearch()
	{
		if(!canResearchSkill)
		{
			m_genericMessagePanel.ShowMessage(
				Localization.Localize("title_label_lockedupgrades"), 
				Localization.Localize("game_label_need10points"), "Ok");
			return;
		}
	
 		if(!Store.OwnsProduct("tech"))
 		{

			if (Statics.GetGameType() == GameType.Campaign ||
			    Statics.GetGameType() == GameType.Championship)
			{
	 			m_buyFullVersionPanel.ShowMessage(Localization.Localize("game_label_abilityPromptPurchase"));
			}
			else
			{
				m_genericMessagePanel.ShowMessage(Localization.Localize("title_label_shop"), 
				                                  Localization.Localize("game_label_abilityPromptPurchase"), "Ok");
			}
 			return;
 		}

		// Points and unlock state are checked again after the store gate, so an ability already
		// unlocked is never charged.
		if (player.TechPoints < 10 || player.isAbilityUnlock[skillIndex])
		{
			return;
		}

		// Unlocking costs 10 points and also sets the player's hasAbility flag.
		player.isAbilityUnlock[skillIndex] = true;
		player.TechPoints -= 10;
		player.hasAbility = true;
		m_names[8].text = string.Empty;

		SkillUpdateButtons();
		ResetValues();
		TechCallUpdates();
	}

	private void LowerUISkillUpdateLabels()
	{
		m_names[5].text = player.TechPoints.ToString();
		m_names[6].text = pointsReq.ToString();
		m_names[7].text = (player.TechPoints - pointsReq).ToString();

	}

	/// <summary>
	/// Applies a research to the current player without the point, store or selection checks. The
	/// parameters shadow the fields of the same names, so the redraw that follows uses this panel's
	/// own techIndex, not the one passed in.
	/// </summary>
	public void OnlineTechResearch(int techIndex, int pointsReq, int techUpgradeLevel)
	{
		player = Game.Instance.CurrentPlayer;

		if(techUpgradeLevel != -1 )
		{
			player.Researches += techUpgradeLevel - player.TechTree[techIndex].level;
			player.TechTree[techIndex].level = techUpgradeLevel;
			player.TechPoints -= pointsReq;
		}

		ResetValues();
		TechCallUpdates();
	}
}
