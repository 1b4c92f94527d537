/*
 * Skip-battle overlay whose single button messages the battle object when tapped or when the
 * gamepad A button is pressed.
 */
using UnityEngine;

public class SkipBattleUI : UI
{
	void Start()
	{
		m_widgets[0].GetComponent<UIButtonMessage>().target = Game.Instance.BattleObject.gameObject;
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		LocalizeUI("Lbl", "game_label_tapToSkip");
	}

	public override void HandleGamepadInput()
	{		
		// A presses the button only while the panel is open and the touch blocker is inactive.
		if(m_isOpen && !m_touchBlocker.activeInHierarchy)
		{
			if( Controller.IsButtonDown(Controller.A, false))
			{
				m_widgets[0].SendMessage("OnClick");
			}
		}
	}
}
