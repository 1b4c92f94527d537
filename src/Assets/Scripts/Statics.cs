using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Statics
{
	public static int prevControllerCount;
	public static void Initialize() { throw new System.NotImplementedException(); }
	public static int GetGameType() { throw new System.NotImplementedException(); }
	public static void SetGameType(int gameType) { throw new System.NotImplementedException(); }
	public static void SetPlayerFaction(int player, string faction) { throw new System.NotImplementedException(); }
	public static void SetSpawnPointIndex(int index) { throw new System.NotImplementedException(); }
	public static int[] GetSpawnPoints() { throw new System.NotImplementedException(); }
	public static int GetCampaignIndex() { throw new System.NotImplementedException(); }
	public static int GetQuestIndex() { throw new System.NotImplementedException(); }
	public static void SetCampaignSettings(int campaignIndex, int questIndex) { throw new System.NotImplementedException(); }
	public static int GetCurrentCameraIndex() { throw new System.NotImplementedException(); }
	public static void SetCurrentCameraIndex(int index) { throw new System.NotImplementedException(); }
	public static class GameType
	{
		public const int CAMPAIGN = 0;
		public const int SinglePlayer = 0;
		public const int SKIRMISH = 1;
		public const int LocalCoop = 1;
		public const int MultiPlayerOnline = 2;
	}
	public static class GAME_TYPE
	{
		public const int CAMPAIGN = 0;
		public const int P31 = 3;
	}
	public enum Techs
	{
		TOTAL,
	}
}
