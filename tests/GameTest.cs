// The base of the tests: each test starts as a new run of the program would, from a fresh engine, with the game's
// static state as it was at the start and PlayerPrefs in a file of its own, and builds its scenes through the player's
// builders, as the program does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	// The game's static fields (its assembly holds the asset stand-ins too) and their first values; a collection's
	// first contents are kept apart, as it may be filled later.
	static readonly List<KeyValuePair<FieldInfo, object>> s_statics = new List<KeyValuePair<FieldInfo, object>>();

	/// <summary>
	/// A file per test, so no test reads what an earlier one saved.
	/// </summary>
	readonly string m_prefsFile = Path.Combine(Path.GetTempPath(), "broadsword-test-" + Guid.NewGuid() + ".json");

	// The lines the game logs during the test.
	protected readonly List<string> m_log = new List<string>();

	protected GameTest()
	{
		// Set before NewRun, so the fresh engine reads and writes PlayerPrefs in this test's file.
		Environment.SetEnvironmentVariable("BROADSWORD_PREFS", m_prefsFile);
		EngineHost.LogHandler = m_log.Add;
		NewRun();
	}

	protected List<string> Errors
	{
		get { return m_log.FindAll(line => line.StartsWith("Error")); }
	}

	// The player's commands, one a line or several split by '|'; what they print.
	protected static string Play(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in string.Join("|", lines).Split('|'))
		{
			Commands.Execute(line, output);
		}
		return output.ToString();
	}

	// The title as the program opens it; the season's one-time message already seen unless asked.
	protected static void OpenTitle(bool seasonMessageSeen = true)
	{
		if (seasonMessageSeen)
		{
			PlayerPrefs.SetInt("SeasonPassTimeExtended", 1);
		}
		EngineHost.LoadScene("TitleAndroid");
		EngineHost.Run(1f);
	}

	// A campaign quest ("C-0-2") as the menus start it (the profile loaded, then what CampaignDescUI.OnPlayButton
	// sets), and its first second.
	protected static void LoadQuest(string level)
	{
		// "C-0-2": characters 2 and 4 are campaign 0 and quest 2; each must be a single digit.
		int campaign = level[2] - '0', quest = level[4] - '0';
		Profile.Initialize();
		Statics.SetGameType(GameType.Campaign);
		Statics.SetCampaignSettings(campaign, quest);
		// For example, C-1-3 gives camera index 8.
		Statics.SetCurrentCameraIndex(5 * campaign + quest);
		EngineHost.LoadScene(level);
		EngineHost.Run(1f);
	}

	protected static TileNode Tile(int index)
	{
		return MapNav.Instance[index];
	}

	protected static bool IsOpen(string panel)
	{
		return ScreenText.FindObject(panel).GetComponent<UI>().m_isOpen;
	}

	// What a new run of the program starts from: a fresh engine (PlayerPrefs read again from the file), the game's
	// statics at their first values, the player's scene builders.
	protected static void NewRun()
	{
		EngineHost.Reset();
		// The first values are read once, by the first test, before any game code ran. Later runs
		// only set them back.
		if (s_statics.Count == 0)
		{
			foreach (Type type in typeof(Game).Assembly.GetTypes())
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Statics of open generic types cannot be read without type arguments.
					// Constants and readonly fields are left out, as they are not set back.
					if (!type.ContainsGenericParameters && !field.IsLiteral && !field.IsInitOnly)
					{
						s_statics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in s_statics)
		{
			// Copied again on every run, so a list filled in one test is never the next test's
			// first value.
			first.Key.SetValue(null, Copy(first.Value));
		}
		Scenes.Register();
	}

	// A new collection with the same items; any other value as it is.
	static object Copy(object value)
	{
		if (value is Array)
		{
			return ((Array)value).Clone();
		}
		Type type = value != null ? value.GetType() : null;
		// A one-argument generic collection, such as a List<T>, is rebuilt through the constructor
		// that takes its items. A Dictionary has two arguments and is kept as it is.
		if (type != null && type.IsGenericType && type.GetGenericArguments().Length == 1 && value is IEnumerable)
		{
			return Activator.CreateInstance(type, value);
		}
		return value;
	}

	public void Dispose()
	{
		// The engine is reset first, so nothing is still using the prefs file when it is deleted.
		EngineHost.Reset();
		File.Delete(m_prefsFile);
	}
}
