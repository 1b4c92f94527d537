// A map's turns as the player builds it, driven by the player's commands: the turn's end and the AI's turn,
// research and hero skills behind the "tech" product, hero abilities, winning and losing,
// the tutorial, the in-game shop and achievements; and the rules they rest on.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TurnTests : GameTest
{
	// Battles without their cut-scene.
	public TurnTests()
	{
		PlayerPrefs.SetInt("S.ShowBattle", 0);
	}

	static Game Game
	{
		get { return Game.Instance; }
	}

	static BattlePlayer France
	{
		get { return Game.Players[1]; }
	}

	static BattlePlayer Enemy
	{
		get { return Game.Players[2]; }
	}

	static InGameUI UI
	{
		get { return Game.InGameUI; }
	}

	static Unit UnitOn(int tile)
	{
		Unit unit = Tile(tile).GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		return unit != null ? unit : Tile(tile).GetUnitInLevel(TileNode.TileType.Building) as Unit;
	}

	// The strategy menu's end turn, through its warning unless it is turned off.
	static void EndTurn()
	{
		Play("send Btn-Strategy OnClick", "send Btn0-EndTurn OnClick");
		if (IsOpen("EndTurnPanel"))
		{
			Play("send EndTurnPanel/Btn0-EndTurn OnClick");
		}
	}

	// The player's unit on the tile selected, its actions opened and the attack aimed at the target.
	static void Attack(int from, int target)
	{
		Play("tap " + from, "tap " + from, "send Btn1-Attack OnClick", "tap " + target, "send Btn4-Fight OnClick", "wait 1");
	}

	// The tech product bought as a test may: approved, then bought in the in-game shop the game opens.
	static void BuyTech()
	{
		GoogleIAB.TestApproveNextPurchase();
		Play("send BuyFullVersionPanel/Btn-Buy OnClick", "wait 1", "send Btn-UnlockTech OnClick", "send Btn-Yes OnClick", "wait 1");
	}

	static void OpenResearch()
	{
		Play("send Btn-Strategy OnClick", "send Btn1-Research OnClick", "wait 1");
	}

	[Fact]
	public void EndingTheTurnPlaysTheAIsTurnAndGivesTheTurnBack()
	{
		LoadQuest("C-0-2");
		Play("send Btn-Strategy OnClick", "send Btn0-EndTurn OnClick");
		Assert.Contains("label Message: title_label_areYouSureEndTurn", Play("show"));

		Play("send EndTurnPanel/Btn0-EndTurn OnClick");
		Assert.Equal(2, Game.CurrentTeam);
		Assert.Equal(7, France.TechPoints);
		Play("wait 60");

		Assert.Equal(1, Game.CurrentTeam);
		Assert.Equal(2, Game.NumTurns);
		Assert.Equal(8, France.Gold);
		Assert.Contains(Enemy.Troops, troop => troop.IsTurnComplete && troop.actualNode != string.Empty);
		Assert.True(Enemy.Buildings.Count > 1 && Enemy.Troops.Count > 6);
		Assert.True(Game.allowInput);
		Assert.Empty(Errors);
	}

	// The warning's "don't show again" stores the choice and the next end of turn goes without it; cancel ends nothing.
	[Fact]
	public void TheEndTurnWarningCanBeCancelledOrTurnedOff()
	{
		LoadQuest("C-0-2");
		Play("send Btn-Strategy OnClick", "send Btn0-EndTurn OnClick", "send EndTurnPanel/Btn2-DontShowAgain OnClick",
			"send EndTurnPanel/Btn1-Cancel OnClick", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("endTurnPanel"));
		Assert.Equal(1, Game.CurrentTeam);

		Play("send Btn-Strategy OnClick", "send Btn0-EndTurn OnClick");
		Assert.False(IsOpen("EndTurnPanel"));
		Assert.Equal(2, Game.CurrentTeam);
	}

	// The ending side gets its tech points and its units' end of turn at once, the next side its income at its start,
	// and its units' sight clears the fog by its capital, up to the map's last fog tile.
	[Fact]
	public void TheEndOfTurnComesBeforeTheNextSidesStart()
	{
		LoadQuest("C-0-2");
		Troop pikeman = (Troop)UnitOn(64);
		pikeman.LinkWith(Tile(43));
		pikeman.Health = 10f;

		Game.EndTurn();
		EngineHost.Step();
		Assert.Equal(7, France.TechPoints);
		Assert.True(pikeman.Health > 10f);
		Assert.Equal(1, Game.NumTurns);
		Assert.Equal(0, Enemy.Gold);
		EngineHost.Run(1.7f);
		Assert.True(Enemy.Gold > 0);
		Assert.False(FogMaker.m_fogState2[FogMaker.m_fog.Length - 1]);
	}

	// An enemy within its reach is the AI's target; an aggressive AI marches on the capital.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheAIAttacksWhatItReachesAndChargesWhenAggressive(bool aggressive)
	{
		LoadQuest("C-0-2");
		((AIPlayer)Enemy).IsAgressive = aggressive;
		Troop archer = (Troop)UnitOn(24);
		if (!aggressive)
		{
			archer.LinkWith(Tile(235));
		}
		Vector3 capital = Tile(43).transform.position;
		float heroDistance = Vector3.Distance(UnitOn(275).transform.position, capital);
		Troop hero = (Troop)UnitOn(275);

		EndTurn();
		Play("wait 60");

		if (aggressive)
		{
			Assert.True(Vector3.Distance(hero.transform.position, capital) < heroDistance - 2f);
		}
		else
		{
			Assert.True(archer == null || archer.Health < archer.MaxHealth);
		}
	}

	// Of two peasants in an archer's reach (its only targets), one with under 30% of its health is finished first.
	[Fact]
	public void TheAIFinishesAWeakenedEnemyFirst()
	{
		LoadQuest("C-0-2");
		foreach (Troop troop in Enemy.Troops.FindAll(troop => troop.Type != UnitType.Archer))
		{
			Game.RemoveUnit(troop);
		}
		Troop healthy = (Troop)UnitOn(42), weak = (Troop)UnitOn(63);
		healthy.LinkWith(Tile(216));
		weak.LinkWith(Tile(217));
		weak.Health = 2f;

		EndTurn();
		Play("wait 60");

		Assert.Equal(10f, healthy.Health);
		Assert.True(weak == null || weak.Health < 2f);
	}

	// In a quest won by killing every troop, an aggressive AI charges what is left of a side without its town and hero.
	[Fact]
	public void TheAIChargesASideWithoutTownOrHero()
	{
		LoadQuest("C-1-0");
		Game.RemoveUnit(France.Capital);
		Game.RemoveUnit(UnitOn(44));

		EndTurn();
		Play("wait 60");

		Assert.Equal(1, Game.CurrentTeam);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ResearchNeedsTheTechProductThenSpendsThePoints()
	{
		LoadQuest("C-0-2");
		France.TechPoints = 30;
		OpenResearch();

		Play("send Btn-Level2 OnClick", "send Btn-Research OnClick");
		Assert.Contains("label Message: game_label_techPromptPurchase", Play("show"));
		Assert.Equal(1, France.TechTree[0].level);
		Assert.Equal(30, France.TechPoints);

		BuyTech();
		Play("send Btn-Level2 OnClick", "send Btn-Research OnClick");
		Assert.Equal(2, France.TechTree[0].level);
		Assert.Equal(15, France.TechPoints);
		Assert.Equal(1, France.Researches);
	}

	[Fact]
	public void AHeroSkillNeedsTheTechProductThenUnlocksTheAbility()
	{
		LoadQuest("C-0-2");
		France.TechPoints = 15;
		OpenResearch();

		Play("send Btn-SkillResearch OnClick");
		Assert.Contains("label Message: game_label_abilityPromptPurchase", Play("show"));
		Assert.False(France.isAbilityUnlock[0]);

		BuyTech();
		Play("send Btn-SkillResearch OnClick", "send Btn-SkillRight OnClick", "send Btn-SkillResearch OnClick");
		Assert.True(France.isAbilityUnlock[0] && France.hasAbility);
		Assert.False(France.isAbilityUnlock[1]);
		Assert.Equal(5, France.TechPoints);
		Assert.Contains("label Message: game_label_need10points", Play("show"));
	}

	// Divine Cause heals the hero's friends within two tiles, not one farther off.
	[Fact]
	public void AnUnlockedAbilityActsOnTheUnitsInItsRange()
	{
		LoadQuest("C-0-2");
		France.isAbilityUnlock[0] = France.hasAbility = true;
		Unit near = UnitOn(24), far = UnitOn(65);
		far.LinkWith(Tile(69));
		near.Health = far.Health = 5f;

		Play("tap 44", "tap 44", "send Btn2-Ability OnClick", "wait 1");
		Assert.Contains("button Ability1 [Name game_label_AbiFranceTitleDivineCause]", Play("show"));
		Assert.DoesNotContain("button Ability2", Play("show"));
		Play("send Ability1 OnClick");

		Assert.Equal(10f, near.Health);
		Assert.Equal(5f, far.Health);
		Assert.True(UnitOn(44).IsTurnComplete);
	}

	// An ability aimed at buildings is offered only on one; on the capital it lowers the cost of its troops.
	[Fact]
	public void ABuildingAbilityActsOnlyFromABuilding()
	{
		LoadQuest("C-0-2");
		France.isAbilityUnlock[3] = France.hasAbility = true;
		Troop hero = (Troop)UnitOn(44), first = France.Capital.CanTrainList[0];
		hero.LinkWith(Tile(43));
		hero.DoAction(3);
		Assert.Equal(Mathf.CeilToInt(first.GoldCost * 0.75f), first.CurGoldCost);

		hero.LinkWith(Tile(44));
		Play("tap 44", "tap 44", "send Btn2-Ability OnClick", "wait 1");
		Assert.Matches("button Ability4 .* \\(disabled\\)\n", Play("show"));
	}

	// England's hero: Intimidation weakens the enemy in its reach and not the hero; The Giver on the capital gives five
	// gold and five wood, a blacksmith beside it or not.
	[Fact]
	public void EnglandsHeroIntimidatesOnlyTheEnemyAndGivesOnItsCapital()
	{
		LoadQuest("C-1-0");
		BattlePlayer england = Game.Players[1];
		england.isAbilityUnlock[2] = england.hasAbility = true;
		Troop hero = (Troop)UnitOn(44), pikeman = (Troop)UnitOn(255);
		pikeman.LinkWith(Tile(46));

		Play("tap 44", "tap 44", "send Btn2-Ability OnClick", "wait 1", "send Ability3 OnClick");
		Assert.Equal(3, pikeman.CurAtkDmgMin);
		Assert.Equal(6, hero.CurAtkDmgMin);

		hero.LinkWith(Tile(43));
		Game.SpawnUnit(england, (Unit)Resources.Load("Units/Buildings/Blacksmith/Blacksmith_England", typeof(Unit)), Tile(42));
		int gold = england.Gold;
		hero.DoAction(1);
		Assert.Equal(gold + 5, england.Gold);
	}

	[Fact]
	public void TakingTheEnemyCapitalWinsTheQuestAndContinueOpensTheNext()
	{
		LoadQuest("C-0-2");
		UnitOn(275).LinkWith(Tile(200));
		UnitOn(44).LinkWith(Tile(275));
		UnitOn(276).Health = 1f;

		Attack(275, 276);

		Assert.True(UI.m_resultsPanel.m_isOpen);
		Assert.Equal(France, UI.m_resultsPanel.m_gameResults.winner);
		Assert.Equal(Profile.DONE, Profile.GetCampaign(0).quests[2]);
		Assert.Equal(Profile.NORMAL, Profile.GetCampaign(0).quests[3]);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Data"));
		Play("wait 3", "send Btn0-ShowScores OnClick", "wait 1");
		Assert.Equal("1", UI.m_scoringPanel.m_captures1.text);
		Play("send Btn1-Continue OnClick", "wait 2");
		Assert.Equal("TitleAndroid", Application.loadedLevelName);
	}

	[Fact]
	public void LosingTheCapitalToTheAILosesTheQuest()
	{
		LoadQuest("C-0-2");
		foreach (Troop troop in France.Troops.ToArray())
		{
			Game.RemoveUnit(troop);
		}
		France.Capital.Health = 0.5f;
		UnitOn(275).LinkWith(Tile(62));

		EndTurn();
		Play("wait 30");

		Assert.True(UI.m_resultsPanel.m_isOpen);
		Assert.Equal(Enemy, UI.m_resultsPanel.m_gameResults.winner);
		Assert.False(AIPlayer.canMove);
		Assert.Equal(Profile.LOCKED, Profile.GetCampaign(0).quests[3]);
		Assert.Equal(1, Enemy.Captures);
	}

	// The quest's goal decides which death ends it: France's third quest is won by the capital, England's first by
	// killing every troop.
	[Theory]
	[InlineData("C-0-2", true, false)]
	[InlineData("C-0-2", false, true)]
	[InlineData("C-1-0", true, true)]
	[InlineData("C-1-0", false, false)]
	public void EachGoalEndsOnItsOwnLoss(string level, bool troops, bool ends)
	{
		LoadQuest(level);
		Troop hero = (Troop)UnitOn(44);
		List<Unit> victims = troops ? new List<Unit>(Enemy.Troops.ToArray()) : new List<Unit> { Enemy.Capital };
		foreach (Unit victim in victims)
		{
			victim.Health = 0.1f;
			Game.DoBattle(hero, victim);
		}
		EngineHost.Run(3f);

		Assert.Equal(ends, Game.m_bGameIsDone);
		Assert.Equal(ends, UI.m_resultsPanel.m_isOpen);
	}

	// The third campaign's first quest is won by surviving ten turns.
	[Fact]
	public void SurvivingTheTurnsWinsASurviveQuest()
	{
		LoadQuest("C-2-0");
		foreach (Troop troop in Enemy.Troops.ToArray())
		{
			Game.RemoveUnit(troop);
		}
		PlayerPrefs.SetInt("endTurnPanel", 0);
		for (int turn = 0; turn < 10; turn++)
		{
			Assert.False(UI.m_resultsPanel.m_isOpen);
			EndTurn();
			Play("wait 8");
		}

		Assert.True(UI.m_resultsPanel.m_isOpen);
		Assert.Equal(Profile.DONE, Profile.GetCampaign(2).quests[0]);
	}

	// A hot-seat match whose goal is the hero: its hero's death ends it, not its town's.
	[Fact]
	public void AHotSeatHeroMatchEndsWithTheHero()
	{
		Lobby lobby = new GameObject("LobbyInfo").AddComponent<Lobby>();
		lobby.m_winCondition = "title_button_captureTheHero";
		lobby.m_myFaction = "France";
		lobby.m_enemyFaction = "England";
		Statics.SetGameType(GameType.OFFLINE_PLAYER);
		EngineHost.LoadScene("MP_bloody_summer");
		EngineHost.Run(1f);
		Troop hero = France.Troops.Find(troop => troop.isHero);

		Enemy.Capital.Health = 0.1f;
		Game.DoBattle(hero, Enemy.Capital);
		EngineHost.Run(12f);
		Assert.False(UI.m_resultsPanel.m_isOpen);
		Troop enemyHero = Enemy.Troops.Find(troop => troop.isHero);
		enemyHero.Health = 0.1f;
		Game.DoBattle(hero, enemyHero);
		EngineHost.Run(12f);

		Assert.True(UI.m_resultsPanel.m_isOpen);
		Assert.Contains("label Player: Player 1", Play("show"));
	}

	// Champion mode's goal is at first the hero: the AI plays on without its town, with its peasants (one of them sent
	// to build there) or alone, and gives the turn back.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheAIPlaysOnWithoutItsTown(bool alone)
	{
		OpenTitle();
		Play("send Multiplayer OnClick", "wait 1", "send MultiplayerModeUINew/Champion OnClick", "wait 1", "send Start OnClick", "wait 2");
		Enemy.Capital.Health = 0.1f;
		Game.DoBattle(France.Troops.Find(troop => troop.isHero), Enemy.Capital);
		EngineHost.Run(12f);
		AIPlayer.PeasantTasks[(PeasantTroop)Enemy.Troops.Find(troop => troop.Type == UnitType.Peasant)] = AIPlayer.PeasantTask.BuildTownBuilding;
		foreach (Troop troop in Enemy.Troops.FindAll(troop => alone && !troop.isHero))
		{
			Game.RemoveUnit(troop);
		}

		EndTurn();
		Play("wait 30");

		Assert.Same(France, Game.CurrentPlayer);
		Assert.Equal(alone ? 1 : 3, Enemy.Troops.FindAll(troop => troop.IsTurnComplete).Count);
		Assert.Empty(Errors);
	}

	// Before its eighth step the tutorial lets no tap through; then only the player's own unit, then its moves; the
	// turn cannot end before the tenth.
	[Fact]
	public void TheTutorialGuidesTheFirstQuestStepByStep()
	{
		LoadQuest("C-0-0");
		Assert.Contains("label Message: game_label_mission01line01", Play("show"));
		Play("send Btn2-Continue OnClick", "wait 4", "tap 64");
		Assert.IsNotType<ShowingMoveTiles>(Game.GetControllerState());
		for (int step = 2; step <= 7; step++)
		{
			Play("send Btn2-Continue OnClick", "wait 4");
		}
		Play("tap 276");
		Assert.Contains("label Message: game_label_chooseUnitFromYourFaction", Play("show"));
		Play("send Btn-OK OnClick", "tap 44", "wait 1");
		Assert.Contains("label Message: game_label_mission01line08", Play("show"));
		Play("send Btn2-Continue OnClick", "wait 1", "tap 46", "wait 3");
		Assert.Equal(Tile(46), UnitOn(46).node);
		Assert.Contains("label Message: game_label_mission01line09", Play("show"));

		Play("send Btn2-Continue OnClick", "wait 1", "send Btn0-Done OnClick");
		EndTurn();
		Assert.Contains("label Message: game_label_finishTutorial", Play("show"));
		Assert.Equal(1, Game.CurrentTeam);
	}

	[Fact]
	public void SkippingTheTutorialFreesTheInputAndTheTurn()
	{
		LoadQuest("C-0-0");
		Play("send Btn1-Skip OnClick", "wait 1", "tap 44", "tap 46", "wait 3");
		Assert.Equal(Tile(46), UnitOn(46).node);

		Play("send Btn0-Done OnClick");
		EndTurn();
		Assert.Equal(2, Game.CurrentTeam);
	}

	// Without fog the second quest's tutorial takes the camera to its tiles 1520, 1069 and 1276.
	[Fact]
	public void TheSecondQuestsTutorialShowsItsFarTilesWithoutFog()
	{
		Profile.SetFogOfWarEnabled(true, false);
		LoadQuest("C-0-1");
		for (int step = 1; step <= 4; step++)
		{
			Play("send Btn2-Continue OnClick", "wait 6");
		}
		Play("wait 10");

		Assert.Contains("label Message: game_label_mission02line05", Play("show"));
		Assert.Empty(Errors);
	}

	// The prompt's buy opens the in-game shop; unpaid, a purchase there ends with nothing owned and nothing researched.
	[Fact]
	public void TheInGameShopOpensFromThePromptAndSellsNothingUnpaid()
	{
		LoadQuest("C-0-2");
		France.TechPoints = 30;
		OpenResearch();
		Play("send Btn-Level2 OnClick", "send Btn-Research OnClick", "send BuyFullVersionPanel/Btn-Buy OnClick", "wait 1");
		Assert.True(UI.m_shop.m_isOpen);

		Play("send Btn-UnlockTech OnClick", "send Btn-Yes OnClick", "wait 1");
		Assert.False(Store.OwnsProduct("tech"));
		Assert.True(UI.m_shop.m_isOpen);
		Play("send ShopPanel/Btn-Back OnClick", "wait 1", "send Btn-Level2 OnClick", "send Btn-Research OnClick");
		Assert.Equal(1, France.TechTree[0].level);
	}

	// Signed in, each kill of the French campaign (the capital too) counts for French glory and a quest won in a few days, without a
	// casualty, unlocks its achievements.
	[Fact]
	public void AchievementsAreRecordedWhereTheGameEarnsThem()
	{
		AchievementManager.SignIn();
		LoadQuest("C-0-2");
		UnitOn(275).LinkWith(Tile(200));
		UnitOn(44).LinkWith(Tile(275));
		UnitOn(24).LinkWith(Tile(236));
		UnitOn(256).Health = 0.1f;
		Attack(236, 256);
		UnitOn(276).Health = 0.1f;
		Attack(275, 276);

		AchievementManager.showAchievements();
		string shown = m_log[m_log.Count - 1];
		Assert.Contains("ACHIEVEMENT_ID_IT_BEGINS", shown);
		Assert.Contains("ACHIEVEMENT_ID_SAVING_DAYLIGHT", shown);
		Assert.Contains("ACHIEVEMENT_ID_A_GOOD_BATTLE", shown);
		Assert.Contains("ACHIEVEMENT_ID_FOR_FRENCH_GLORY: 2 steps", shown);
	}
}
