using UnityEngine;

// The goal of a hot-seat or online match (MultiplayerMode.currentGoalIndex), chosen from MultiplayerMode.m_goalNames
// (0 = random), as MapMatchSettingsSelection chooses the map.
public class GoalMatchSettingsSelection : MatchSettingsSelection
{
	protected override void SendSelectionIndex()
	{
		MultiplayerMode.currentGoalIndex = m_index;
		if (MultiplayerMode.currentPlayerType != MultiplayerMode.playerType.BothHost)
		{
			MultiplayerMode.Instance.UpdateMatch();

			if (MultiplayerMode.currentPlayerType == MultiplayerMode.playerType.FirstPlayer)
			{
				m_matchSettingUI.SetEnableStartButton(false);
			}
		}
	}

	protected override int GetSelectionLength()
	{
		return MultiplayerMode.Instance.m_goalNames.Count;
	}

	protected override void RefreshLabel()
	{
		m_label.text = Localization.Localize(MultiplayerMode.Instance.m_goalNames[m_index]);
	}
}
