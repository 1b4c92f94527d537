// Blocks the screen with a message while something is loading or connecting.
public class LoadingOverlayPanel : UI
{
	public UILabel m_message;

	public void ShowMessage()
	{
		ShowMessage(Localization.Localize("game_label_loading"));
	}

	public void ShowMessage(string p_message)
	{
		m_message.text = p_message;
		if (!m_isOpen)
		{
			Open();
		}
	}
}
