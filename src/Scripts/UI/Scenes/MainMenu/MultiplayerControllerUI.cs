// Hot-seat with two gamepads: player 1, then player 2, press A on their own pad; each player's turn then
// takes input only from that pad (Controller.Restrict, lifted again by MultiplayerMatchSettingsUI.OnBackCallback).
public class MultiplayerControllerUI : UI
{
	public UILabel m_message;

	private int m_joystickP1;

	protected override void OnOpen()
	{
		base.OnOpen();
		Controller.Restrict = false;
		m_joystickP1 = 0;
		m_message.text = Localization.Localize("title_label_controllerPlayer1");
	}

	public override void HandleGamepadInput()
	{
		if (!m_isOpen)
			return;

		for (int joy = 1; joy <= 4; joy++)
		{
			if (Controller.IsButtonDown(joy, Controller.A) && joy != m_joystickP1)
			{
				if (m_joystickP1 == 0)
				{
					m_joystickP1 = joy;
					Controller.JoystickP1 = joy;
					m_message.text = Localization.Localize("title_label_controllerPlayer2");
				}
				else
				{
					Controller.JoystickP2 = joy;
					Controller.Restrict = true;
					Close();
				}
				return;
			}
		}
	}
}
