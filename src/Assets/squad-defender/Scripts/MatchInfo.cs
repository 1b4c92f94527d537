using UnityEngine;
using System.IO;
using System;

/// <summary>
/// Match info. Holds information for an online match for PFPVP
/// </summary>
public class MatchInfo : MonoBehaviour
{
	public int Id;
	public string[] PlayerNames;
	public BinaryReader Data;
	public string Map;
	public Faction PlayerFaction;
	public Faction EnemyFaction;
	public int TurnsTaken;
	public bool DidWin;
	/// <summary>
	/// The first instance persists across scene loads; any later copy destroys itself. The flag is
	/// never reset.
	/// </summary>
	private static bool created = false;
	
	public static string m_goal = "Annihilate all enemies";
	
	public string EnemyName { get { return PlayerNames[EnemyIndex]; } }
	
	// If your name is in the first slot you are player 1, otherwise player 2;
	// the enemy takes the other slot.
	
	public int MyIndex
	{
		// Any name other than the one in slot 0 counts as player 2.
		get	{ return PlayerNames[0] == Profile.Name ? 0 : 1; }
	}
	
	public int EnemyIndex
	{
		get	{ return PlayerNames[0] == Profile.Name ? 1 : 0; }
	}
	
	void Awake()
	{
		if (!created)
		{
			DontDestroyOnLoad(transform.gameObject);
			created = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public BinaryReader Decode(string data)
	{
		byte[] bytes = Convert.FromBase64String(data);
		MemoryStream stream = new MemoryStream(bytes);
		BinaryReader reader = new BinaryReader(stream);
		// Replaces Data. Convert.FromBase64String throws FormatException on input that is not
		// valid Base64.
		return (Data = reader);
	}
}
