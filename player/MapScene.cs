// The map scenes that the code loads: the fifteen campaign quests (C-<c>-<q>) and the multiplayer and champion maps
// (MultiplayerMode's MP_* and CH_*). One plain layout serves them all, built as a map's scene file held it: a hex grid
// of TileNodes under MapNav (20 x 14, "Tile0" to "Tile279" row by row from the first row, as Statics' spawn points
// assume), the players, for a campaign quest each side's premade units, the Game object with every mode's subclass
// (each keeps itself only in its own mode), InGameUI, the cameras, the battle scene, weather, fog, lighting and sound.
using System;
using UnityEngine;

public static class MapScene
{
	public const int Columns = 20;
	public const int Rows = 14;

	// The grid FogMaker lays its fog on: rows 1.875 apart, tiles sqrt(3)/2 * 2.5 apart, odd rows shifted half a tile.
	public static readonly float TileWidth = Mathf.Sqrt(3f) / 2f * 2.5f;
	public const float RowHeight = 1.875f;

	// The terrain, a line a row from row 0 (tiles 0-19): . plains, f woods, h hills, ^ an impassable peak, ~ river,
	// = bridge, - road; F food and G gold on plains, W wood in woods.
	static readonly string[] Terrain =
	{
		"..........hh........",
		".....G.....h...ff...",
		"......F.ff.......-..",
		".......fWf^.........",
		"...........hh.......",
		"..ff...............f",
		"..f......-..........",
		"~~~~~=~~~~~~~~=~~~~~",
		".........-......f...",
		"f...............ff..",
		".......hh.fWf.......",
		"..........ff..G.....",
		".........^..........",
		"..h..........F......",
	};

	// The premade units of a campaign quest, by tile: the first side's around its capital on tile 43, the second's
	// around its capital on tile 276.
	static readonly int[][] Premade =
	{
		new int[] { 43, 44, 42, 63, 64, 24, 65 },
		new int[] { 276, 275, 277, 256, 255, 257, 254 },
	};
	static readonly string[] PremadeTypes = { "Town", "Hero", "Peasant", "Peasant", "Pikeman", "Archer", "Swordsman" };

	// Each campaign's sides: France against England, England against France, Spain against Spain.
	static readonly Faction[][] CampaignFactions =
	{
		new Faction[] { Faction.France, Faction.England },
		new Faction[] { Faction.England, Faction.France },
		new Faction[] { Faction.Spain, Faction.Spain },
	};

	static readonly string[] MultiplayerMaps = { "bloody_summer", "heart_of_winter", "NEW_Anthell", "NEW_Choice", "NEW_Maze",
		"NEW_TwoRivers", "NEW_Hangman", "NEW_Ambush" };

	public static void Register()
	{
		for (int campaign = 0; campaign < 3; campaign++)
		{
			for (int quest = 0; quest < 5; quest++)
			{
				EngineHost.RegisterScene("C-" + campaign + "-" + quest, Build);
			}
		}
		foreach (string map in MultiplayerMaps)
		{
			EngineHost.RegisterScene("MP_" + map, Build);
			EngineHost.RegisterScene("CH_" + map, Build);
		}
	}

	// France's second quest runs on to the south, as far as the tiles 1069, 1276 and 1520 that its tutorial shows
	// (CampaignGame.Mission02Tutorial05part01..03): plains beyond the common rows.
	static int RowsOf(string level)
	{
		return level == "C-0-1" ? 77 : Rows;
	}

	// Where a tile of the grid stands.
	public static Vector3 TilePosition(int index)
	{
		int row = index / Columns;
		return new Vector3((index % Columns + (row % 2) * 0.5f) * TileWidth, 0f, row * RowHeight);
	}

	// Built in the order the scene's scripts wake and start in: the game before the players and the fog, which need it
	// awake. InGameUI's Start hides every panel: in a campaign quest before the game shows its tutorial; in a multiplayer
	// map after the game has set its players up (it opens the info and menu panels again for hot-seat).
	static void Build()
	{
		string level = Application.loadedLevelName;
		bool campaign = level.StartsWith("C-");
		GameObject gameObject = campaign ? null : new GameObject("Game");
		Transform uiRoot = SceneKit.Child(null, "UI Root").transform;
		UIRoot root = uiRoot.gameObject.AddComponent<UIRoot>();
		Camera uiCamera = SceneKit.Add<Camera>(uiRoot, "Camera");
		GameObject inGameUI = SceneKit.Child(uiRoot, "InGameUI");
		gameObject = gameObject ?? new GameObject("Game");
		Game[] games = { gameObject.AddComponent<CampaignGame>(), gameObject.AddComponent<OfflineMultiplayerGame>(), gameObject.AddComponent<OnlineMultiplayerGame>() };
		InGameUI ui = InGameUIBuilder.Build(inGameUI, gameObject);
		BattlePlayer[] players = { Player<BattlePlayer>("Player 0", 0), Player<BattlePlayer>("Player 1", 1), Player<BattlePlayer>("Player 2", 2) };
		AIPlayer campaignEnemy = Player<AIPlayer>("Player 2 AI", 2);
		AIPlayer champion = Player<AIPlayer>("ChampionPlayer", 2);
		FogMaker fog = SceneKit.Add<FogMaker>(null, "FogMaker");
		fog.m_width = Columns;
		fog.m_length = RowsOf(level);
		fog.m_fogTiles = SceneKit.Child(fog.transform, "FogTile");
		fog.m_fogTiles.AddComponent<Animator>();
		fog.m_fogTiles.SetActive(false);
		MapNav map = Map(RowsOf(level));
		if (campaign)
		{
			PlaceUnits(CampaignFactions[level[2] - '0']);
		}

		LevelTheme theme = SceneKit.Add<LevelTheme>(null, "LevelTheme");
		theme.selectTheme = Themes.Default;
		theme.grass = SceneKit.Child(theme.transform, "Grass");
		WeatherController weather = SceneKit.Add<WeatherController>(null, "Weather");
		weather.theme = theme;
		weather.battleRain = SceneKit.Child(weather.transform, "BattleRain");
		weather.battleRain2 = SceneKit.Child(weather.transform, "BattleRain2");
		weather.battleSnow = SceneKit.Child(weather.transform, "BattleSnow");
		weather.mapRain = SceneKit.Child(weather.transform, "MapRain");
		weather.mapSnow = SceneKit.Child(weather.transform, "MapSnow");
		DynamicLighting sun = SceneKit.Add<DynamicLighting>(null, "Sun");
		sun.gameObject.AddComponent<Light>();
		sun.m_duration = 1f;
		sun.m_speed = 1f;

		GameObject terrain = SceneKit.Child(null, "Terrain");
		terrain.tag = "plane-terrain";
		terrain.layer = LayerMask.NameToLayer("Decal0");
		terrain.AddComponent<Collider>();
		terrain.transform.position = new Vector3(21f, -1f, 20f);
		terrain.transform.localScale = new Vector3(200f, 0.1f, 200f);
		Camera camera = SceneKit.Add<Camera>(null, "Main Camera");
		camera.tag = "MainCamera";
		camera.orthographicSize = 6.5f;
		camera.transform.position = new Vector3(21f, 30f, 12f);
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		GameCamera gameCamera = camera.gameObject.AddComponent<GameCamera>();
		SceneKit.Add<Camera>(camera.transform, "Secondary Camera").gameObject.AddComponent<SecondaryCam>();

		BattleScene battle = SceneKit.Add<BattleScene>(null, "BattleScene");
		SceneKit.Add<Camera>(battle.transform, "Attacker Cam").enabled = false;
		SceneKit.Child(battle.transform, "Defender");
		GameObject music = SceneKit.Child(null, "Music");
		music.AddComponent<AudioSource>().clip = Clip("MapMusic");
		SceneKit.Set(music.AddComponent<StrategyAudioManager>(), "m_winClip", Clip("Win"));
		SceneKit.Set(music.GetComponent<StrategyAudioManager>(), "m_loseClip", Clip("Lose"));
		music.AddComponent<VolumeAdust>();
		VoiceOverManager voiceOver = SceneKit.Add<VoiceOverManager>(null, "VoiceOver");
		foreach (string bank in new string[] { "m_frenchBattleClips", "m_frenchMoveClips", "m_englishClips", "m_spanishClips", "m_germanClips" })
		{
			SceneKit.Set(voiceOver, bank, Clips(bank));
		}
		Soundbank soundbank = SceneKit.Add<Soundbank>(null, "Soundbank");
		soundbank.m_clangingSounds = Clips("Clang", "Clang", "Clang");
		soundbank.m_battleSounds = Clips("Battle");
		soundbank.m_moveSounds = Clips("Move");
		SceneKit.Add<GamepadManager>(null, "GamepadManager");
		SceneKit.Add<FontManager>(null, "FontManager");

		CommandQueue commands = SceneKit.Add<CommandQueue>(null, "CommandQueue");
		CameraMove cameraMove = camera.gameObject.AddComponent<CameraMove>();
		SelectionIndicator marker = SceneKit.Add<SelectionIndicator>(null, "SelectionMarker");
		GameObject cursor = SceneKit.Child(null, "Cursor");
		Transform healthBars = SceneKit.Child(uiRoot, "HealthBars").transform;
		Transform banners = SceneKit.Child(uiRoot, "Banners").transform;
		AudioSource[] sources = Array.ConvertAll(new string[] { "BattleMusic", "ExtraMusic", "Clanging", "SoundSource" },
			name => SceneKit.Add<AudioSource>(gameObject.transform, name));
		AchievementManager achievements = SceneKit.Add<AchievementManager>(null, "AchievementManager");
		SceneKit.Set(SceneKit.Add<ConnectionUtility>(null, "ConnectionUtility"), "m_messagePanel", ui.gameObject.GetComponentInChildren<GenericMessagePanel>(),
			"m_loadingPanel", ui.gameObject.GetComponentInChildren<LoadingOverlayPanel>());
		foreach (Game game in games)
		{
			game.map = map;
			game.useTurns = true;
			game.Players = (BattlePlayer[])players.Clone();
			game.UI = root;
			game.InGameUI = ui;
			game.BattleObject = battle;
			game.Commands = commands;
			game.camMover = cameraMove;
			game.selectionMarker = marker;
			game.m_cursor = cursor;
			game.m_gameCamera = gameCamera;
			game.m_mainCamera = camera;
			game.m_uiCamera = uiCamera;
			game.m_healthBarsParent = healthBars;
			game.m_bannersParent = banners;
			game.BattleMusic = sources[0];
			game.ExtraMusic = sources[1];
			game.Clanging = sources[2];
			game.SoundSource = sources[3];
			game.soundbank = soundbank;
			game.battleClips = Clips("BattleMelee", "BattleSiege", "Cavalry");
			game.achievementManager = achievements;
			SceneKit.Set(game, "m_endTurnPanel", ui.gameObject.GetComponentInChildren<EndTurnPanel>());
		}
		CampaignGame campaignGame = (CampaignGame)games[0];
		campaignGame.player1 = players[1];
		campaignGame.player2 = campaignEnemy;
		SceneKit.Set(campaignGame, "m_tutorialPanel", ui.gameObject.GetComponentInChildren<TutorialPanel2>());
		SceneKit.Set(campaignGame, "m_promptPanel", ui.gameObject.GetComponentInChildren<GenericMessagePanel>());
		// The third campaign's first quest is won by surviving ten turns (CampaignGame's goal texts).
		campaignGame.endureTurnsMode = level == "C-2-0";
		campaignGame.neededTurnsForwin = 10;
		((OfflineMultiplayerGame)games[1]).ChampionPlayer = champion;
		StrategyParts(games[1], ui.m_strategyPanel);
		StrategyParts(games[2], ui.m_strategyPanel);
	}

	// A player of that team: its name tells BattlePlayer.Awake and AIPlayer.Awake which modes keep it.
	static T Player<T>(string name, int team) where T : BattlePlayer
	{
		T player = SceneKit.Add<T>(null, name);
		player.Team = team;
		return player;
	}

	// The tiles (on layer "tile", each with its collider and a renderer that shows it when it is highlighted), a
	// resource's tile with its Food, Gold or Wood child, linked by MapNav when it wakes.
	static MapNav Map(int rows)
	{
		MapNav map = SceneKit.Add<MapNav>(null, "MapNav");
		int layer = LayerMask.NameToLayer("tile");
		map.nodes = new TileNode[Columns * rows];
		for (int i = 0; i < map.nodes.Length; i++)
		{
			char cell = i / Columns < Rows ? Terrain[i / Columns][i % Columns] : '.';
			TileNode tile = SceneKit.Add<TileNode>(map.transform, "Tile" + i);
			tile.gameObject.layer = layer;
			tile.transform.position = TilePosition(i);
			tile.gameObject.AddComponent<Collider>();
			tile.gameObject.AddComponent<MeshRenderer>().enabled = false;
			tile.GetNeighborsHelperRadius = 2.5f;
			tile.Terrain = TerrainOf(cell);
			tile.tileTypeMask = cell == '^' ? TileNode.TileType.Impassible : TileNode.TileType.LandUnit | TileNode.TileType.Building;
			int resource = "FGW".IndexOf(cell);
			if (resource >= 0)
			{
				tile.tileTypeMask |= TileNode.TileType.Resource;
				tile.ResourceIcon = SceneKit.Child(tile.transform, new string[] { "Food", "Gold", "Wood" }[resource]);
			}
			map.nodes[i] = tile;
		}
		return map;
	}

	static TileNode.TerrainType TerrainOf(char cell)
	{
		switch (cell)
		{
			case 'f':
			case 'W':
				return TileNode.TerrainType.Woods;
			case 'h':
			case '^':
				return TileNode.TerrainType.Mountains;
			case '~':
				return TileNode.TerrainType.River;
			case '=':
				return TileNode.TerrainType.Bridge;
			case '-':
				return TileNode.TerrainType.Roads;
			default:
				return TileNode.TerrainType.Plains;
		}
	}

	// Each side's premade units from the prefabs of its faction, on their tiles (Game finds and registers them).
	static void PlaceUnits(Faction[] factions)
	{
		for (int side = 0; side < 2; side++)
		{
			for (int i = 0; i < PremadeTypes.Length; i++)
			{
				string type = PremadeTypes[i];
				string path = (type == "Town" ? "Units/Buildings/" : "Units/Troops/") + type + "/" + type + "_" + factions[side];
				NaviUnit unit = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(path), TilePosition(Premade[side][i]), Quaternion.identity)).GetComponent<NaviUnit>();
				unit.Team = side + 1;
			}
		}
	}

	// The parts of the strategy menu that the multiplayer games lay out again.
	static void StrategyParts(Game game, UI strategy)
	{
		Transform panel = strategy.transform;
		SceneKit.Set(game, "m_strategyPanel", strategy);
		SceneKit.Set(game, "m_bg", panel.Find("BG"));
		SceneKit.Set(game, "m_endTurn", panel.Find("Btn0-EndTurn"));
		SceneKit.Set(game, "m_research", panel.Find("Btn1-Research"));
		SceneKit.Set(game, "m_goal", panel.Find("Btn2-Goal"));
		SceneKit.Set(game, "m_review", panel.Find("Btn3-Review").gameObject);
		SceneKit.Set(game, "m_scores", panel.Find("Btn4-Scores"));
		SceneKit.Set(game, "m_resume", panel.Find("Btn7-Resume"));
	}

	// Blank sounds (there is no audio here), named.
	static AudioClip[] Clips(params string[] names)
	{
		return Array.ConvertAll(names, Clip);
	}

	static AudioClip Clip(string name)
	{
		return (AudioClip)Resources.Load("Sounds/" + name, typeof(AudioClip));
	}
}
