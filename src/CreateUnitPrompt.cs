/*
 * Shows the create-unit choices for the selected unit and turns a button press into that unit's
 * action. OnOpen fills a map from entry name to store product once, takes the selected unit, and
 * fills one entry per widget. It then resizes the background to fit the entries left active. Each
 * numbered button handler passes its index to creation, which checks store ownership first for
 * names in the map and shows a purchase message when the product is not owned. When the action
 * completes the turn, matching achievements are unlocked and the game is sent ActionPromptDone.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class CreateUnitPrompt : UI
{
	public BuyFullVersionPanel m_buyFullVersionPanel;
	public GenericMessagePanel m_genericMessagePanel;
	public UISprite m_background;
	/// <summary>
	/// Maps the displayed entry name to its store product name. Only names in this map are treated
	/// as purchases by isAnIAP, and lookups must match the label text exactly.
	/// </summary>
	private Dictionary<string, string> unitNames = new Dictionary<string, string>();
	/// <summary>
	/// Stops the map from being filled twice, because Dictionary.Add throws on a duplicate key and
	/// OnOpen runs on every opening.
	/// </summary>
	private bool alredyAdded = false;

	public Unit m_unit
	{
		get;
		set;
	}
	public List<GameObject> m_createBtns
	{
		get;
		set;
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		if(!alredyAdded) {
			unitNames.Add("Moor Archer","moorarcher");
			unitNames.Add("Heavy infantry","heavyinfantry");
			unitNames.Add("Covered battering ram","batteringram");
			unitNames.Add("Mounted Archer","mountedarcher");
			unitNames.Add("Light infantry", "lightinfantry");
			unitNames.Add("Crossbowman", "crossbowman");
			alredyAdded = true;
		}


		if(Game.Instance.CurrentTeam == 2) {
			// AI team is 2
			allowPlayer1 = false;
			allowPlayer2 = true;

		}
		m_unit = Game.Instance.SelectedUnit;
		FillPanel();
	}

	private void FillPanel()
	{
		// Entries are filled only when the selected unit is mine and has actions left; otherwise
		// the widgets and background keep their previous state.
		if (m_unit.IsMine && m_unit.HasActions)
		{
			for (int i = 0; i < m_widgets.Count; i++)
			{
				// FillCreateUnitPanel decides for each slot index whether there is an entry to
				// show, and its return value sets the widget's visibility.
				if (m_unit.FillCreateUnitPanel(m_widgets[i].GetComponent<CreateUnitEntry>(), i))
				{
					m_widgets[i].gameObject.SetActive(true);
				}
				else
				{
					m_widgets[i].gameObject.SetActive(false);
				}
			}
			CheckActiveWidgets();
			Vector3 scale = m_background.transform.localScale;
			// The height is 38 plus 90 per active entry plus 4 between entries; for example, three
			// entries give 38 + 270 + 8 = 316.
			scale.y = 38 + (m_activeWidgets.Count * 90) + (m_activeWidgets.Count-1)*4;
			m_background.transform.localScale = scale;
		}
	}

	private void OnCreateButton0()
	{
		creation(0);
	}

	private void OnCreateButton1()
	{
		creation(1);
	}
	private void OnCreateButton2()
	{
		creation(2);
	}
	private void OnCreateButton3()
	{
		creation(3);
	}
	private void OnCreateButton4()
	{
		creation(4);
	}
	private void OnCreateButton5()
	{
		creation(5);
	}
	private void OnCreateButton6()
	{
		creation(6);
	}
	
	private void OnCreateButton7()
	{
		creation(7);
	}
	public bool UnitIsPurchased(string name) {
		if(Store.OwnsProduct(name) || Store.OwnsProduct("fullversion")) return true;
		return false;
	}
	
	/// <summary>
	/// The index is the widget slot, and DoAction receives the same index that FillCreateUnitPanel
	/// used to fill that slot.
	/// </summary>
	private void creation(int index) {
		if(isAnIAP(m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text)) {
			String skuName = string.Empty;
			
			// The key was already matched by isAnIAP, and the product name then builds the
			// localization key game_label_<sku>PromptPurchase.
			if(unitNames.TryGetValue(m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text, out skuName)) {
				Debug.Log("");
				if(!UnitIsPurchased(skuName)) {
					// Game types 0 and 3 get the buy-full-version panel; every other type gets a
					// generic shop message with an Ok button.
					if(Statics.GetGameType() == 0 || Statics.GetGameType() == 3) { 
						m_buyFullVersionPanel.ShowMessage(Localization.Localize("game_label_" + skuName + "PromptPurchase"));
					}
					else {
						m_genericMessagePanel.ShowMessage(Localization.Localize("title_label_shop"), Localization.Localize("game_label_" + skuName + "PromptPurchase"), "Ok");
					}
				} else {
					Game.Instance.SelectedUnit.DoAction(index);
					// Achievements and ActionPromptDone follow only when DoAction has left the
					// unit's turn complete.
					if (Game.Instance.SelectedUnit.IsTurnComplete) {
						UnlockAchievement(index);
						Game.Instance.SendMessage("ActionPromptDone");
					}
				}
			}
	
		} else {
			
			Game.Instance.SelectedUnit.DoAction(index);
			if (Game.Instance.SelectedUnit.IsTurnComplete) {
				UnlockAchievement(index);
				Game.Instance.SendMessage("ActionPromptDone");
			}
		}
	}

	private bool isAnIAP(string name) {
		foreach (string unit in unitNames.Keys) {
			if(name == unit) return true;
		}
		return false;
	}

	private void UnlockAchievement(int index) {
		// Achievements are chosen by the created entry's label text and count only when the
		// current player IsMe and an achievement manager is present.
		if ((m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text == "Catapult" || m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text == "Trebuchet") && Game.Instance.CurrentPlayer.IsMe)
		{
			if(Game.Instance.achievementManager) AchievementManager.UnlockAchievement(AchievementList.kAirSuperiorityID); 
		}
		if (m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text == "Farm" && Game.Instance.CurrentPlayer.IsMe)
		{
			if(Game.Instance.achievementManager) AchievementManager.UnlockAchievement(AchievementList.kWellFedTroopsID);
		}
		if (m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text == "Saw Mill" && Game.Instance.CurrentPlayer.IsMe)
		{
			if(Game.Instance.achievementManager) AchievementManager.UnlockAchievement(AchievementList.kPaulBunyanID);
		}
		if (m_widgets[index].GetComponent<CreateUnitEntry>().m_name.text == "Gold Mine" && Game.Instance.CurrentPlayer.IsMe)
		{
			if(Game.Instance.achievementManager) AchievementManager.UnlockAchievement(AchievementList.k49ErID);
		}
	}
}
