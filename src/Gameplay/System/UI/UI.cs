/*
 * Base panel with an open/close lifecycle and gamepad menu navigation. Open runs OnOpen and then
 * either a fade-in tween that calls OnOpenComplete when it finishes or OnOpenComplete directly,
 * and Close mirrors this. Completing an open marks the panel open, rebuilds the active-widget
 * list, highlights the first widget when a controller is present and pushes the panel onto the
 * GamepadManager stack, which closing pops. HandleGamepadInput routes buttons and stick moves to
 * virtual handlers that subclasses override.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class UI : MonoBehaviour 
{
	public float m_openDuration = 0.25f;
	public float m_closeDuration = 0.25f;
	public bool m_isOpen = false;
	
	public bool m_tweenOnOpen = false;
	public bool m_tweenOnClose = false;
	public bool m_pauseOnOpen = false;
	public bool m_unpauseOnClose = false;
	/// <summary>
	/// This is passed as the bypass argument to every Controller query, and subclasses can set it.
	/// </summary>
	protected bool m_bBypassControllerRestriction = false;

	public List<GameObject> m_widgets;
	/// <summary>
	/// Active from OnOpen until OnOpenComplete, and from OnClose until OnCloseComplete, so touches
	/// are blocked during tweens. HandleGamepadInput also ignores pads while it is active.
	/// </summary>
	public GameObject m_touchBlocker;
	/// <summary>
	/// Its OnClick is sent by the B button or Escape, which is how a gamepad closes the panel.
	/// </summary>
	public GameObject m_backTrigger;
	
	public GameObject	m_selectedWidget { get; set; }
	/// <summary>
	/// Rebuilt by CheckActiveWidgets from m_widgets; all navigation indices refer to this list, not
	/// to m_widgets.
	/// </summary>
	public List<GameObject> m_activeWidgets { get; set; }
	public int 			m_selectIndex { get; set; }
	public bool allowPlayer1{ get; set; }
	public bool allowPlayer2{ get; set; }
	public GameObject	m_selectedWidgetP2 { get; set; }
	public int 			m_selectIndexP2 { get; set; }
	protected float m_joystickTimer = 0.1f;

	public event System.Action OnOpenCompleteEvent;
	public event System.Action OnCloseCompleteEvent;

    public void Open()
	{
        // Opening is skipped entirely while a campaign tutorial is showing.
        if (Statics.GetGameType() == GameType.Campaign && CampaignGame.m_isShowingTutorial)
            return;
		
		OnOpen();
		if(m_tweenOnOpen)
		{
			UITweener tweener = TweenOnOpen();
			if(tweener != null)
			{
				tweener.eventReceiver = this.gameObject;
				tweener.callWhenFinished = "OnOpenComplete";
			}
		}
		else
		{
			OnOpenComplete();
		}
	}
	
	protected virtual void OnOpen()
	{
		if(m_pauseOnOpen && Game.Instance != null)
			Game.IsPaused = true;

		if(m_touchBlocker != null)
			m_touchBlocker.SetActive(true);
		
		// Clears both players' selections so a reopened panel starts fresh; OnOpenComplete
		// highlights a widget again if a controller is connected.
		if(m_widgets.Count > 0)
		{
			m_selectedWidget = null;
			m_selectIndex = 0;
			m_selectedWidgetP2 = null;
			m_selectIndexP2 = 0;
		}
		
		// The object must be active before TweenOnOpen runs, because an inactive object does not
		// run its tween.
		this.gameObject.SetActive(true);
	}
	
	protected virtual UITweener TweenOnOpen()
	{
		// The zero-duration tween snaps alpha to 0 first, so the fade always starts from
		// transparent.
		TweenAlpha.Begin(this.gameObject, 0.0f, 0.0f);
		return TweenAlpha.Begin(this.gameObject, m_openDuration, 1);
	}
	
	public virtual void OnOpenComplete()
	{
		m_isOpen = true;
		if(m_touchBlocker != null)
			m_touchBlocker.SetActive(false);
		
		CheckActiveWidgets();
		// Auto-highlight happens only with a connected controller, so touch users see no
		// preselected button.
		if(m_widgets.Count > 0 && Controller.ControllerCount() > 0)
		{
			AutoHighlightWidget();
		}

		if(GamepadManager.Instance)
			GamepadManager.Instance.Push(this);
		OnOpenCompleteEvent.fire();
	}
	
	public void Close()
	{
		OnClose();
		if(m_tweenOnClose)
		{
			UITweener tweener = TweenOnClose();
			tweener.eventReceiver = this.gameObject;
			tweener.callWhenFinished = "OnCloseComplete";
		}
		else
		{
			OnCloseComplete();
		}
	}
	
	protected virtual void OnClose()
	{
		if(m_touchBlocker != null)
			m_touchBlocker.SetActive(true);
		
		if(m_selectedWidget != null)
		{
			UnselectWidget(m_selectedWidget);
			m_selectedWidget = null;
			m_selectIndex = 0;
		}

		if(m_selectedWidgetP2 != null)
		{
			UnselectWidget(m_selectedWidgetP2);
			m_selectedWidgetP2 = null;
			m_selectIndexP2 = 0;
		}
	}
	
	protected virtual UITweener TweenOnClose()
	{
		// Snaps alpha to 1 before fading to 0 over m_closeDuration.
		TweenAlpha.Begin(this.gameObject, 0.0f, 1);
		return TweenAlpha.Begin(this.gameObject, m_closeDuration, 0.0f);
	}
	
	public virtual void OnCloseComplete()
	{
		gameObject.SetActive(false);
		m_isOpen = false;
		if(m_touchBlocker != null)
			m_touchBlocker.SetActive(false);
		
		// Unpauses only when this panel is second on the gamepad stack and the stack holds exactly
		// two entries. The check runs before this panel is popped.
		if(m_unpauseOnClose && GamepadManager.Instance && GamepadManager.Instance.SecondItem() == this
			&& GamepadManager.Instance.StackCount() == 2)
			Game.IsPaused = false;

		if(GamepadManager.Instance)
			GamepadManager.Instance.Pop(this);
		OnCloseCompleteEvent.fire();
	}
	
	protected void CheckActiveWidgets()
	{
		// A widget counts as active only when it is active in the hierarchy and its collider is
		// enabled, so each entry in m_widgets must have a collider.
		m_activeWidgets = new List<GameObject>();
		for(int i=0; i<m_widgets.Count; i++)
		{
			if(m_widgets[i].activeInHierarchy && m_widgets[i].collider.enabled)
			{
				m_activeWidgets.Add(m_widgets[i]);
			}
		}
	}
	
	// Pressing a button on the controller should automatically highlight the first active widget in the panel
	protected virtual void AutoHighlightWidget()
	{
		// CheckActiveWidgets runs just before this in OnOpenComplete, so the first entry normally
		// passes the check and gets selected.
		for(int i=0; i<m_activeWidgets.Count; i++)
		{
			if(m_activeWidgets[i].collider.enabled == true)
			{
				// Unselect the first widget before reselecting so that we can recover the proper sprite for the first widget
				if(m_selectedWidget != null)
				{
					UnselectWidget(m_selectedWidget);
				}
				m_selectedWidget = SelectWidget(m_activeWidgets[i]);
				break;
			}
		}
	}
	
	public virtual void HandleGamepadInput()
	{
		// Input is ignored until the open tween finishes and while the touch blocker is active.
		if(m_isOpen && (m_touchBlocker == null || !m_touchBlocker.activeInHierarchy))
		{
			if(m_activeWidgets.Count > 0)
			{
				HandleJoystickInput();
			}
			// Only one button handler runs per call, in this priority order: A, B or Escape, L1,
			// R1, left trigger, right trigger.
			if(Controller.IsButtonDown(Controller.A, m_bBypassControllerRestriction))
			{
				OnAButton();
			}
			else if(Controller.IsButtonDown(Controller.B, m_bBypassControllerRestriction) || Input.GetKeyDown(KeyCode.Escape))
			{
				OnBButton();
			}
			else if(Controller.IsButtonDown(Controller.L1, m_bBypassControllerRestriction))
			{
				OnL1Button();
			}
			else if(Controller.IsButtonDown(Controller.R1, m_bBypassControllerRestriction))
			{
				OnR1Button();
			}
			else if(Controller.IsAxis(Controller.LEFT_TRIGGER, true, m_bBypassControllerRestriction))
			{
				OnL2Button();
			}
			else if(Controller.IsAxis(Controller.RIGHT_TRIGGER, true, m_bBypassControllerRestriction))
			{
				OnR2Button();
			}			
		}
	}
	
	public virtual void HandleJoystickInput()
	{
		// The timer drops by a fixed step per call rather than by elapsed time. Starting from 0.1
		// it goes negative on the ninth call, so a held stick moves the selection once every nine
		// calls.
		m_joystickTimer -= 0.012f;
		if(m_joystickTimer < 0.0f)
		{
			m_joystickTimer = 0.1f;
			// Checks run in the order up, down, left, right, so a diagonal push moves the
			// selection vertically.
			if(Controller.IsAxis(Controller.LEFT_Y, true, m_bBypassControllerRestriction) || Controller.IsAxis(Controller.RIGHT_Y, true, m_bBypassControllerRestriction))
			{
				OnUpButton();
			}
			else if(Controller.IsAxis(Controller.LEFT_Y, false, m_bBypassControllerRestriction) || 
				Controller.IsAxis(Controller.RIGHT_Y, false, m_bBypassControllerRestriction))
			{
				OnDownButton();
			}
			else if(Controller.IsAxis(Controller.LEFT_X, false,m_bBypassControllerRestriction) || 
				Controller.IsAxis(Controller.RIGHT_X, false, m_bBypassControllerRestriction))
			{
				OnLeftButton();
			}
			else if(Controller.IsAxis(Controller.LEFT_X, true,m_bBypassControllerRestriction) || 
				Controller.IsAxis(Controller.RIGHT_X, true, m_bBypassControllerRestriction))
			{
				OnRightButton();
			}
		}
	}
	
	protected virtual void OnUpButton()
	{
		// With nothing selected, the first press selects index 0. Otherwise up wraps from 0 to the
		// last entry; with 4 widgets, index 0 goes to 3.
		if(m_selectedWidget == null)
		{
			m_selectIndex = 0;
		}
		else if(m_selectIndex == 0)
		{
			m_selectIndex = m_activeWidgets.Count - 1;
		}
		else
		{
			m_selectIndex--;
		}
		
		if(m_selectedWidget != null)
		{
			UnselectWidget(m_selectedWidget);
		}
		m_selectedWidget = SelectWidget(m_activeWidgets[m_selectIndex]);
	}
	
	protected virtual void OnDownButton()
	{
		// Down wraps from the last entry back to 0, and with nothing selected it selects index 0.
		// Left and right below repeat the up and down wrapping.
		if(m_selectedWidget == null)
		{
			m_selectIndex = 0;
		}
		else if(m_selectIndex == (m_activeWidgets.Count - 1))
		{
			m_selectIndex = 0;
		}
		else
		{
			m_selectIndex++;
		}
		
		if(m_selectedWidget != null)
		{
			UnselectWidget(m_selectedWidget);
		}
		m_selectedWidget = SelectWidget(m_activeWidgets[m_selectIndex]);
	}
	
	protected virtual void OnLeftButton()
	{
		if(m_selectedWidget == null)
		{
			m_selectIndex = 0;
		}
		else if(m_selectIndex == 0)
		{
			m_selectIndex = m_activeWidgets.Count - 1;
		}
		else
		{
			m_selectIndex--;
		}
		
		if(m_selectedWidget != null)
		{
			UnselectWidget(m_selectedWidget);
		}
		m_selectedWidget = SelectWidget(m_activeWidgets[m_selectIndex]);
	}
	
	protected virtual void OnRightButton()
	{
		if(m_selectedWidget == null)
		{
			m_selectIndex = 0;
		}
		else if(m_selectIndex == (m_activeWidgets.Count - 1))
		{
			m_selectIndex = 0;
		}
		else
		{
			m_selectIndex++;
		}
		
		if(m_selectedWidget != null)
		{
			UnselectWidget(m_selectedWidget);
		}
		m_selectedWidget = SelectWidget(m_activeWidgets[m_selectIndex]);
	}
	
	protected virtual void OnAButton()
	{
        if (m_selectedWidget != null)
        {
			// Activates the highlighted widget as if it had been clicked.
			m_selectedWidget.SendMessage("OnClick");
        }
	}
	
	// Read-only - can only close from the back trigger
	protected virtual void OnBButton()
	{
		if(m_backTrigger != null)
		{
			m_backTrigger.SendMessage("OnClick");
		}
	}
	
	/// <summary>
	/// The shoulder and trigger hooks do nothing here; subclasses override them.
	/// </summary>
	protected virtual void OnL1Button()
	{
	}
	
	protected virtual void OnR1Button()
	{
	}
	
	protected virtual void OnL2Button()
	{
	}
	protected virtual void OnR2Button()
	{
	}
	
	#region Player 2 button functions
	/// <summary>
	/// The player-two handlers forward to the shared handlers, so both players drive the same
	/// selection unless a subclass overrides them.
	/// </summary>
	protected virtual void OnUpButtonP2()
	{
		OnUpButton();
	}
	
	protected virtual void OnDownButtonP2()
	{		
		OnDownButton();
	}
	
	protected virtual void OnLeftButtonP2()
	{		
		OnLeftButton();
	}
	
	protected virtual void OnRightButtonP2()
	{		
		OnRightButton();
	}
	
	protected virtual void OnAButtonP2()
	{
		OnAButton();	
	}
	
	// Read-only - can only close from the back trigger
	protected virtual void OnBButtonP2()
	{	
		OnBButton();
	}
	
	protected virtual void OnL1ButtonP2()
	{
		OnL1Button();	
	}
	
	protected virtual void OnR1ButtonP2()
	{
		OnR1Button();	
	}
	
	protected virtual void OnL2ButtonP2()
	{
		OnL2Button();	
	}
	protected virtual void OnR2ButtonP2()
	{
		OnR2Button();	
	}
	#endregion
	
	// By default, selecting/deselecting/enabling/disabling widgets in menus is just going to swap the UIImageButton sprites as appropriate
	// Other controls, such as modifying labels, can be overriden as necessary
	public virtual GameObject SelectWidget(GameObject p_widget)
	{
		// Image buttons show their pressed sprite as the highlight. Other widgets tint all child
		// sprites red and keep their alpha.
		UIImageButton imageButton = p_widget.GetComponent<UIImageButton>();
		if (imageButton != null)
		{
			imageButton.target.spriteName = imageButton.pressedSprite;
		}
		else
		{
			UISprite[] uiSprites = p_widget.GetComponentsInChildren<UISprite>();
			for (int i=0; i<uiSprites.Length; i++)
			{
				uiSprites[i].color = new Color(1f, 0f,0f, uiSprites[i].color.a);
			}
		}
		// This also resyncs m_selectIndex, which becomes -1 when the widget is not in
		// m_activeWidgets.
		m_selectIndex = m_activeWidgets.IndexOf(p_widget);
		return p_widget;
	}

	public virtual void UnselectWidget(GameObject p_widget)
	{
		// Reverses SelectWidget by restoring the normal sprite or a white tint on the child
		// sprites.
		UIImageButton imageButton = p_widget.GetComponent<UIImageButton>();
		if (imageButton != null)
		{
			imageButton.target.spriteName = imageButton.normalSprite;
		}
		else
		{
			UISprite[] uiSprites = p_widget.GetComponentsInChildren<UISprite>();
			for (int i=0; i<uiSprites.Length; i++)
			{
				uiSprites[i].color = new Color(1f, 1f,1f, uiSprites[i].color.a);
			}
		}
	}
	
	public void EnableWidget(GameObject p_widget)
	{
		UIImageButton imageButton = p_widget.GetComponent<UIImageButton>();
		if (imageButton != null)
		{
			imageButton.target.spriteName = imageButton.normalSprite;
			UILabel[] uiLabels = p_widget.GetComponentsInChildren<UILabel>();
			for (int i=0; i<uiLabels.Length; i++)
			{
				uiLabels[i].color = new Color(0.81f, 0.77f, 0.6f, uiLabels[i].color.a);
			}
		}
		else
		{
			UIWidget[] uiWidgets = p_widget.GetComponentsInChildren<UIWidget>();
			for (int i=0; i<uiWidgets.Length; i++)
			{
				uiWidgets[i].color = new Color(1f, 1f, 1f, uiWidgets[i].color.a);
			}
		}
		// Toggling the collider is what moves the widget into or out of m_activeWidgets on the
		// rebuild that follows.
		p_widget.collider.enabled = true;
		CheckActiveWidgets();
	}
	
	public void DisableWidget(GameObject p_widget)
	{
		UIImageButton imageButton = p_widget.GetComponent<UIImageButton>();
		// Buttons without a disabled sprite fall through to a grey tint on every child widget.
		if (imageButton != null && imageButton.disabledSprite != null)
		{
			imageButton.target.spriteName = imageButton.disabledSprite;
			UILabel[] uiLabels = p_widget.GetComponentsInChildren<UILabel>();
			for (int i=0; i<uiLabels.Length; i++)
			{
				uiLabels[i].color = new Color(0.5f, 0.5f, 0.5f, uiLabels[i].color.a);
			}
		}
		else
		{
			UIWidget[] uiWidgets = p_widget.GetComponentsInChildren<UIWidget>();
			for (int i=0; i<uiWidgets.Length; i++)
			{
				uiWidgets[i].color = new Color(0.5f, 0.5f, 0.5f, uiWidgets[i].color.a);
			}
		}
		p_widget.collider.enabled = false;
		CheckActiveWidgets();
	}

	protected void LocalizeUI(Transform p_transform, string p_name, string p_id)
	{
		// A missing child object is skipped silently; a child without a UILabel is logged and
		// skipped.
		Transform uiObject = p_transform.Find(p_name);
		if (uiObject == null)
			return;

		UILabel uiLabel = uiObject.GetComponent<UILabel>();
		if (uiLabel == null)
		{
			Debug.Log("NULL LOCALIZATION TARGET FOR: " + p_name);
			return;
		}
		
		uiLabel.text = Localization.Localize(p_id);
	}

	public void LocalizeUI(string p_name, string p_id)
	{
		LocalizeUI(transform, p_name, p_id);
	}

	public void SetButtonLabel(GameObject p_widget, string p_label)
	{
		// The label must sit on a child named Lbl.
		Transform uiObject = p_widget.transform.Find("Lbl");
		if (uiObject == null)
			return;

		UILabel uiLabel = uiObject.GetComponent<UILabel>();
		if (uiLabel == null)
		{
			Debug.Log("NO LABEL FOR WIDGET: " + p_widget.name);       
			return;
		}
		
		uiLabel.text = p_label;
	}
}
