using UnityEngine;

public class CreateUnitEntry : MonoBehaviour
{
	public UILabel m_name;	//Unit name
	public UISprite m_icon;	//Unit icon
	public UILabel m_resLabel1;	//Cost
	public UISprite m_resIcon1;	//Gold / mercenary icon
	public UILabel m_resLabel2;	//Upkeep value for civilian units
	public UISprite m_resIcon2;	//Food
	
	public void Init(Troop p_troop)
	{
		m_icon.spriteName = p_troop.Icon;	//Set unit icon
		m_name.text = Localization.Localize("game_label_" + p_troop.Name);	//Set unit name
		m_resIcon1.spriteName = "icon_gold";	//Set gold icon
		m_resLabel1.text = p_troop.CurGoldCost.ToString();	//Set unit cost
		
		//Special unit... change the icon to mercenary icon
		if (p_troop.Name.Contains("mercenary"))
		{
			// Only the icon changes; the label still shows CurGoldCost. The match is
			// case-sensitive.
			m_resIcon1.spriteName = "icon_mercenary";
		}
		
		//Changes food icon + label
		m_resIcon2.spriteName = "icon_food";	//Set food icon
		m_resLabel2.text = p_troop.Supply.ToString();	//Set upkeep of the troop
		// Entries may be reused after a building hid this slot, so the troop path must show it
		// again.
		m_resIcon2.gameObject.SetActive(true);	//Show food icon
		m_resLabel2.gameObject.SetActive(true);	//Show food text label
	}
	
	public void Init(Building p_building)
	{
		m_icon.spriteName = p_building.Icon;	//Set building icon
		m_name.text = Localization.Localize("game_label_" + p_building.Name);	//Set building name
		m_resIcon1.spriteName = "icon_wood";	//Set Wood icon
		m_resLabel1.text = p_building.WoodCost.ToString();	//Set wood cost
		
		// With a gold cost of 0 the second slot is hidden and its old text is left untouched.
		bool displayGoldLabel = p_building.GoldCost > 0;	//If there is a gold cost for the building, display it
		m_resIcon2.gameObject.SetActive(displayGoldLabel);	//Gold icon
		m_resLabel2.gameObject.SetActive(displayGoldLabel); //Gold text label
		
		if (displayGoldLabel)
		{
			m_resIcon2.spriteName = "icon_gold";	//Set gold icon
			m_resLabel2.text = p_building.GoldCost.ToString();	//Set gold cost
		}
	}
}
