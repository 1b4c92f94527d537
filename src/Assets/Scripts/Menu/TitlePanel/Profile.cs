using System;
using Prime31;
using UnityEngine;

// The player's campaign progress (three campaigns of five quests) and settings, kept in PlayerPrefs. The "cloud" copy
// (Google Play's saved games on the device) is kept here under its own key: saveInCloud writes it, Initialize (on
// sign-in) brings it back when this device holds no profile.
public static class Profile
{
	public const int LOCKED = 0;
	public const int NORMAL = 1;
	public const int DONE = 2;

	public static string Name;
	public static int currMatchIndex;
	public static CampaignStatus[] Campaigns;

	public static event Action loadFromCloudAction;

	public class CampaignStatus
	{
		public int[] quests = new int[5];
	}

	static Profile()
	{
		Load();
	}

	public static void Initialize()
	{
		string cloud = PlayerPrefs.GetString("Profile.Cloud");
		Load();
		if (Name == string.Empty && cloud != string.Empty)
		{
			Unpack(cloud);
			Save();
			loadFromCloudAction.fire();
		}
	}

	public static void Load()
	{
		Unpack(PlayerPrefs.GetString("Profile"));
	}

	public static void Save()
	{
		PlayerPrefs.SetString("Profile", Pack());
		PlayerPrefs.Save();
	}

	public static void Delete()
	{
		PlayerPrefs.DeleteKey("Profile");
		PlayerPrefs.Save();
	}

	public static void saveInCloud()
	{
		PlayerPrefs.SetString("Profile.Cloud", Pack());
		PlayerPrefs.Save();
	}

	public static CampaignStatus GetCampaign(int index)
	{
		return Campaigns[index];
	}

	public static bool IsFogOfWarEnabled(bool campaign)
	{
		return PlayerPrefs.GetInt(campaign ? "Profile.FogCampaign" : "Profile.FogMultiplayer", campaign ? 1 : 0) == 1;
	}

	public static void SetFogOfWarEnabled(bool campaign, bool enabled)
	{
		PlayerPrefs.SetInt(campaign ? "Profile.FogCampaign" : "Profile.FogMultiplayer", enabled ? 1 : 0);
		PlayerPrefs.Save();
	}

	// "name\nq,q,q,q,q\n..." for the three campaigns; an empty text is a new profile: the first quests of the French
	// and the Spanish campaigns open (Spain is sold apart), the English one opens when the French one is done.
	private static string Pack()
	{
		string text = Name;
		foreach (CampaignStatus campaign in Campaigns)
		{
			text += "\n" + string.Join(",", Array.ConvertAll(campaign.quests, q => q.ToString()));
		}
		return text;
	}

	private static void Unpack(string text)
	{
		string[] lines = text.Split('\n');
		Name = lines[0];
		Campaigns = new CampaignStatus[3];
		for (int c = 0; c < Campaigns.Length; c++)
		{
			Campaigns[c] = new CampaignStatus();
			if (lines.Length > c + 1)
			{
				Campaigns[c].quests = Array.ConvertAll(lines[c + 1].Split(','), int.Parse);
			}
			else if (c != 1)
			{
				Campaigns[c].quests[0] = NORMAL;
			}
		}
	}
}
