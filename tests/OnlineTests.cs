// Online play: two players, the test's own game and a second player process, meet in the loopback room and
// see each other's moves; the rules of the messages: each of the opponent's actions played on this side, the queue's
// order and the maps' acks, the lobby's messages, a lost connection.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
	/// <summary>
	/// Unlike the base Play, lines are not split at '|'.
	/// </summary>
	static string Play(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
		{
			Commands.Execute(line, output);
		}
		return output.ToString();
	}

	// The other player: the built player in a process of its own on the same room port, fed its commands on standard
	// input; what it prints is kept.
	sealed class OtherPlayer : IDisposable
	{
		readonly Process m_process;
		readonly StringBuilder m_output = new StringBuilder();
		bool m_quit;
		/// <summary>
		/// Its own PlayerPrefs file, so the two players never share a save.
		/// </summary>
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "broadsword-other-" + Guid.NewGuid() + ".json");

		public OtherPlayer(int port)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.Environment["BROADSWORD_ROOM_PORT"] = port.ToString();
			start.Environment["BROADSWORD_PREFS"] = m_prefs;
			m_process = Process.Start(start);
			// Output arrives on another thread; at the end of the stream Data is null, and only a
			// line break is added.
			m_process.OutputDataReceived += (sender, line) => { lock (m_output) m_output.AppendLine(line.Data); };
			m_process.BeginOutputReadLine();
		}

		public void Do(params string[] lines)
		{
			// After Quit standard input is closed, and writing to it would throw.
			if (m_quit)
			{
				return;
			}
			foreach (string line in lines)
			{
				m_process.StandardInput.WriteLine(line);
			}
			m_process.StandardInput.Flush();
		}

		public bool Printed(string text)
		{
			return Output.Contains(text);
		}

		public string Output
		{
			get { lock (m_output) return m_output.ToString(); }
		}

		public bool Ended { get { return m_process.HasExited; } }

		public void Quit()
		{
			m_quit = true;
			m_process.StandardInput.Close();
		}

		public void Dispose()
		{
			if (!m_process.HasExited)
			{
				m_process.Kill();
			}
			// The process must have exited before its prefs file is deleted.
			m_process.WaitForExit();
			File.Delete(m_prefs);
		}
	}

	// Both players run their frames (the other a tenth of a second a command) until the condition holds.
	static void Until(OtherPlayer other, Func<bool> condition, string what)
	{
		// Sixty seconds at most. The condition is checked once more, so it may become true after
		// the last frame, and a failure shows what the other printed.
		for (DateTime end = DateTime.Now.AddSeconds(60); !condition() && DateTime.Now < end; Thread.Sleep(20))
		{
			EngineHost.Step();
			// Each frame here lets the other player run a tenth of a second, so both sides keep
			// moving.
			other.Do("wait 0.1");
		}
		Assert.True(condition(), what + "; the other player printed:\n" + other.Output);
	}

	// This test's game invites, the other player takes the invitation from its inbox; the host's settings reach
	// the other, it gets ready (checked on the host), the host starts, both play the same map, each side's moves and end of turn are played on
	// the other, and the other's leaving ends the game for this side.
	[Fact]
	public void TwoPlayersMeetInARoomAndPlayEachOthersMoves()
	{
		// Port 0 makes the system pick a free port; the listener is stopped so the room can bind
		// that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// Set before the title loads, so this side's room uses the same port as the other process.
		Environment.SetEnvironmentVariable("BROADSWORD_ROOM_PORT", port.ToString());
		PlayerPrefs.SetInt("SeasonPassTimeExtended", 1);
		EngineHost.LoadScene("TitleAndroid");
		EngineHost.Run(1f);
		Play("send Multiplayer OnClick", "wait 1", "send Online OnClick", "wait 1", "send InviteFriend OnClick", "wait 1", "send Map/Right OnClick");
		using (OtherPlayer other = new OtherPlayer(port))
		{
			other.Do("send Confirm OnClick", "send Multiplayer OnClick", "wait 1", "send Online OnClick", "wait 1", "send ViewInvites OnClick", "wait 1");
			Until(other, () => MultiplayerMode.Instance.m_isFull, "the room");
			// The other prints its screen only on "show", so it is asked again on every pass.
			Until(other, () => { other.Do("show"); return other.Printed("label Map/Lbl: Heart of Winter"); }, "the host's map on the other side");
			other.Do("send Start OnClick");
			Until(other, () => MultiplayerMode.m_isOppReady, "the other ready");
			Assert.Contains("checkbox Player2Ready: on", Play("show"));
			Play("send Start OnClick");
			Until(other, () => Game.Instance is OnlineMultiplayerGame && !Game.Instance.IsStateInit(), "both maps");
			Assert.Equal("MP_heart_of_winter", Application.loadedLevelName);
			// The first side is drawn. When the other starts, it ends its turn first, so this side
			// can move.
			if (!Game.Instance.CurrentPlayer.IsMe)
			{
				other.Do("wait 2", "send Btn-Strategy OnClick", "wait 1", "send StrategyPanel/Btn0-EndTurn OnClick", "wait 1", "send EndTurnPanel/Btn0-EndTurn OnClick");
				Until(other, () => Game.Instance.CurrentPlayer.IsMe, "the other's end of turn");
			}
			Play("wait 3", "tap 55", "tap 54", "wait 2", "send Btn0-Done OnClick", "send Btn-Strategy OnClick", "wait 1", "send StrategyPanel/Btn0-EndTurn OnClick",
				"wait 1", "send EndTurnPanel/Btn0-EndTurn OnClick");
			Until(other, () => other.Printed("PLAYED EndTurn"), "our move and end of turn played on the other side");
			other.Do("show");
			Until(other, () => other.Printed("Peasant_France(Clone) Peasant team 1 tile Tile54"), "our move shown on the other side");

			// Closing its input is how the other player leaves.
			other.Quit();
			Until(other, () => other.Ended && Game.Instance.InGameUI.m_resultsPanel.m_gameResults != null, "the other leaving");
			Assert.True(Game.Instance.InGameUI.m_resultsPanel.m_gameResults.winner.IsMe);
		}
		Environment.SetEnvironmentVariable("BROADSWORD_ROOM_PORT", null);
	}

	// An online map started as MultiplayerMode starts it (this side Players[1], France, against England); the seed
	// makes the opponent's side first (3) or ours (0). The opponent's messages are handed to the queue by the test.
	static void LoadOnlineMap(int seed)
	{
		Statics.SetGameType(GameType.ONLINE);
		MultiplayerMode.secondPlayerIndex = 1;
		new GameObject("MultiplayerMode").AddComponent<MultiplayerMode>().InitializeGame("online");
		// Set after InitializeGame. Seed 3 gives the first turn to the opponent, 0 to this side.
		MonoRandom.randomSeed = seed;
		EngineHost.Run(1f);
	}

	static void Receive(params string[] messages)
	{
		foreach (string message in messages)
		{
			MPMessageQueue.Enqueue("{\"m_type\":" + message + "}");
		}
	}

	[Fact]
	public void TheFirstTurnWaitsForBothMapsAndMessagesPlayOneAtATimeInOrder()
	{
		LoadOnlineMap(3);
		Receive("\"Move\",\"m_troopTile\":256,\"m_destinationTile\":236");
		EngineHost.Run(2f);
		// The ack goes out before the opponent's map is known to have started; its move stays
		// queued until then.
		Assert.True(MPMessageQueue.didSentAck);
		// England has no income before its first turn begins.
		Assert.Contains("England (England): gold 0, wood 0", Play("show"));
		Assert.Single(MPMessageQueue.m_messageQueue);

		// Once the opponent's map has started too, its turn begins and its moves play, each when the last has arrived.
		Receive("\"ConnectAck\"", "\"Move\",\"m_troopTile\":236,\"m_destinationTile\":216", "\"EndTurn\"");
		Troop peasant = (Troop)Game.Instance.map[256].GetUnitInLevel(TileNode.TileType.LandUnit);
		// Steps until the first of the three messages is taken, or 300 frames pass.
		for (int frame = 0; frame < 300 && MPMessageQueue.m_messageQueue.Count == 3; frame++)
		{
			EngineHost.Step();
		}
		// The first move has fully arrived before the next message is taken.
		Assert.Equal(NaviUnit.getPositionOnTile(Game.Instance.map[236]), peasant.transform.position);
		// The start of England's turn gives it 4 gold and 4 wood.
		Assert.Contains("England (England): gold 4, wood 4", Play("show"));
		EngineHost.Run(5f);
		Assert.Empty(MPMessageQueue.m_messageQueue);
		Assert.Contains("Peasant team 2 tile Tile216", Play("show"));
		Assert.True(Game.Instance.CurrentPlayer.IsMe);
	}

	[Theory]
	[InlineData("Peasant team 2 tile Tile236", "\"Move\",\"m_troopTile\":256,\"m_destinationTile\":236")]
	[InlineData("Peasant team 1 tile Tile42 health 4/10", "\"Move\",\"m_troopTile\":276,\"m_destinationTile\":41", "\"Attack\",\"m_troopTile\":41,\"m_targetTroopTile\":42,\"m_randSeed\":5")]
	[InlineData("supply 2/7", "\"Merge\",\"m_troopTile\":275,\"m_targetTroopTile\":256")]
	[InlineData("Mill team 2 tile Tile273", "\"Move\",\"m_troopTile\":275,\"m_destinationTile\":273", "\"Build\",\"m_troopTile\":273,\"m_resourcePath\":\"Units/Buildings/Mill\"")]
	[InlineData("Pikeman team 2 tile Tile276 health 10/20", "\"Move\",\"m_troopTile\":276,\"m_destinationTile\":277", "\"Train\",\"m_troopTile\":276,\"m_resourcePath\":\"Units/Troops/Pikeman/Pikeman_England\"")]
	[InlineData("Town team 2 tile Tile276 health 60/60", "\"Upgrade\",\"m_troopTile\":276")]
	[InlineData("England (England): gold 100, wood 99,", "\"Move\",\"m_troopTile\":275,\"m_destinationTile\":273", "\"Build\",\"m_troopTile\":273,\"m_resourcePath\":\"Units/Buildings/Mill\"", "\"Salvage\",\"m_troopTile\":273")]
	[InlineData("tech points 5", "\"Research\",\"m_techIndex\":0,\"m_pointsReq\":15,\"m_techUpgradeLevel\":2")]
	[InlineData("England (England): gold 105, wood 105,", "\"Skill\",\"m_troopTile\":276,\"m_skillIndex\":1")]
	[InlineData("label Name: game_label_France", "\"EndTurn\"")]
	public void EachOfTheOpponentsMessagesPlaysAsTheirAction(string shown, params string[] messages)
	{
		LoadOnlineMap(3);
		// The opponent's map has started, so its turn runs and its messages play.
		Receive("\"ConnectAck\"");
		EngineHost.Step();
		BattlePlayer opponent = Game.Instance.Players[2];
		// Enough resources that every build, train, upgrade, research and skill can be paid.
		opponent.Gold = opponent.Wood = 100;
		opponent.TechPoints = 20;
		Receive(messages);
		EngineHost.Run(30f);
		Assert.Empty(MPMessageQueue.m_messageQueue);
		Assert.Contains(shown, Play("show"));
	}

	// The lobby's messages take effect as they arrive: the host's settings, the opponent's faction and readiness, the
	// host's start with its seed, a quick match's start with the first ready side's seed. Before: map 1, goal 1, fog off,
	// the opponent's faction 1, our seed 4. After: map, goal, fog, the opponent's faction, ready, opponent ready, seed
	// (unless a map was drawn with it), the level to load.
	[Theory]
	[InlineData("Client", true, "\"UpdateMatch\",\"m_mapIndex\":3,\"m_factionIndex\":2,\"m_goalIndex\":2,\"m_isFogOn\":true", "3 2 True 2 False False 4 ")]
	[InlineData("Host", false, "\"UpdateMatch\",\"m_mapIndex\":3,\"m_factionIndex\":2,\"m_goalIndex\":2,\"m_isFogOn\":true", "1 1 False 2 False False 4 ")]
	[InlineData("Host", false, "\"ReadyAck\",\"m_factionIndex\":3,\"m_isRdy\":true", "1 1 False 3 False True 4 ")]
	[InlineData("Client", true, "\"Start\",\"m_randSeed\":9", "1 1 False 1 True False 9 MP_bloody_summer")]
	[InlineData("NoHost", false, "\"InitializeQuickAck\",\"m_playerIndex\":1,\"m_factionIndex\":2,\"m_randSeed\":8", "0 0 False 2 False True 8 ")]
	[InlineData("NoHost", true, "\"InitializeQuickAck\",\"m_playerIndex\":1,\"m_factionIndex\":2,\"m_randSeed\":8", "0 0 False 2 True True  MP_NEW_Maze")]
	[InlineData("NoHost", true, "\"InitializeQuickAck\",\"m_playerIndex\":0,\"m_factionIndex\":2,\"m_randSeed\":8", "0 0 False 2 True True  MP_heart_of_winter")]
	public void TheLobbysMessagesTakeEffectAsTheyArrive(string role, bool ready, string message, string state)
	{
		Statics.SetGameType(GameType.ONLINE);
		MultiplayerMode mode = new GameObject("MultiplayerMode").AddComponent<MultiplayerMode>();
		// Back to the settings listed above before the role and the message apply.
		mode.ResetMatchSettings();
		MultiplayerMode.currentPlayerType = (MultiplayerMode.playerType)Enum.Parse(typeof(MultiplayerMode.playerType), role);
		if (role == "NoHost")
		{
			mode.SetAsQuickMatch();
		}
		MultiplayerMode.m_isReady = ready;
		MonoRandom.randomSeed = 4;
		// Emptied, so only a level set by the message shows.
		SceneControl.toLoad = "";
		Receive(message);
		// A quick match with no map chosen draws its map with the seed, so the seed is left out of
		// the comparison then.
		bool drawn = SceneControl.toLoad != "" && MultiplayerMode.currentMapIndex == 0;
		Assert.Equal(state, MultiplayerMode.currentMapIndex + " " + MultiplayerMode.currentGoalIndex + " " + MultiplayerMode.m_isFogEnabled + " "
			+ MultiplayerMode.secondPlayerIndex + " " + MultiplayerMode.m_isReady + " " + MultiplayerMode.m_isOppReady + " "
			+ (drawn ? "" : MonoRandom.randomSeed.ToString()) + " " + SceneControl.toLoad);
	}

	// The connection lost during online play shows the overlay while it retries, then the message, then the title.
	[Fact]
	public void ALostConnectionDuringOnlinePlayReturnsToTheTitle()
	{
		LoadOnlineMap(0);
		PlayGameServices.authenticate();
		string offline = Path.GetTempFileName();
		// Cleared in the finally block, so later tests are not left offline.
		Environment.SetEnvironmentVariable("BROADSWORD_OFFLINE", offline);
		try
		{
			// For the first seconds the overlay shows while the connection retries; the message
			// follows ten seconds later.
			EngineHost.Run(4f);
			Assert.Contains("label Message: title_label_connecting", Play("show"));
			EngineHost.Run(10f);
			Assert.Contains("label Message: title_label_promptNoNetworkConnection", Play("show"));
			Play("send Btn-OK OnClick", "wait 1");
		}
		finally
		{
			Environment.SetEnvironmentVariable("BROADSWORD_OFFLINE", null);
			File.Delete(offline);
		}
		Assert.Equal("Title", Application.loadedLevelName);
	}
}
