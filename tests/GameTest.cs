// The base of the tests: each test starts from a fresh engine, with PlayerPrefs in a file of its own, and builds
// its scenes through the player's builders, as the program does.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string m_prefsFile = Path.Combine(Path.GetTempPath(), "broadsword-test-" + Guid.NewGuid() + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("BROADSWORD_PREFS", m_prefsFile);
		EngineHost.Reset();
		Scenes.Register();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(m_prefsFile);
	}
}
