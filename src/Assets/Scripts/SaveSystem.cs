using System.Collections.Generic;
using System.Text.Json;

// The autosave of the running match: Game.saveAction fills it and keeps it as JSON in PlayerPrefs "Data"; TitleUI reads
// it back for Game.loadSavedGame. gameData[0] is the match, playerData[team - 1] each player, unitData every unit.
public static class SaveSystem
{
	public static SavedGame[] gameData = { new SavedGame() };
	public static SavedPlayer[] playerData = new SavedPlayer[2];
	public static List<SavedUnit> unitData = new List<SavedUnit>();

	private static JsonSerializerOptions m_options = new JsonSerializerOptions { IncludeFields = true };

	private class SaveData
	{
		public SavedGame[] gameData;
		public SavedPlayer[] playerData;
		public List<SavedUnit> unitData;
	}

	public static string SaveSystemToJson()
	{
		SaveData data = new SaveData();
		data.gameData = gameData;
		data.playerData = playerData;
		data.unitData = unitData;
		return JsonSerializer.Serialize(data, m_options);
	}

	public static void JsonToSaveSystem(string json)
	{
		SaveData data = JsonSerializer.Deserialize<SaveData>(json, m_options);
		gameData = data.gameData;
		playerData = data.playerData;
		unitData = data.unitData;
	}
}
