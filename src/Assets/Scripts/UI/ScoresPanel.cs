/*
 * Fills a two-column score table for players 1 and 2 from Game.Instance.Players, copying total
 * score, kills, researches and captures into labels. The column titles depend on the mode: "Player
 * 1" and "Player 2" offline, otherwise "you" and "enemy" placed by which player is local.
 */
using UnityEngine;

public class ScoresPanel : UI
{
	public UILabel m_player1Label;
	public UILabel m_player2Label;
	public UILabel m_totalScore1;
	public UILabel m_kills1;
	public UILabel m_researches1;
	public UILabel m_captures1;
	public UILabel m_totalScore2;
	public UILabel m_kills2;
	public UILabel m_researches2;
	public UILabel m_captures2;

	protected override void OnOpen()
	{
		base.OnOpen();

		UpdateScoring();

		LocalizeUI("Title", "game_label_Scoring");

		if (OfflineMultiplayerGame.Instance)
		{
			m_player1Label.text = "Player 1";
			m_player2Label.text = "Player 2";
		}
		else if (Game.Instance.Players[1].IsMe)
		{
			m_player1Label.text = Localization.Localize("game_label_you");
			m_player2Label.text = Localization.Localize("game_label_enemy");
		}
		else if (Game.Instance.Players[2].IsMe)
		{
			m_player1Label.text = Localization.Localize("game_label_enemy");
			m_player2Label.text = Localization.Localize("game_label_you");
		}

		LocalizeUI("Contents/P1/2-Kills/Label", "game_label_kills");
		LocalizeUI("Contents/P1/3-Research/Label", "game_button_research");
		LocalizeUI("Contents/P1/4-Captures/Label", "game_label_captures");

		LocalizeUI("Contents/P2/2-Kills/Label", "game_label_kills");
		LocalizeUI("Contents/P2/3-Research/Label", "game_button_research");
		LocalizeUI("Contents/P2/4-Captures/Label", "game_label_captures");
	}

	/// <summary>
	/// Reads slots 1 and 2 of Players directly, so Players needs at least three entries; slot 0 is
	/// never shown.
	/// </summary>
	public void UpdateScoring()
	{
		m_totalScore1.text = Game.Instance.Players[1].TotalScore.ToString();
		m_kills1.text = Game.Instance.Players[1].Kills.ToString();
		m_researches1.text = Game.Instance.Players[1].Researches.ToString();
		m_captures1.text = Game.Instance.Players[1].Captures.ToString();

		m_totalScore2.text = Game.Instance.Players[2].TotalScore.ToString();
		m_kills2.text = Game.Instance.Players[2].Kills.ToString();
		m_researches2.text = Game.Instance.Players[2].Researches.ToString();
		m_captures2.text = Game.Instance.Players[2].Captures.ToString();
	}
}
