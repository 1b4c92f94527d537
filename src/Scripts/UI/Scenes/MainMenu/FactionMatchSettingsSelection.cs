using UnityEngine;

// Faction of player 1 (MultiplayerMode.firstPlayerIndex) or, with m_isSecondPlayer, of player 2 (secondPlayerIndex),
// chosen from MultiplayerMode.countryList. Hapsburgs and Spain are locked until their product (or the full version) is owned.
public class FactionMatchSettingsSelection : MatchSettingsSelection
{
	[SerializeField]
	private bool m_isSecondPlayer = false;

	private string[] m_products = { null, null, "hapsburgs", "spain" };	// France, England, Hapsburgs, Spain

	public bool IsCurrentFactionLocked()
	{
		string product = m_products[m_index];
		return product != null && !Store.OwnsProduct(product) && !Store.OwnsProduct("fullversion");
	}

	public void ShowSelection(bool p_show)
	{
		gameObject.SetActive(p_show);
	}

	protected override void SendSelectionIndex()
	{
		if (m_isSecondPlayer)
		{
			MultiplayerMode.secondPlayerIndex = m_index;
		}
		else
		{
			MultiplayerMode.firstPlayerIndex = m_index;
		}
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
		return MultiplayerMode.Instance.countryList.Length;
	}

	protected override void RefreshLabel()
	{
		m_label.text = Localization.Localize("game_label_" + MultiplayerMode.Instance.countryList[m_index]);
	}
}
