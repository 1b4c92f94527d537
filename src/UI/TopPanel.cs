
/*
 * Refreshes the top bar for the current player: the name label, the day counter and the resource
 * values, each read again from Game.Instance on every call. UpdateAll refreshes everything, while
 * each single Update method refreshes one value.
 */
using System;
using UnityEngine;
public class TopPanel : UI
{
	public UILabel m_name;
	public UILabel m_day;
	public UILabel m_gold;
	public UILabel m_lumber;
	public UILabel m_food;
	public UILabel m_mPoints;

	public void UpdateAll()
	{
		// Campaigns show the player's name key; other modes show the faction for the local player
		// and "enemy" otherwise.
		if (Statics.GetGameType() == GameType.Campaign)
		{
			m_name.text = Localization.Localize("game_label_" + Game.Instance.CurrentPlayer.Name.ToString());
		}
		else
		{
			if(Game.Instance.CurrentPlayer.IsMe)
			{
				m_name.text = Localization.Localize("game_label_" + Game.Instance.CurrentPlayer.Faction.ToString());
			}
			else
			{
				m_name.text = Localization.Localize("game_label_enemy");
			}
		}
		// Two turns make one day: NumTurns 0 or 1 gives day 1, and 4 or 5 gives day 3. The result
		// replaces "#" in the localized text.
		m_day.text = Localization.Localize("game_label_day").Replace("#", "" + (Game.Instance.NumTurns / 2 + 1));
		UpdateResources();
	}

	public void UpdateResources()
	{
		UpdateGold();
		UpdateLumber();
		UpdateFood();
		UpdateMercenaryPoints();
	}

	public void UpdateGold()
	{
		m_gold.text = Game.Instance.CurrentPlayer.Gold.ToString();
	}

	public void UpdateLumber()
	{
		m_lumber.text = Game.Instance.CurrentPlayer.Wood.ToString();
	}

	public void UpdateFood()
	{
		m_food.text = Game.Instance.CurrentPlayer.Supply.ToString() + "/" + Game.Instance.CurrentPlayer.MaxSupply.ToString();
	}

	public void UpdateMercenaryPoints()
	{
		m_mPoints.text = Game.Instance.CurrentPlayer.MercenaryPoints.ToString();
	}
}
