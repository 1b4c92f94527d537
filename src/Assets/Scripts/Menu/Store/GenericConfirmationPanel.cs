using System;
using Prime31;

// Yes/No question: Yes raises OnYesEvent, No drops the listeners so that they do not hear a later question's Yes.
public class GenericConfirmationPanel : UI
{
	public UILabel m_title;
	public UILabel m_message;

	public event Action OnYesEvent;

	public bool ShowMessage(string p_title, string p_message)
	{
		if (m_isOpen)
		{
			return false;
		}
		m_title.text = p_title;
		m_message.text = p_message;
		Open();
		return true;
	}

	public void YesCallback()
	{
		Close();
		OnYesEvent.fire();
	}

	public void NoCallback()
	{
		Close();
		OnYesEvent = null;
	}
}
