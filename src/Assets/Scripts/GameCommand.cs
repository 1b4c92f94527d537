/*
 * Describes one game action: its player, actors and targets, plus a string-keyed set of extra
 * parameters that CommandQueue reads when it runs the command. Every parameter is stored as a
 * string. The typed getters parse that string back, or use it to load a matching asset through
 * Resources.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Use to define all the different commands that can exist based on the game.
/// </summary>
public class GameCommand
{
	public GameAction action;
	public BattlePlayer player;
	public Troop troop;
	public Building building;
	public Unit targetUnit;
	public TileNode targetNode;
	public Dictionary<string, string> parameters;
	
	public GameCommand()
	{
	}
	
	public void AddParameter(string key, string value)
	{
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		// The dictionary is created on first use. Dictionary.Add throws ArgumentException if the
		// key is already present.
		parameters.Add(key, value);
	}
	
	public void AddParameter(string key, int value)
	{
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		parameters.Add(key, value.ToString());
	}
	
	public void AddParameter(string key, float value)
	{
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		parameters.Add(key, value.ToString());
	}
	
	public void AddParameter(string key, bool value)
	{
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		// Booleans are stored as "1" or "0", which GetParameterBool parses back.
		parameters.Add(key, Convert.ToInt32(value).ToString());
	}
	
	public string GetParameter(string key)
	{
		string str = string.Empty;
		if (parameters != null)
		{
			// TryGetValue sets str to null when the key is missing. So the result is an empty
			// string only if no parameter was ever added, and null otherwise.
			parameters.TryGetValue(key, out str);
		}
		return str;
	}
	
	public Troop GetTroop(string key)
	{
		string str = string.Empty;
		if (parameters != null && !parameters.TryGetValue(key, out str))
		{
			str = string.Empty;
		}
		// The folder is the text before the first underscore, followed by the full name: "A_B"
		// gives "Units/Troops/A/A_B". A missing key gives "Units/Troops//".
		string path = "Units/Troops/" + str.Split(new char[]{'_'})[0] + "/" + str;
		return (Troop) Resources.Load(path, typeof(Troop));
	}
	
	public Building GetBuilding(string key)
	{
		string str = string.Empty;
		if (parameters != null && !parameters.TryGetValue(key, out str))
		{
			str = string.Empty;
		}
		string path = "Units/Buildings/" + str.Split(new char[]{'_'})[0] + "/" + str;
		Building building = (Building) Resources.Load(path, typeof(Building));
		if (building == null)
		{
			// A building not found in its subfolder is looked up directly under Units/Buildings.
			path = "Units/Buildings/" + str;
			return (Building) Resources.Load(path, typeof(Building));
		}
		return building;
	}
	
	public int GetParameterInt(string key)
	{
		// int.MinValue marks a missing key; int.Parse throws FormatException on text that is not
		// an integer.
		int value = int.MinValue;
		if (parameters != null)
		{
			string str = string.Empty;
			if (parameters.TryGetValue(key, out str))
			{
				value = int.Parse(str);
			}
		}
		return value;
	}
	
	public float GetParameterFloat(string key)
	{
		float value = float.MinValue;
		if (parameters != null)
		{
			string str = string.Empty;
			if (parameters.TryGetValue(key, out str))
			{
				// Both float.Parse and the ToString in AddParameter use the current culture, and
				// float.MinValue marks a missing key.
				value = float.Parse(str);
			}
		}
		return value;
	}
	
	public bool GetParameterBool(string key)
	{
		bool res = false;
		if (parameters != null)
		{
			string str = string.Empty;
			if (parameters.TryGetValue(key, out str))
			{
				// Any nonzero stored integer reads as true.
				res = Convert.ToBoolean(int.Parse(str));
			}
		}
		return res;
	}
}
