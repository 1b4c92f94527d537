/*
 * Base class for a left/right option cycler. Subclasses supply the option count, the label text
 * and what a new index triggers, and the arrow callbacks wrap the index before calling them in
 * that order. Start and Init both recache the count from GetSelectionLength.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchSettingsSelection : MonoBehaviour 
{
	[SerializeField]
	protected List<GameObject> m_buttons;
	[SerializeField]
	protected UILabel m_label;
	[SerializeField]
	protected MultiplayerMatchSettingsUI m_matchSettingUI;
	protected int m_length = 1;
	protected int m_index = 1;
	protected bool m_bEnabled = true;
	
	public List<GameObject> Buttons { get { return m_buttons; } }
	
	public bool widgetEnabled { get { return m_bEnabled; } set{ m_bEnabled = value; } }
	
	// Use this for initialization
	void Start () 
	{
		m_length = GetSelectionLength();
		RefreshLabel();
	}
	
	public void Init()
	{
			m_length = GetSelectionLength();
	}
	
	public void OnLeftCallback()
	{
		if( !m_bEnabled )
			return;
		SetIndexAndRefresh(m_index-1);
		SendSelectionIndex();
	}
	
	public void OnRightCallback()
	{
		if( !m_bEnabled )
			return;
		SetIndexAndRefresh(m_index+1);
		SendSelectionIndex();
	}
	
	/// <summary>
	/// Out-of-range values wrap around: with m_length 3, index 3 becomes 0 and -1 becomes 2.
	/// </summary>
	public void SetIndexAndRefresh(int p_index)
	{
		m_index = p_index;
		if(m_index > (m_length-1))
		{
			m_index = 0;
		}
		if(m_index < 0)
		{
			m_index = m_length-1;
		}
		RefreshLabel();
	}
	
	protected virtual void SendSelectionIndex()
	{
	}
	protected virtual int GetSelectionLength()
	{
		return 1;
	}
	protected virtual void RefreshLabel()
	{
		m_label.text = string.Empty;
	}
	
}
