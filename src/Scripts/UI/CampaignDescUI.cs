/*
 * Shows the chosen quest's title and description, gates the play button on the saved quest status,
 * and starts that quest's level. OnPlayButton builds the scene name from the campaign and quest
 * indices that the map screen set, then hands off to the Loader scene. Opening and closing fade
 * every child panel together. The d-pad and shoulder buttons scroll the description by half a bar
 * while the scroll bar is visible.
 */
using UnityEngine;

public class CampaignDescUI : UI
{
	public int m_campaignIndex { get; set; }
	public int m_questIndex { get; set; }
	
	public UILabel m_title;
	public UILabel m_desc;
	public UIDraggablePanel m_dragPanel;
	public UIScrollBar m_scrollBar;
	
	public void OnPlayButton()
	{
		// For campaign 1, quest 2 this gives "C-1-2" and camera index 5*1+2 = 7, so each campaign
		// gets its own block of five camera indices.
		SceneControl.toLoad = "C-" + m_campaignIndex + "-" + m_questIndex;
		Statics.SetCurrentCameraIndex(5 * m_campaignIndex + m_questIndex);
		Statics.SetCampaignSettings(m_campaignIndex, m_questIndex);
		Application.LoadLevel("Loader");
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();
		
		m_dragPanel.ResetPosition();
		
		// Reloads the profile so the lock check below reads the current saved status.
		Profile.Load();
		
		// The first widget is treated as the play button: a locked quest disables it and labels it
		// "Locked".
		UILabel label = m_widgets[0].GetComponentInChildren<UILabel>();
		if (Profile.Campaigns[m_campaignIndex].quests[m_questIndex] == Profile.LOCKED)
		{
			DisableWidget(m_widgets[0]);
			label.text = "Locked";
		}
		else
		{
			EnableWidget(m_widgets[0]);
            label.text = Localization.Localize("title_label_play");
		}
	}
	
	protected override UITweener TweenOnOpen()
	{
		UIPanel[] panelChildren = GetComponentsInChildren<UIPanel>();
		for(int i = 0 ; i < panelChildren.Length; i++)
        {
			// Each panel is snapped to transparent before it fades in over m_openDuration.
			TweenAlpha.Begin(panelChildren[i].gameObject, 0f, 0f);
			
			// Only the last panel's tweener is returned, and the caller tracks the fade through
			// it; with no child panels, null is returned.
			if (i == panelChildren.Length - 1)
			{
				return TweenAlpha.Begin(panelChildren[i].gameObject, m_openDuration, 1f);
			}
			else
			{
				TweenAlpha.Begin(panelChildren[i].gameObject, m_openDuration, 1f);
			}
        }
		
		return null;
	}
	
	protected override UITweener TweenOnClose()
	{
		UIPanel[] panelChildren = GetComponentsInChildren<UIPanel>();
		for(int i = 0 ; i < panelChildren.Length; i++)
        {			
			if (i == panelChildren.Length - 1)
			{
				return TweenAlpha.Begin(panelChildren[i].gameObject, m_closeDuration, 0f);
			}
			else
			{
				TweenAlpha.Begin(panelChildren[i].gameObject, m_closeDuration, 0f);			
			}
        }
		
		return null;
	}
	
	protected override void OnUpButton()
	{
		// Scrolls only while the scroll bar foreground is visible (alpha above zero).
		if (m_scrollBar.foreground.alpha > 0f)
		{
			ScrollUp();
		}
	}

	protected override void OnDownButton()
	{
		if (m_scrollBar.foreground.alpha > 0f)
		{
			ScrollDown();
		}
	}
	
	protected override void OnL2Button()
	{
		if (m_scrollBar.foreground.alpha > 0f)
		{
			ScrollUp();
		}
	}
	
	protected override void OnR2Button()
	{
		if (m_scrollBar.foreground.alpha > 0f)
		{
			ScrollDown();
		}
	}
	
	protected override void OnRightButton()
	{
		// Right and left take over the base up and down widget navigation, because up and down now
		// scroll.
		base.OnUpButton();
	}
	
	protected override void OnLeftButton()
	{
		base.OnDownButton();
	}
	
	private void ScrollDown()
	{
		// Moves by half the bar size: with a bar size of 0.4, one press shifts scrollValue by 0.2.
		m_scrollBar.scrollValue += m_scrollBar.barSize / 2f;
	}
	
	private void ScrollUp()
	{
		m_scrollBar.scrollValue -= m_scrollBar.barSize / 2f;
	}
}
