using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A campaign quest as the player builds it (France on tiles 42-65 around its capital on 43, England around 276),
// driven by the player's taps and button messages.
public class MapTests : GameTest
{
	static Troop TroopOn(int tile)
	{
		return Tile(tile).GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
	}

	static InGameUI UI
	{
		get { return Game.Instance.InGameUI; }
	}

	// The hero on 44 walks to 46.
	Troop MoveHero()
	{
		// Taken before the taps, as tile 44 is empty after the walk.
		Troop hero = TroopOn(44);
		Play("tap 44");
		Play("tap 46");
		EngineHost.Run(2f);
		return hero;
	}

	[Fact]
	public void EnteringAQuestRegistersItsUnitsAndStartsTheFirstTurn()
	{
		LoadQuest("C-0-2");

		Game game = Game.Instance;
		Assert.IsType<CampaignGame>(game);
		Assert.Null(game.GetComponent<OfflineMultiplayerGame>());
		Assert.Equal(7, game.Players[1].AllUnits.Count);
		Assert.Equal(7, game.Players[2].AllUnits.Count);
		Assert.All(game.Players[1].AllUnits, unit => Assert.True(unit.HealthBar != null && unit.Banner != null));
		Assert.Equal("Town_France(Clone)", game.Players[1].Capital.name);
		Assert.Equal(4, game.Players[1].Gold);
		Assert.Equal(0, game.Players[2].Gold);
		Assert.True(UI.m_turnPanel.gameObject.activeSelf);
		Vector3 camera = game.m_mainCamera.transform.position, hero = Tile(44).transform.position;
		// Only x and z are compared, since the camera sits above the map.
		Assert.True(Mathf.Abs(camera.x - hero.x) < 0.5f && Mathf.Abs(camera.z - hero.z) < 0.5f);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TappingAUnitOrATileShowsItInTheInfoPanel()
	{
		LoadQuest("C-0-2");

		Play("tap 24");
		Assert.Equal(TroopOn(24), UI.m_infoPanel.m_unit);
		Assert.Equal("game_label_Archer", UI.m_infoPanel.m_name.text);
		Play("tap 68");
		Assert.Null(UI.m_infoPanel.m_unit);
		Assert.Equal("game_label_Woods", UI.m_infoPanel.m_name.text);
		Assert.True(UI.m_infoPanel.m_isOpen);
	}

	// A peasant garrisoned in the watch tower (the third entry on 42) or the farm (the only one on 46) it built; then the
	// archer on 24, in no building.
	[Theory]
	[InlineData(42, 42, "Create2", "Garrisoned: +75% defense")]
	[InlineData(63, 46, "Create0", "Garrisoned: +25% defense")]
	public void TheInfoPanelShowsTheGarrisonBonusOfTheTroopsBuilding(int peasant, int tile, string entry, string garrison)
	{
		LoadQuest("C-0-2");
		// Five wood, enough to pay for the building.
		Game.Instance.Players[1].Wood = 5;
		// The peasant is moved onto the tile where it builds.
		TroopOn(peasant).LinkWith(Tile(tile));

		Play("tap " + tile, "tap " + tile, "send Btn5-Build OnClick", "send " + entry + " OnClick", "tap " + tile);
		Assert.Equal(garrison, UI.m_infoPanel.m_desc[6].text);
		Play("tap 24");
		// An empty line when the troop is in no building.
		Assert.Equal("", UI.m_infoPanel.m_desc[6].text);
	}

	[Fact]
	public void AMovedTroopWalksToTheTappedTileAndOffersItsActions()
	{
		LoadQuest("C-0-2");
		Troop hero = TroopOn(44);

		Play("tap 44");
		Assert.True(Tile(46).IsVisible);
		Play("tap 46");
		Assert.Equal(Tile(46), hero.node);
		// The troop's node changes at the tap, but its body walks there over the two seconds run
		// next.
		Assert.NotEqual(Tile(46).transform.position, hero.transform.position);
		EngineHost.Run(2f);

		Assert.Equal(Tile(46).transform.position, hero.transform.position);
		// actualNode holds the tile's name, not the tile.
		Assert.Equal("Tile46", hero.actualNode);
		Assert.NotEqual(hero.MaxMoves, hero.MovesLeft);
		Assert.True(UI.m_actionPrompt.m_isOpen);
		Assert.Empty(Errors);
	}

	// With an enemy pikeman beside the hero on 45: out of reach, the own pikeman's tile, the enemy's, the impassable peak.
	[Theory]
	[InlineData(100)]
	[InlineData(64)]
	[InlineData(45)]
	[InlineData(70)]
	public void ATileOutOfReachOrTakenIsRefused(int target)
	{
		LoadQuest("C-0-2");
		// The enemy pikeman from 255 stands on 45, beside the hero.
		TroopOn(255).LinkWith(Tile(45));
		Troop hero = TroopOn(44);

		Play("tap 44");
		Play("tap " + target);
		EngineHost.Run(2f);

		// Every refused target leaves the hero on 44 with no action prompt.
		Assert.Equal(Tile(44), hero.node);
		Assert.False(UI.m_actionPrompt.m_isOpen);
	}

	// The peasant on 42 has two moves; the tile between it and 40 holds a friend (passed) or an enemy (blocking).
	[Theory]
	[InlineData(64, true)]
	[InlineData(255, false)]
	public void OnlyOtherTeamsBlockThePath(int blocker, bool passes)
	{
		LoadQuest("C-0-2");
		// The blocker is set on 41, the only tile between 42 and 40 for the test's path.
		TroopOn(blocker).LinkWith(Tile(41));
		Troop peasant = TroopOn(42);

		Play("tap 42");
		Play("tap 40");
		EngineHost.Run(2f);

		Assert.Equal(passes ? Tile(40) : Tile(42), peasant.node);
	}

	// The hero (three moves) on 124: a plain (1), woods (2), the river (4), over the bridge on 145, across the river
	// beside it (four moves by the bridge).
	[Theory]
	[InlineData(125, true)]
	[InlineData(103, true)]
	[InlineData(144, false)]
	[InlineData(165, true)]
	[InlineData(164, false)]
	public void ReachDependsOnTheTerrainsMoveCost(int target, bool reachable)
	{
		LoadQuest("C-0-2");
		Troop hero = TroopOn(44);
		// From 124 the hero's three moves meet the plain, the woods, the river and the bridge.
		hero.LinkWith(Tile(124));

		// The reachable tiles are computed without moving, so no frames run.
		Assert.Equal(reachable, hero.GetPathableNodes().Contains(Tile(target)));
	}

	// A range of three from the hero on 44 holds every tile three steps off (33 on the map, 47, 102 and 105 among
	// them); asked for friends alone, the tiles beside it that hold one.
	[Fact]
	public void ARangeHoldsEveryTileWithinItsStepsAndWhatIsAskedFor()
	{
		LoadQuest("C-0-2");

		List<TileNode> range = TroopOn(44).GetAllNodesInRange(3);
		Assert.Equal(33, range.Count);
		Assert.True(range.Contains(Tile(47)) && range.Contains(Tile(102)) && range.Contains(Tile(105)));
		// The list starts with the hero's own tile and then keeps this order.
		List<TileNode> friends = Tile(44).GetNodesInRange(1, TileNode.TileType.LandUnit, 1, true, false, false);
		Assert.Equal("Tile44 Tile24 Tile43 Tile63 Tile64", string.Join(" ", friends.ConvertAll(tile => tile.name)));
	}

	// From the capital's tile, which holds no troop, the friends beside it are found, moving first or only reaching.
	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void ASearchFromATileWithoutATroopFindsTheTroopsBesideIt(int moveRange)
	{
		LoadQuest("C-0-2");

		Assert.Contains(Tile(44), Tile(43).GetUnitsInRange(moveRange, 1, TileNode.TileType.LandUnit, 1, true, true, false));
	}

	// An AI troop (two moves) spends the path's cost; a path beyond its moves is refused.
	[Theory]
	[InlineData(235, true, 1)]
	[InlineData(215, true, 0)]
	[InlineData(195, false, 2)]
	public void AnAITroopSpendsItsMovesOnThePath(int target, bool moved, int movesLeft)
	{
		LoadQuest("C-0-2");
		Troop pikeman = TroopOn(255);
		pikeman.prevNode = pikeman.node;

		// With two moves, 235 costs 1 and leaves 1, and 215 costs 2 and leaves 0. 195 costs more,
		// so the move is refused and both moves remain.
		Assert.Equal(moved, Game.Instance.MoveTroop(pikeman, Tile(target)));
		Assert.Equal(movesLeft, pikeman.MovesLeft);
	}

	// A tapped tile above the middle of the screen (84, two rows above the hero's 44) brings the camera towards it.
	[Fact]
	public void TappingATileAboveTheScreensMiddleMovesTheCamera()
	{
		LoadQuest("C-0-2");
		Camera camera = Game.Instance.m_mainCamera;
		float z = camera.transform.position.z;

		Play("tap 84");
		EngineHost.Run(1f);

		// At least half a unit towards the tapped row.
		Assert.True(camera.transform.position.z > z + 0.5f);
	}

	[Fact]
	public void DoneEndsTheUnitsActionAndSavesTheGame()
	{
		LoadQuest("C-0-2");
		Troop hero = MoveHero();

		Play("send Btn0-Done OnClick");

		Assert.True(hero.IsTurnComplete);
		Assert.False(UI.m_actionPrompt.m_isOpen);
		// The game saves as JSON text under the "Data" key.
		string save = PlayerPrefs.GetString("Data");
		Assert.Contains("\"savedMap\":\"C-0-2\"", save);
		Assert.Contains("\"node\":\"Tile46\"", save);
		Assert.Empty(Errors);
	}

	[Fact]
	public void UndoPutsTheTroopBackOnItsTile()
	{
		LoadQuest("C-0-2");
		Troop hero = MoveHero();

		Play("send Btn8-Undo OnClick");

		Assert.Equal(Tile(44), hero.node);
		Assert.Equal(Tile(44).transform.position, hero.transform.position);
		Assert.Empty(Tile(46).units);
		Assert.False(hero.IsTurnComplete);
		Assert.IsType<ShowingMoveTiles>(Game.Instance.GetControllerState());
	}

	[Fact]
	public void NextIdleUnitInfoLayerPanAndZoom()
	{
		LoadQuest("C-0-2");
		MoveHero();
		Play("send Btn0-Done OnClick");
		Camera camera = Game.Instance.m_mainCamera;

		Play("send Btn-NextUnit OnClick");
		// The hero's turn is done, so the next idle unit is the peasant on 42.
		Assert.Equal(Tile(42), Game.Instance.TileInCursor);
		Assert.Equal(TroopOn(42), UI.m_infoPanel.m_unit);
		Play("send Btn-InfoLayer OnClick");
		Assert.Null(UI.m_infoPanel.m_unit);
		Assert.Equal(Tile(42), UI.m_infoPanel.m_tile);
		EngineHost.Run(1f);
		float x = camera.transform.position.x;
		Play("drag 100 0");
		Play("pinch 200");
		EngineHost.Run(1f);
		// A 100-pixel drag moves the camera more than a unit to the left; the pinch brings the
		// orthographic size under 5.
		Assert.True(camera.transform.position.x < x - 1f);
		Assert.True(camera.orthographicSize < 5f);
	}

	[Fact]
	public void TheStrategyPanelsPauseTheGameAndThePausePanelResumesIt()
	{
		LoadQuest("C-0-2");

		Play("send Btn-Strategy OnClick");
		Assert.True(Game.IsPaused);
		Play("send Btn2-Goal OnClick");
		Play("send Btn4-Scores OnClick");
		Play("send Btn3-Review OnClick");
		Assert.Equal("game_label_captureTheEnemyCapital", UI.m_goalPanel.m_message.text);
		Assert.Equal("0", UI.m_scoringPanel.m_kills1.text);
		Assert.Equal("game_label_France", UI.m_reviewPanel.m_factionLabel.text);
		Play("send StrategyPanel/Btn-Close OnClick");
		Assert.False(Game.IsPaused);

		// The application's pause is what opens the pause panel that holds Help and Resume.
		Play("send InGameUI OnApplicationPause true");
		Play("send Btn2-Help OnClick");
		Assert.True(Game.IsPaused && UI.m_helpUI.m_isOpen);
		Play("send Btn0-Resume OnClick");
		Assert.False(Game.IsPaused);
		// Resuming brings time back to normal speed, as well as clearing the flag.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData("Btn0-MainMenu")]
	[InlineData("Btn1-Quit")]
	public void LeavingAQuestMarksTheGameClosedCorrectly(string button)
	{
		// C-1-3: a quest of the second campaign.
		LoadQuest("C-1-3");
		Play("send Btn-Strategy OnClick");
		Play("send Btn6-Quit OnClick");
		EngineHost.Run(1f);

		Play("send " + button + " OnClick");

		Assert.Equal(1, PlayerPrefs.GetInt("GameClosedCorrectly"));
		if (button == "Btn1-Quit")
		{
			Assert.True(EngineHost.QuitRequested);
		}
		else
		{
			Assert.Equal("Loader", Application.loadedLevelName);
			// The main menu goes through the Loader scene, which then loads what
			// SceneControl.toLoad names.
			Assert.Equal("TitleAndroid", SceneControl.toLoad);
			Assert.Equal(1f, Time.timeScale);	// the title's menus run
		}
	}
}
