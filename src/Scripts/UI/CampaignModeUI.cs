/*
 * Campaign mode menu. Starting a new campaign wipes and recreates the profile. Opening the menu
 * decides where the second widget leads, based on whether the profile has a name. The menu also
 * toggles fog of war and shows its state on a label.
 */
using UnityEngine;

public class CampaignModeUI : UI
{
	public NewCampaignWarningUI m_newCampaignWarningUI;
	public CampaignSelectUI m_campaignSelectUI;
    public UILabel m_labelFow;
	
	public void OnNewCampaign()
	{
		PlayerPrefs.SetInt("ViewControls", 1); // Resets the Preference of ViewControls back to true.
		PlayerPrefs.SetInt("SecondCampaignUnlockedPrompt", 0);
		// Saves, deletes and reloads so the profile restarts from defaults, then names it and
		// saves again. That non-empty name is what OnOpen reads as an existing campaign.
		Profile.Save();
		Profile.Delete();
		Profile.Load();
		Statics.SetPlayerFaction(0, "France");
		m_campaignSelectUI.m_campIdx = 0;
		Profile.Name = "New Campaign";
		Profile.Save();
	}
	
	protected override void OnOpen()
	{
		Profile.Load();

		base.OnOpen();
		
		// With an empty profile name, the first widget is disabled and the second goes straight to
		// campaign select, closing this menu. Otherwise it opens the new-campaign warning and
		// closes nothing.
		if (Profile.Name  == string.Empty)
		{
			DisableWidget(m_widgets[0]);
			m_widgets[1].GetComponent<UIButtonMessage>().enabled = true;
			m_widgets[1].GetComponent<UIController>().m_toClose = new UI[]{this};
			m_widgets[1].GetComponent<UIController>().m_toOpen = m_campaignSelectUI;	
		}
		else
		{
			EnableWidget(m_widgets[0]);
			m_widgets[1].GetComponent<UIButtonMessage>().enabled = false;
			m_widgets[1].GetComponent<UIController>().m_toClose = new UI[]{};
			m_widgets[1].GetComponent<UIController>().m_toOpen = m_newCampaignWarningUI;
		}
		
		RefreshToggleFogOfWar();
		FrontEndSoundtrack.Instance.ChangeMusicForMainMenu();
	}
	
	public void OnToggleFogOfWar()
    {
        // Flips the stored value, then refreshes the label to match.
        var fogOfWarEnabled = !Profile.IsFogOfWarEnabled(true);
        Profile.SetFogOfWarEnabled(true, fogOfWarEnabled);
        RefreshToggleFogOfWar();
    }

    public void RefreshToggleFogOfWar()
    {
        var fogOfWarEnabled = Profile.IsFogOfWarEnabled(true);
        if(m_labelFow != null)
            m_labelFow.text = Localization.Localize("title_button_fogOfWar") + ": " + ((fogOfWarEnabled) ? Localization.Localize("button_label_on") : Localization.Localize("button_label_off"));
    }
}
