/*
 * A lazily created singleton state used while the unit-selection prompt is open. Entering closes
 * the menu panel, opens the prompt and enables zoom, and leaving disables zoom again. Taps and
 * drags are swallowed and gamepad input is refused, while pinches keep the base zoom behaviour.
 */
using UnityEngine;

public class ShowingSelectionPrompt : ControllerState
{
    #region things

    private static ShowingSelectionPrompt m_instance = null;
    public static ShowingSelectionPrompt Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ShowingSelectionPrompt();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The constructor is private, so Instance is the only way to get this state.
    /// </summary>
    private ShowingSelectionPrompt() { }

    #endregion things

    #region states

    public override void OnEnter(Game p_owner)
    {
        base.OnEnter(p_owner);
        p_owner.InGameUI.m_menuPanel.Close();
        p_owner.InGameUI.m_selectUnitPrompt.Open();
        p_owner.m_isZoomingEnabled = true;
    }

    public override void OnExit(Game p_owner)
    {
        base.OnExit(p_owner);
        p_owner.m_isZoomingEnabled = false;
    }

    #endregion states

    #region input

    public override bool OnTap(TapGesture p_gesture, Game p_owner)
    {
        return true;
    }

    public override bool OnDrag(DragGesture p_gesture, Game p_owner)
    {
        return true;
    }

    public override bool HandleGamepadInput(Game p_owner)
    {
        return false;
    }

    #endregion input
}
