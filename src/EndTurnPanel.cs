/*
 * A message panel with three button callbacks, each raising its own event; buttons 2 and 3 also
 * close the panel. m_bIsClosing lets the closing buttons act only once per opening, and it is
 * cleared by ShowMessage and again when the close finishes.
 */
using System;
using UnityEngine;
using Prime31;

public class EndTurnPanel : UI
{
	public event Action OnFunction1Event;
	public event Action OnFunction2Event;
	public event Action OnFunction3Event;
	public UILabel m_title;
	public UILabel m_message;

	private bool m_bIsClosing;

	public bool ShowMessage(string p_title, string p_message) 
	{
		if (m_title)
		{
			m_title.text = p_title;
		}
		if (m_message)
		{
			m_message.text = p_message;
		}
		m_bIsClosing = false;
		Open();
		return true;
	}

	public void Button1Callback()
	{
		OnFunction1Event.fire();
	}

	public void Button2Callback()
	{
		if (m_bIsClosing) return;
		m_bIsClosing = true;
		Close();
		OnFunction2Event.fire();
	}

	public void Button3Callback()
	{
		if (m_bIsClosing) return;
		m_bIsClosing = true;
		Close();
		OnFunction3Event.fire();
	}

	public override void OnCloseComplete()
	{
		m_bIsClosing = false;
		base.OnCloseComplete ();
	}

}
