/*
 * Tutorial message panel with two buttons. ShowMessage fills the labels and opens the panel. Each
 * button callback resets the scroll bar, closes the panel and fires its own event. A closing flag
 * ignores further presses until the close completes. Up/down and L2/R2 scroll the text by half a
 * bar while the scroll bar is visible.
 */
using UnityEngine;
using System;
using Prime31;

public class TutorialPanel2 : UI
{
	public UILabel m_title;
	public UILabel m_message;
	public UIScrollBar m_scrollbar;
	
	private bool m_bIsClosing;

    public event Action OnFunction1Event;
    public event Action OnFunction2Event;

	public bool ShowMessage(string p_title, string p_message)
	{
		// Missing labels are skipped; the method opens the panel and returns true in every case.
		if (m_title)
		{
			m_title.text = p_title;
		}
		
		if (m_message)
		{
			m_message.text = p_message;
		}
	
		Open();
		return true;
	}
	
	public void Button1Callback()
	{
        // Ignores repeat presses until OnCloseComplete clears the flag.
        if (m_bIsClosing) return;
		// Only button 1 sets the camera speed, here to 10.
		GameCamera.Instance.SetSpeed(10f);
        m_bIsClosing = true;
        
        // Scroll returns to the top with a full-size bar, so the next message starts unscrolled.
        m_scrollbar.scrollValue = 0;
        m_scrollbar.barSize = 1;
        
        Close();
        OnFunction1Event.fire();
	}

	public void Button2Callback()
	{
        if (m_bIsClosing) return;
        
        m_bIsClosing = true;
        
        m_scrollbar.scrollValue = 0;
        m_scrollbar.barSize = 1;
        
        Close();
        OnFunction2Event.fire();
	}
	
	public override void OnCloseComplete()
	{
        // Clears the flag so both buttons respond again on the next showing.
        m_bIsClosing = false;
		base.OnCloseComplete();
	}

	protected override void OnUpButton()
	{
		if (m_scrollbar.foreground.alpha > 0f)
		{
			ScrollUp();
		}
	}

	protected override void OnDownButton()
	{
		if (m_scrollbar.foreground.alpha > 0f)
		{
			ScrollDown();
		}
	}
	
	protected override void OnR2Button()
	{
		if (m_scrollbar.foreground.alpha > 0f)
		{
			ScrollDown();
		}
	}
	
	protected override void OnL2Button()
	{
		if (m_scrollbar.foreground.alpha > 0f)
		{
			ScrollUp();
		}
	}
	
	private void ScrollDown()
	{
		m_scrollbar.scrollValue += m_scrollbar.barSize / 2f;
	}
	
	private void ScrollUp()
	{
		m_scrollbar.scrollValue -= m_scrollbar.barSize / 2f;
	}
}
