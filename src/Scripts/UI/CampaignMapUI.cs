/*
 * Drives one campaign's map of quest coins. Opening it restyles each coin from the saved quest
 * status. If a campaign-complete prompt is pending, it shows a message that closes the listed
 * panels, opens another, and advances the saved prompt flag on confirm. Pressing a coin fills the
 * description screen with that quest's texts and indices before the attached controller runs its
 * click.
 */
using UnityEngine;

public class CampaignMapUI : UI
{
	public int m_campIdx;
		
	public CampaignDescUI m_campaignDescUI;
	public CampaignButton[] m_coins;		
	
	[SerializeField]
	private GenericMessagePanel m_messagePanel;
	[SerializeField]
	private UI[] m_panelsToClose;
	[SerializeField]
	private UI m_panelToOpen;
	
	private UIController m_uiControllers;
	private int m_level;
	/// <summary>
	/// Set in Awake only when the prompt flag is 1 or 3. It moves the flag to 2 or 4 and then
	/// unsubscribes itself.
	/// </summary>
	System.Action m_campaignFinishPromptCallBack;
	
	public void OnCampaignButton(GameObject p_btn)
	{		
		CampaignButton campBtn = p_btn.GetComponent<CampaignButton>();
		m_campaignDescUI.m_title.text = Localization.Localize(campBtn.m_title);
		m_campaignDescUI.m_desc.text = Localization.Localize(campBtn.m_desc);
		m_campaignDescUI.m_campaignIndex = m_campIdx;
		m_campaignDescUI.m_questIndex = campBtn.m_level;
		GetComponent<UIController>().OnClick();
	}
	
	private void RefreshButtons()
	{
		for (int i = 0; i < m_coins.Length; ++i)
		{			
			// Coin i shows quest i of this campaign.
			int status = Profile.Campaigns[m_campIdx].quests[i];
			
			if (status == Profile.DONE)
			{
				m_coins[i].UpdateCoin(m_campIdx, "btn_coin_done", true);
			}
			else if (status == Profile.NORMAL)
			{
				m_coins[i].UpdateCoin(m_campIdx, "btn_coin_normal", true);
			}
			else if (status == Profile.LOCKED)
			{
				// Locked quests keep the normal sprite but are disabled.
				m_coins[i].UpdateCoin(m_campIdx, "btn_coin_normal", false);
			}
			
			Transform glowTransform = m_coins[i].transform.Find("Spr-Glow");
			if (glowTransform != null)
			{
				// Only quests in NORMAL status get the glow.
				glowTransform.gameObject.SetActive(status == Profile.NORMAL);
			}
		}
	}
	
	private void Awake()
	{
		Profile.Load();
		
		// Flag values 1 and 3 mean a prompt is pending; confirming it moves them to 2 and 4.
		if (PlayerPrefs.GetInt("SecondCampaignUnlockedPrompt") == 1)
		{
			m_campaignFinishPromptCallBack = () =>
			{
				PlayerPrefs.SetInt("SecondCampaignUnlockedPrompt", 2);
				m_messagePanel.OnConfirmEvent -= m_campaignFinishPromptCallBack;
			};
		}
		else if (PlayerPrefs.GetInt("SecondCampaignUnlockedPrompt") == 3)
		{
			m_campaignFinishPromptCallBack = () =>
			{
				PlayerPrefs.SetInt("SecondCampaignUnlockedPrompt", 4);
				m_messagePanel.OnConfirmEvent -= m_campaignFinishPromptCallBack;
			};
		}
	}	
	
	protected override void OnOpen()
	{
		// Coins are restyled before the base open runs.
		RefreshButtons();
		
		base.OnOpen();
		
		int promptStatus = PlayerPrefs.GetInt("SecondCampaignUnlockedPrompt");
		
		if(promptStatus == 1 || promptStatus == 3)
		{
			// Flag 1 shows the completion text with a continue button. Flag 3 shows no body text
			// and a back-to-main-menu button.
			string message = (promptStatus == 1) ? Localization.Localize("title_label_campaignCompleteText") : string.Empty;
			string buttonLabel = (promptStatus == 1) ? "button_label_continue" : "game_button_backToMainMenu";
			
			m_messagePanel.ShowMessage(Localization.Localize("title_label_campaignCompleteHeader"), message, buttonLabel);
			
			for(int i = 0; i < m_panelsToClose.Length; ++i)
			{
				m_messagePanel.AddUIToClose(m_panelsToClose[i]);
			}
			
			m_messagePanel.AddUIToOpen(m_panelToOpen);
			
			CampaignSelectUI campaignSelectUI = m_panelToOpen as CampaignSelectUI;
			
			// Only for flag 1 is the select screen preset to the second campaign.
			if (promptStatus == 1 && campaignSelectUI != null)
			{
				campaignSelectUI.SetSecondCampaign();
			}
			
			// The callback advances the flag only when the player confirms the message.
			m_messagePanel.OnConfirmEvent += m_campaignFinishPromptCallBack;
		}
	}
	
	public override void OnOpenComplete()
	{
		base.OnOpenComplete();
		
		// Unselect all quest buttons except for the quest button
		// that follows the campaign unlock
		for (int i = 0; i < Profile.Campaigns[m_campIdx].quests.Length; ++i)
		{
			// The loop keeps the last NORMAL quest, so the highest-numbered NORMAL quest gets
			// selected. If no quest is NORMAL, m_selectIndex keeps its previous value.
			if (Profile.Campaigns[m_campIdx].quests[i] == Profile.NORMAL)
			{
				m_selectIndex = i;
			}
		}
		
		if (m_selectedWidget != null)
		{
			UnselectWidget(m_selectedWidget);
		}
		
		// m_widgets is indexed by the same quest index as the loop above.
		m_selectedWidget = SelectWidget(m_widgets[m_selectIndex]);
	}

	protected override void OnLeftButton()
	{
		// Left and right reuse up/down navigation between coins.
		OnUpButton();
	}
	
	protected override void OnRightButton()
	{
		OnDownButton();
	}
}
