using System;
using System.Collections.Generic;
using Prime31;

// A MessagePanel with one button: its label is given per message, and confirming closes the panel,
// closes and opens the panels queued with AddUIToClose/AddUIToOpen, then raises OnConfirmEvent.
public class GenericMessagePanel : MessagePanel
{
	public UILabel m_buttonLabel;

	public event Action OnConfirmEvent;

	private List<UI> m_uiToClose = new List<UI>();
	private List<UI> m_uiToOpen = new List<UI>();

	// Answers false when a message is already showing (the caller then does not listen for its confirmation)
	public bool ShowMessage(string p_title, string p_message, string p_buttonLabel)
	{
		if (m_isOpen)
		{
			return false;
		}
		SetTitleAndMessage(p_title, p_message);
		if (m_buttonLabel)
		{
			m_buttonLabel.text = Localization.Localize(p_buttonLabel);
		}
		Open();
		return true;
	}

	public void AddUIToClose(UI p_ui)
	{
		m_uiToClose.Add(p_ui);
	}

	public void AddUIToOpen(UI p_ui)
	{
		m_uiToOpen.Add(p_ui);
	}

	public void ConfirmCallback()
	{
		Close();
		for (int i = 0; i < m_uiToClose.Count; i++)
		{
			m_uiToClose[i].Close();
		}
		for (int i = 0; i < m_uiToOpen.Count; i++)
		{
			m_uiToOpen[i].Open();
		}
		m_uiToClose.Clear();
		m_uiToOpen.Clear();
		OnConfirmEvent.fire();
	}
}
