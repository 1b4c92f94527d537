using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Profile
{
	public const int LOCKED = 0;
	public const int NORMAL = 1;
	public const int DONE = 2;
	public static string Name;
	public static int currMatchIndex;
	public static CampaignStatus[] Campaigns;
	public static event Action loadFromCloudAction;
	public static void Initialize() { throw new System.NotImplementedException(); }
	public static void Load() { throw new System.NotImplementedException(); }
	public static void Save() { throw new System.NotImplementedException(); }
	public static void Delete() { throw new System.NotImplementedException(); }
	public static void saveInCloud() { throw new System.NotImplementedException(); }
	public static CampaignStatus GetCampaign(int index) { throw new System.NotImplementedException(); }
	public static bool IsFogOfWarEnabled(bool campaign) { throw new System.NotImplementedException(); }
	public static void SetFogOfWarEnabled(bool campaign, bool enabled) { throw new System.NotImplementedException(); }
	public class CampaignStatus
	{
		public int[] quests;
	}
}
