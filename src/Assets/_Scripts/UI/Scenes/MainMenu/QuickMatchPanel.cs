using System;
using Prime31;
using UnityEngine;

/// <summary>
/// UI panel shown while searching for a quick match.
/// </summary>
public class QuickMatchPanel : UI
{
	[SerializeField]
	private UILabel						m_message				= null;
		
	public event Action OnCancelEvent;
		
	public void ShowMessage()
	{
		if (m_message)
		{
			m_message.text	= Localization.Localize( "title_label_findingQuickMatch" );
		}
		
		Open();
	}
	
	/// <summary>
	/// Closes the panel before raising OnCancelEvent, so listeners already see it closed; the event
	/// fires only when something has subscribed.
	/// </summary>
	public void CancelCallback()
	{
		Close();

		if (OnCancelEvent != null)
			OnCancelEvent.fire ();
		
		// Perform QuickMatch specific cleanup in the calling script
	}
}
