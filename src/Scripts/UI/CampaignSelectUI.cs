/*
 * Campaign selection screen. On open it unlocks the quest after the latest completed one,
 * localizes faction names and descriptions, sets the game type to campaign, and points the second
 * widget at the selected campaign's map. Prev and next move the index within 0 to 2 and set player
 * factions. They also fade out the flag, faction and description, and TweenPanel then refills them
 * and fades them back in while a touch blocker is active. checkIfcanPlaySecondCampaign shows a
 * message instead of proceeding when campaign 1 or 2 is not yet available.
 */
using UnityEngine;

public class CampaignSelectUI : UI
{	
	[SerializeField]
	private GenericMessagePanel m_messagePanel;
	
	public UISprite m_flag;
	public UILabel m_faction;
	public UILabel m_desc;
	public GameObject m_prevButton;
	public GameObject m_nextButton;
	
	public CampaignMapUI[] m_campaignMapUI;
	
	[SerializeField]
	public int m_campIdx;	
	
	/// <summary>
	/// All three arrays are indexed by m_campIdx; OnOpen overwrites the faction and description
	/// entries with localized text.
	/// </summary>
	private string[] m_flags = { "flag_france", "flag_england", "flag_spain", "flag_hapsburgs" };
	private string[] m_factions = { "France", "England", "Spain", "Hapsburgs" };
	private string[] m_descs =
	{
		"Learn the basics of war and help Joan of Arc drive out the English from her homelands.",
		"Join King Edward III in his campaign against King Philip VI  to reclaim the lands that are his by birthright.",
		"Command the Spanish Army.",
		"Command the German Army."
	};

	private void Awake()
	{
		m_campIdx = 0;
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
		Profile.Load();
		
		// Scans from campaign 1 quest 4 down to campaign 0 quest 0 and acts only on the first DONE
		// quest found. Example: if campaign 0 quests 0–2 are DONE and campaign 1 has none, the
		// scan stops at campaign 0 quest 2 and unlocks quest 3 if it is LOCKED.
		bool lastQuestCompleted = false;
		for(int campaignIndex = 1; campaignIndex >= 0; campaignIndex--)
        {
			for(int questIndex = 4; questIndex >= 0; questIndex--)
			{
				Debug.Log("CAMPAIGN ID: " + campaignIndex + " QUEST: " + questIndex);
				if(Profile.GetCampaign(campaignIndex).quests[questIndex] == Profile.DONE)
				{
					int nextQuestIndex = questIndex + 1;
					// Past the last quest: finishing campaign 0 unlocks quest 0 of campaign 1, and
					// finishing campaign 1 unlocks nothing.
					if (nextQuestIndex > 4)
					{
						if (campaignIndex == 0)
						{
							if (Profile.GetCampaign(campaignIndex + 1).quests[0] == Profile.LOCKED)
							{
								Profile.GetCampaign(campaignIndex + 1).quests[0] = Profile.NORMAL;
								Debug.Log("1ST QUEST OF 2ND CAMPAIGN IS NOW UNLOCKED.");
							}
							else
							{
								Debug.Log("1ST QUEST OF 2ND CAMPAIGN IS ALREADY UNLOCKED.");
							}
						}
					}
					else if (Profile.GetCampaign(campaignIndex).quests[nextQuestIndex] == Profile.LOCKED)
					{
						Profile.GetCampaign(campaignIndex).quests[nextQuestIndex] = Profile.NORMAL;	
						Debug.Log("QUEST "+nextQuestIndex+" OF CAMPAIGN "+campaignIndex+" IS NOW UNLOCKED.");
					}
					lastQuestCompleted = true;
					// break leaves the quest loop, and the flag then ends the campaign loop.
					break;	
				}
			}	
			if(lastQuestCompleted)
				break;
		}
		// Saved on every open, whether or not anything was unlocked.
		Profile.Save();
		
		m_factions[0] = Localization.Localize("title_label_france");
		m_factions[1] = Localization.Localize("title_label_england");
		m_factions[2] = Localization.Localize("title_label_spain");
		m_factions[3] = Localization.Localize("title_label_germany");
		m_descs[0] = Localization.Localize("title_label_campaignDescFrance");
		m_descs[1] = Localization.Localize("title_label_campaignDescEngland");
		m_descs[2] = Localization.Localize("title_label_campaignDescSpain");
		m_descs[3] = Localization.Localize("title_label_campaignDescHapsburg");
		
		Statics.SetGameType(GameType.Campaign);
		
		changeFaction();
		
		// The second UIControllerWithoutClickCall on the second widget opens the map of the
		// current campaign.
		m_widgets[1].GetComponents<UIControllerWithoutClickCall>()[1].m_toOpen = m_campaignMapUI[m_campIdx];
		UpdateNavButtons();
		UpdatePanel(false);
		FrontEndSoundtrack.Instance.ChangeMusicForMainMenu();
	}
	
	private void decreaseIndex()
	{
		m_campIdx -= 1;
		// Keeps the index from going below 0.
		if (m_campIdx < 0) { m_campIdx = 0; }
	}
	
	private void increaseIndex()
	{
		m_campIdx += 1;
		// Keeps the index from going above 2.
		if (m_campIdx > 2) { m_campIdx = 2; }
	}
	
	public void changeFaction()
	{
		// Sets the factions of player slots 0 and 1 for campaign indices 0 to 2; any other index
		// leaves them unchanged.
		if(m_campIdx == 0)
		{
			Statics.SetPlayerFaction(0, "France");
			Statics.SetPlayerFaction(1, "England");
		}
		if(m_campIdx == 1)
		{
			Statics.SetPlayerFaction(0, "England");
			Statics.SetPlayerFaction(1, "France");
		}
		if(m_campIdx == 2)
		{
			Statics.SetPlayerFaction(0, "Spain");
			Statics.SetPlayerFaction(1, "spain");
		}
	}
	
	public void OnPrevButton()
	{
	 	decreaseIndex();
		changeFaction();
		// The touch blocker stays active until UpdatePanel finishes its show fade.
		m_touchBlocker.gameObject.SetActive(true);
		m_selectedWidget = null;
		UpdateNavButtons();
		// When the hide fade ends, the tweener calls TweenPanel by name on this object, which
		// refreshes the panel and fades it back in.
		UITweener tweener = HideTween();
		tweener.eventReceiver = gameObject;
		tweener.callWhenFinished = "TweenPanel";
	}
	
	public void OnNextButton()
	{
		bool isAvailable = true;
		Profile.CampaignStatus c = Profile.GetCampaign(0);
		if(c.quests[c.quests.Length - 1] == Profile.DONE)
		{
			isAvailable = false;
		}
		
		increaseIndex();				
		changeFaction();	
		m_touchBlocker.gameObject.SetActive(true);
		m_selectedWidget = null;
		UpdateNavButtons();
		UITweener tweener = HideTween();
		tweener.eventReceiver = gameObject;
		tweener.callWhenFinished = "TweenPanel";
	}
	
	/// <summary>
	/// Called by the map screen before it opens this screen, so the selection starts on campaign 1.
	/// </summary>
	public void SetSecondCampaign()
	{
		Statics.SetPlayerFaction(1, "England");
		m_campIdx = 1;
	}
	
	private UITweener ShowTween()
	{
		TweenAlpha.Begin(m_flag.gameObject, 0.1f, 1f);
		TweenAlpha.Begin(m_faction.gameObject, 0.1f, 1f);
		return TweenAlpha.Begin(m_desc.gameObject, 0.1f, 1f);
	}
	
	private UITweener HideTween()
	{
		TweenAlpha.Begin(m_flag.gameObject, 0.1f, 0f);
		TweenAlpha.Begin(m_faction.gameObject, 0.1f, 0f);
		return TweenAlpha.Begin(m_desc.gameObject, 0.1f, 0f);
	}
	
	private void UpdateNavButtons()
	{
		// Prev is hidden at index 0 and next at index 2, so the buttons never push past the clamp.
		if (m_campIdx == 0)
		{	
			m_prevButton.SetActive(false);		
			m_nextButton.SetActive(true);		
		}	
		
		if (m_campIdx == 1)
		{	
			m_prevButton.SetActive(true);		
			m_nextButton.SetActive(true);		
		}
		
		if (m_campIdx == 2)
		{
			m_prevButton.SetActive(true);		
			m_nextButton.SetActive(false);
		}
	}
	
	
	public void checkIfcanPlaySecondCampaign()
	{
		// Campaign 1 stays blocked until the last quest of campaign 0 is DONE.
		if(m_campIdx == 1)
		{
			bool isAvailable = true;
			Profile.CampaignStatus c = Profile.GetCampaign(0);
			if(c.quests[c.quests.Length - 1] == Profile.DONE)
			{
				isAvailable = false;
			}
			
			if(isAvailable)
			{
				ShowMessage(Localization.Localize("title_button_campaign"), Localization.Localize("title_label_campaignEnglishLocked"));
				return;
			}
		}		
		
		if(m_campIdx == 2)
		{
			bool isAvailable = true;
			// Campaign 2 requires owning either the "spain" or the "fullversion" product.
			if(Store.OwnsProduct("spain") || Store.OwnsProduct("fullversion"))
			{
				isAvailable = false;
			}
			
			if(isAvailable)
			{
				ShowMessage(Localization.Localize("title_button_campaign"), Localization.Localize("game_label_spainPromptPurchase"));
				return;
			}
		}
		
		// Reached only when no check above returned early. Both controllers on the second widget
		// then run CloseUI; the second one targets the map set in UpdatePanel.
		m_widgets[1].GetComponents<UIControllerWithoutClickCall>()[0].CloseUI();
		m_widgets[1].GetComponents<UIControllerWithoutClickCall>()[1].CloseUI();
	}
		
	private void TweenPanel()
	{
		UpdatePanel(true);
	}
		
	private void UpdatePanel(bool p_tweenOnShow = true)
	{
		m_flag.spriteName = m_flags[m_campIdx];
		m_faction.text = m_factions[m_campIdx];
		m_desc.text = m_descs[m_campIdx];
		
		// Set again here so the map target follows index changes from prev and next.
		m_widgets[1].GetComponents<UIControllerWithoutClickCall>()[1].m_toOpen = m_campaignMapUI[m_campIdx];
				
		// Restores the selection that prev and next cleared.
		m_selectedWidget = m_widgets[1];
		// On open the panel appears at once and the blocker drops immediately. After prev or next
		// it fades in, and the blocker drops when the fade ends.
		if (p_tweenOnShow)
		{
			UITweener tweener = ShowTween();
			tweener.eventReceiver = gameObject;
			tweener.callWhenFinished = "DisableTouchBlocker";
		}
		else
		{
			DisableTouchBlocker();
		}
	}
	
	private void DisableTouchBlocker()
	{
		m_touchBlocker.gameObject.SetActive(false);
	}
	
	private void ShowMessage(string p_title, string p_message)
	{
		// Subscribes only if the panel reports that it showed the message; the handler
		// unsubscribes itself on confirm.
		if (m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue"))
		{
			m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
		}
	}
	
	private void OnMessageConfirmEvent()
	{
		Debug.Log("CONFIRM");
		m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
	}
	
	protected override void OnL1Button()
	{
		// Presses prev only while the first widget is selected and the button is shown; the right
		// and R1 handlers do the same for next.
		if(m_selectIndex == 0 && m_prevButton.activeInHierarchy)
		{
			m_prevButton.GetComponent<UIButtonMessage>().SendMessage("OnClick");
		}
	}
	
	protected override void OnR1Button()
	{
		if(m_selectIndex == 0 && m_nextButton.activeInHierarchy)
		{
			m_nextButton.GetComponent<UIButtonMessage>().SendMessage("OnClick");
		}
	}
	
	protected override void OnLeftButton()
	{
		if(m_selectIndex == 0 && m_prevButton.activeInHierarchy)
		{
			m_prevButton.GetComponent<UIButtonMessage>().SendMessage("OnClick");
		}
	}
	
	protected override void OnRightButton()
	{
		if(m_selectIndex == 0 && m_nextButton.activeInHierarchy)
		{
			m_nextButton.GetComponent<UIButtonMessage>().SendMessage("OnClick");
		}
	}
}
