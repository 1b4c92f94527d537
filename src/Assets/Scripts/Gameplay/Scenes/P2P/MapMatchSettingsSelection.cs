/*
 * Map picker for the peer-to-peer match settings. It writes the chosen index to MultiplayerMode
 * and appends purchased maps to the shared map-name list before the base class caches the count it
 * cycles through.
 */
using UnityEngine;

public class MapMatchSettingsSelection : MatchSettingsSelection 
{
	/// <summary>
	/// These static flags make each purchasable map name go into the shared list at most once,
	/// across all instances.
	/// </summary>
	static public	bool ambushJustAdded = false;
	static public bool hangmanJustAdded = false;
	protected override void SendSelectionIndex()
	{
			MultiplayerMode.currentMapIndex = m_index;
			// Unless one host plays both sides, each change is pushed to the match, and the first
			// player's start button is then disabled.
			if ( MultiplayerMode.currentPlayerType != MultiplayerMode.playerType.BothHost )
			{
				MultiplayerMode.Instance.UpdateMatch();
				
				if ( MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.FirstPlayer )
				{
					m_matchSettingUI.SetEnableStartButton( false );	
				}
			}		
	}
	protected override int GetSelectionLength()
	{
		if (!hangmanJustAdded)
		  if (Store.OwnsProduct("facinghills") || Store.OwnsProduct("fullversion"))
               {
                   MultiplayerMode.Instance.m_mapNames.Add("Hangman");
                   hangmanJustAdded = true;
               }

		if (!ambushJustAdded)
			if (Store.OwnsProduct("ambush") || Store.OwnsProduct("fullversion"))
			{
				MultiplayerMode.Instance.m_mapNames.Add("Rope a Dope");
				ambushJustAdded = true;
			}

		return MultiplayerMode.Instance.m_mapNames.Count;
	}
	protected override void RefreshLabel()
	{
		m_label.text = Localization.Localize( MultiplayerMode.Instance.m_mapNames[m_index] );
	}
}
