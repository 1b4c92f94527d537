/*
 * Confirms starting a new campaign. OnNewCampaign replaces the saved profile with a fresh one
 * named New Campaign, and the direction buttons move between the two choices, with left selecting
 * index 1 and right selecting index 0.
 */
using UnityEngine;

/// <summary>
/// UI class for the new campaign warning screen.
/// </summary>
public class NewCampaignWarningUI : UI
{
	#region Public Functions
	public void OnNewCampaign()
	{
		// Sets the ViewControls preference to 1, then saves, deletes and reloads the profile
		// before naming and saving the new one.
		PlayerPrefs.SetInt("ViewControls", 1); 
		
		Profile.Save();
		Profile.Delete();
		Profile.Load();
		Profile.Name = "New Campaign";
		Profile.Save();
	}
	#endregion
	
	#region Protected Functions
	/// <summary>
	/// Up and down only re-highlight the current choice, falling back to index 0 when nothing is
	/// selected.
	/// </summary>
	protected override void OnUpButton ()
	{
		if (m_selectedWidget == null)
		{
			m_selectIndex = 0;
		}
		
		if (m_selectedWidget != null)
		{
			UnselectWidget( m_selectedWidget );
		}
		
		m_selectedWidget = SelectWidget( m_activeWidgets[ m_selectIndex ] );
	}
	
	protected override void OnDownButton ()
	{
		if (m_selectedWidget == null)
		{
			m_selectIndex = 0;
		}
		
		if (m_selectedWidget != null)
		{
			UnselectWidget( m_selectedWidget );
		}
		
		m_selectedWidget = SelectWidget( m_activeWidgets[ m_selectIndex ] );
	}
	
	protected override void OnLeftButton ()
	{
		m_selectIndex = 1;
		
		if (m_selectedWidget != null)
		{
			UnselectWidget( m_selectedWidget );
		}
		
		m_selectedWidget = SelectWidget( m_activeWidgets[ m_selectIndex ] );
	}
	
	protected override void OnRightButton ()
	{
		m_selectIndex = 0;
		
		if (m_selectedWidget != null)
		{
			UnselectWidget( m_selectedWidget );
		}
		
		m_selectedWidget = SelectWidget( m_activeWidgets[ m_selectIndex ] );
	}
	#endregion
}
