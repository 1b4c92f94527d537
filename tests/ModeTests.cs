// Hot-seat, champion mode and resuming an interrupted game from the title's menus, through the
// player's commands, and the rules they rest on: the start positions, the faction and map locks, the save's round trip.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ModeTests : GameTest
{
	/// <summary>
	/// Each menu gets a second to open before its buttons are sent.
	/// </summary>
	const string ToHotSeat = "send Multiplayer OnClick|wait 1|send Hotseat OnClick|wait 1";
	const string ToChampion = "send Multiplayer OnClick|wait 1|send MultiplayerModeUINew/Champion OnClick|wait 1";
	/// <summary>
	/// The strategy panel's button opens EndTurnPanel, whose own button confirms.
	/// </summary>
	const string EndTurn = "send Btn-Strategy OnClick|send Btn0-EndTurn OnClick|send EndTurnPanel/Btn0-EndTurn OnClick";

	static Game Game
	{
		get { return Game.Instance; }
	}

	// A peasant of the side whose turn it is walks to a free tile in its reach; its action done.
	static void MovePeasant()
	{
		Troop peasant = Game.CurrentPlayer.Troops.Find(troop => troop.Type == UnitType.Peasant && !troop.IsTurnComplete);
		// The last free tile in reach; tiles holding a land unit are skipped.
		TileNode to = peasant.GetPathableNodes().FindLast(tile => tile.GetUnitInLevel(TileNode.TileType.LandUnit) == null);
		Play("tap " + peasant.node.name, "tap " + to.name, "wait 2", "send Btn0-Done OnClick");
		Assert.Equal(to, peasant.node);
	}

	[Theory]
	[InlineData(ToHotSeat, "", "MP_bloody_summer", 43, 276, "France", "England")]
	[InlineData(ToChampion, "send Map/Right OnClick|send Map/Right OnClick|send Map/Right OnClick|send Faction1/Right OnClick",
		"CH_NEW_Choice", 76, 243, "England", "England")]
	public void EachSideStartsWithTownHeroAndTwoPeasantsAtItsSpawnPoint(string menus, string settings, string scene, int town1, int town2,
		string faction1, string faction2)
	{
		OpenTitle();
		Play(menus, settings, "send Start OnClick", "wait 2");

		Assert.Equal(scene, Application.loadedLevelName);
		// Index 0 is unused, so team numbers 1 and 2 index the arrays directly.
		int[] towns = { 0, town1, town2 };
		string[] factions = { null, faction1, faction2 };
		for (int team = 1; team <= 2; team++)
		{
			BattlePlayer side = Game.Players[team];
			TileNode spawn = MapNav.Instance[towns[team]];
			Assert.Equal(factions[team], side.Faction.ToString());
			Assert.Equal(spawn, side.Capital.node);
			Assert.Equal("Town Hero Peasant Peasant", string.Join(" ", side.AllUnits.ConvertAll(unit => unit.Type.ToString())));
			// Each troop stands on the spawn tile or on a tile linked to it.
			Assert.All(side.Troops, troop => Assert.True(troop.node == spawn || Array.IndexOf(spawn.nodeLinks, troop.node) >= 0));
		}
	}

	[Fact]
	public void HotSeatPlayersTakeTurnsOnOneMachine()
	{
		OpenTitle();
		Play(ToHotSeat, "send Goal/Right OnClick", "send FogOfWar OnClick", "send Start OnClick", "wait 2");
		Assert.IsType<OfflineMultiplayerGame>(Game);
		Assert.Equal("title_button_captureTheTown", ((Lobby)UnityEngine.Object.FindObjectOfType(typeof(Lobby))).m_winCondition);
		Assert.True(FogMaker.m_isFogOn);
		// 3 - team gives the other side: 1 gives 2, and 2 gives 1.
		BattlePlayer first = Game.CurrentPlayer, second = Game.Players[3 - first.Team];

		MovePeasant();
		Play(EndTurn, "wait 3");
		Assert.Same(second, Game.CurrentPlayer);
		Assert.True(second.IsMe && !second.IsAI);
		Assert.True(IsOpen("MenuPanel"));
		// The second side's turn opens on its own faction's name.
		Assert.Contains("label Name: game_label_" + second.Faction, Play("show"));
		MovePeasant();
		Play(EndTurn, "wait 3");
		Assert.Same(first, Game.CurrentPlayer);
		Assert.Contains("label Day: Day 2", Play("show"));
	}

	[Fact]
	public void ChampionModesSecondSideIsPlayedByTheAI()
	{
		OpenTitle();
		Play(ToChampion, "send Start OnClick", "wait 2");
		Assert.Equal("CH_bloody_summer", Application.loadedLevelName);
		Assert.Same(Game.Players[1], Game.CurrentPlayer);
		Assert.Equal("ChampionPlayer", Game.Players[2].name);
		Assert.True(Game.Players[2].IsAI);

		// Thirty seconds, so the AI can finish its whole turn.
		Play(EndTurn, "wait 30");
		Assert.Same(Game.Players[1], Game.CurrentPlayer);
		Assert.Equal(2, Game.NumTurns);
		Assert.All(Game.Players[2].Troops, troop => Assert.True(troop.IsTurnComplete));
		Assert.Contains("\"lastTurnPlayer\":2", PlayerPrefs.GetString("Data"));
	}

	// Unpaid, a locked faction sends to the shop and stays locked; only a purchase that the test approves opens it.
	[Theory]
	[InlineData("Faction2/Right", "Hapsburgs", false)]
	[InlineData("Faction1/Left", "Spain", false)]
	[InlineData("Faction1/Left", "Spain", true)]
	public void ALockedFactionSendsToTheShop(string choice, string product, bool approve)
	{
		OpenTitle();
		Play(ToHotSeat, "send " + choice + " OnClick", "send Start OnClick");
		Assert.True(IsOpen("ConfirmationPanel"));
		Play("send Yes OnClick", "wait 1", "send " + product + " OnClick");
		if (approve)
		{
			// The approval covers only the purchase that the next Yes confirms.
			GoogleIAB.TestApproveNextPurchase();
		}
		Play("send Yes OnClick", "send ShopUI/Back OnClick", "wait 1", "send Start OnClick", "wait 2");

		// Unpaid, Start asks again for the locked faction and the title stays.
		Assert.Equal(!approve, IsOpen("ConfirmationPanel"));
		Assert.Equal(approve ? "MP_bloody_summer" : "TitleAndroid", Application.loadedLevelName);
	}

	// The two extra maps are offered only when owned: the last of the list and the map it loads.
	[Theory]
	[InlineData(null, "Two Rivers", "MP_NEW_TwoRivers")]
	[InlineData("facinghills", "Hangman", "MP_NEW_Hangman")]
	[InlineData("fullversion", "Rope a Dope", "MP_NEW_Ambush")]
	public void TheExtraMapsAreOfferedOnlyWhenOwned(string product, string lastMap, string scene)
	{
		if (product != null)
		{
			GoogleIAB.TestApproveNextPurchase();
			Store.Purchase(product);
		}
		OpenTitle();
		// Two steps left from the first map land on the last of the list.
		Play(ToHotSeat, "send Map/Left OnClick", "send Map/Left OnClick");
		// The newline keeps a longer name with the same start from matching.
		Assert.Contains("label Map/Lbl: " + lastMap + "\n", Play("show"));
		Play("send Start OnClick", "wait 2");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	// What a resumed game must bring back: the map, each side's resources, tech, skills and units, the turn, the weather.
	static string State()
	{
		List<string> lines = new List<string>();
		lines.Add(Application.loadedLevelName + " turn " + Game.NumTurns + " " + UnityEngine.Object.FindObjectOfType<WeatherController>().actualWeather);
		for (int team = 1; team <= 2; team++)
		{
			BattlePlayer side = Game.Players[team];
			lines.Add(side.Faction + " " + side.Gold + " " + side.Wood + " " + side.MercenaryPoints + " " + side.TechPoints + " "
				+ string.Join(",", Array.ConvertAll(side.TechTree, tech => tech.level)) + " " + string.Join(",", side.isAbilityUnlock));
			List<string> units = side.AllUnits.ConvertAll(unit => unit.Type + " " + unit.node.name + " " + unit.Health + " " + unit.IsTurnComplete);
			// Sorted, so the order of AllUnits does not count in the comparison.
			units.Sort();
			lines.AddRange(units);
		}
		return string.Join("\n", lines);
	}

	// A game left in the middle of a turn (no Quit, no main menu) is offered on the next run's title and comes back as
	// it was saved; refused, the save is gone.
	[Theory]
	[InlineData("send Campaign OnClick|wait 1|send NewCampaign OnClick|wait 1|send Select OnClick|wait 1|send Quest0 OnClick|wait 1"
		+ "|send Play OnClick|wait 2|send Btn1-Skip OnClick", "Resume")]
	[InlineData(ToChampion + "|send Map/Right OnClick|send Faction1/Right OnClick|send Faction2/Left OnClick|send Start OnClick|wait 2", "Resume")]
	[InlineData(ToChampion + "|send Start OnClick|wait 2", "Discard")]
	public void AGameLeftInTheMiddleIsResumedInTheNextRun(string start, string answer)
	{
		OpenTitle();
		Play(start);
		// Values a new game does not start with, so the comparison shows they came from the save.
		Game.NumTurns = 4;
		Game.Players[1].Gold = 17;
		Game.Players[1].TechTree[2].level = 2;
		Game.Players[1].isAbilityUnlock[1] = true;
		Game.Players[2].Troops[0].Health = 11f;
		UnityEngine.Object.FindObjectOfType<WeatherController>().changeChance = 1f;	// the action done turns it to rain
		MovePeasant();
		string saved = State();
		Assert.Contains(" turn 4 Rain", saved);

		// The prefs file is kept, as on a restart of the program; the statics and engine start
		// over.
		NewRun();
		OpenTitle();
		Assert.True(IsOpen("LoadSavedGamePanel"));
		Play("send " + answer + " OnClick", "wait 2");

		if (answer == "Resume")
		{
			Assert.Equal(saved, State());
		}
		else
		{
			Assert.Equal("", PlayerPrefs.GetString("Data"));
			Assert.Equal("TitleAndroid", Application.loadedLevelName);
		}
	}
}
