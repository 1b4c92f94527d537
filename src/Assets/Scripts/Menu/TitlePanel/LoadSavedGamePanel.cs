using UnityEngine;

// Offers to resume the autosaved game (SaveSystem.gameData[0], read from PlayerPrefs "Data" by TitleUI).
// Yes restores the mode and map and loads it; the map's first turn then rebuilds the board (TitleUI.comeFromLoad).
// No throws the save away.
public class LoadSavedGamePanel : UI
{
	public void YesCallback()
	{
		SavedGame saved = SaveSystem.gameData[0];
		Statics.SetGameType(saved.gameType);
		TitleUI.comeFromLoad = true;
		TitleUI.weathercomeFromLoad = true;

		if (saved.gameType == GameType.Campaign)
		{
			string[] parts = saved.savedMap.Split('-');	// "C-1-2" = Campaign 1 Quest 2
			int campaign = int.Parse(parts[1]);
			int quest = int.Parse(parts[2]);
			Statics.SetCurrentCameraIndex(5 * campaign + quest);
			Statics.SetCampaignSettings(campaign, quest);
			SceneControl.toLoad = saved.savedMap;
			Application.LoadLevel("Loader");
		}
		else
		{
			MultiplayerMode.currentPlayerType = MultiplayerMode.playerType.BothHost;
			MultiplayerMode.currentMapIndex = saved.levelIndex;
			MultiplayerMode.currentGoalIndex = saved.goalIndex;
			MultiplayerMode.firstPlayerIndex = saved.myFaction;
			MultiplayerMode.secondPlayerIndex = saved.enemyFaction;
			MultiplayerMode.Instance.StartOfflineGame();
			MultiplayerMode.Instance.StartGame();
		}
	}

	public void NoCallback()
	{
		PlayerPrefs.SetString("Data", string.Empty);
		PlayerPrefs.Save();
		Close();
	}
}
