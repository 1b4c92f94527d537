/*
 * A title-and-message panel: SetTitleAndMessage sets only the labels that exist, while ShowMessage
 * sets both and opens the panel, doing nothing when the current player is AI.
 */
using UnityEngine;

public class MessagePanel : UI
{
	public UILabel m_title;
	public UILabel m_message;
	
	public void SetTitleAndMessage(string p_title, string p_message) 
	{
		if (m_title)
		{
			m_title.text = p_title;
		}
		if (m_message)
		{
			m_message.text = p_message;
		}
	}

	public void ShowMessage(string p_title, string p_message)
    {
        if (!Game.Instance.CurrentPlayer.IsAI)
        {
            m_title.text = p_title;
            m_message.text = p_message;
            Open();
        }
	}
}
