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

	readonly string m_prefsFile = Path.Combine(Path.GetTempPath(), "broadsword-test-" + Guid.NewGuid() + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("BROADSWORD_PREFS", m_prefsFile);
		NewRun();
	}

	// What a new run of the program starts from: a fresh engine (PlayerPrefs read again from the file), the game's
	// statics at their first values, the player's scene builders.
	protected static void NewRun()
	{
		EngineHost.Reset();
		if (s_statics.Count == 0)
		{
			foreach (Type type in typeof(Game).Assembly.GetTypes())
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!type.ContainsGenericParameters && !field.IsLiteral && !field.IsInitOnly)
					{
						s_statics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in s_statics)
		{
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
		if (type != null && type.IsGenericType && type.GetGenericArguments().Length == 1 && value is IEnumerable)
		{
			return Activator.CreateInstance(type, value);
		}
		return value;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(m_prefsFile);
	}
}
