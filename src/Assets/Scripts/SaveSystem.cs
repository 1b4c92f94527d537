using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SaveSystem
{
	public static SavedGame[] gameData;
	public static SavedPlayer[] playerData;
	public static List<SavedUnit> unitData;
	public static string SaveSystemToJson() { throw new System.NotImplementedException(); }
	public static void JsonToSaveSystem(string json) { throw new System.NotImplementedException(); }
}
