using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Battles, merging, building, training, upgrading and salvaging in a campaign quest as the player builds it (France
// around its capital on 43, England around 276), driven by the player's taps and button messages.
public class BattleTests : GameTest
{
	public BattleTests()
	{
		// xUnit builds a new instance for each test, so every test starts from a freshly loaded
		// quest.
		LoadQuest("C-0-2");
	}

	/// <summary>
	/// Null when the tile's land-unit level is empty or holds no Troop. The tests use this to see
	/// that a troop fell or moved away.
	/// </summary>
	static Troop TroopOn(int tile)
	{
		return Tile(tile).GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
	}

	static Building BuildingOn(int tile)
	{
		return Tile(tile).GetUnitInLevel(TileNode.TileType.Building) as Building;
	}

	static BattlePlayer France
	{
		get { return Game.Instance.Players[1]; }
	}

	static InGameUI UI
	{
		get { return Game.Instance.InGameUI; }
	}

	// The troop on the tile picked (a second tap on it brings its actions), then the action's button.
	static void Act(int tile, string button)
	{
		Play("tap " + tile, "tap " + tile, "send " + button + " OnClick");
	}

	/// <summary>
	/// The target's tile is tapped while the attack is chosen, then the battle prompt's Btn4-Fight
	/// starts the fight.
	/// </summary>
	static void Attack(int from, int target)
	{
		Act(from, "Btn1-Attack");
		Play("tap " + target, "send Btn4-Fight OnClick");
	}

	// Presses the create panel's entry of that unit or building.
	static void Create(string name)
	{
		foreach (GameObject widget in UI.m_createUnitPrompt.m_widgets)
		{
			if (widget.activeSelf && widget.GetComponent<CreateUnitEntry>().m_name.text == Localization.Localize("game_label_" + name))
			{
				Play("send " + widget.name + " OnClick");
			}
		}
	}

	/// <summary>
	/// The wait lets the other players take their turns. The assertion checks that the turn has
	/// come back to team 1.
	/// </summary>
	static void EndTurn()
	{
		Play("send Btn-Strategy OnClick", "send Btn0-EndTurn OnClick", "send EndTurnPanel/Btn0-EndTurn OnClick", "wait 40");
		Assert.Equal(1, Game.Instance.CurrentTeam);
	}

	[Fact]
	public void AnAttackIsConfirmedFoughtWithTheRepliesAndSaved()
	{
		Troop hero = TroopOn(44), pikeman = TroopOn(255);
		pikeman.LinkWith(Tile(45));

		Act(44, "Btn1-Attack");
		Assert.True(Tile(45).IsVisible);
		Assert.False(Tile(46).IsVisible);
		// The tap opens the battle prompt. Btn5-Fight only closes it: the attack stays chosen, as
		// the tile stays lit, and Btn4-Fight then starts the fight.
		Play("tap 45");
		Assert.True(UI.m_battlePrompt.m_isOpen);
		Assert.Equal("game_label_theOddsFavorUsSire", UI.m_battlePrompt.m_descPrediction.text);
		Play("send Btn5-Fight OnClick");
		Assert.False(UI.m_battlePrompt.m_isOpen);
		Assert.True(Tile(45).IsVisible);
		// After one frame the battle scene is on: its health panel and skip button are shown, and
		// the top panel is hidden.
		Play("tap 45", "send Btn4-Fight OnClick", "wait 1");
		Assert.True(UI.m_healthPanel2.m_isOpen && UI.m_skipBattle.m_isOpen);
		Assert.False(UI.m_topPanel.m_isOpen);
		Play("wait 10");

		Assert.True(pikeman.Health < 20f && hero.Health < 30f);
		Assert.True(hero.IsTurnComplete);
		Assert.True(UI.m_topPanel.m_isOpen && UI.m_menuPanel.m_isOpen);
		Assert.False(UI.m_healthPanel2.m_isOpen || UI.m_skipBattle.m_isOpen);
		Assert.IsType<SelectingUnit>(Game.Instance.GetControllerState());
		// The save already holds the pikeman's health after the battle.
		Assert.Contains("\"health\":\"" + pikeman.Health, PlayerPrefs.GetString("Data"));
		Assert.Empty(Errors);
	}

	// The hero strikes the pikeman on 45 (which replies, or falls), our pikeman on 64 strikes it and falls to its reply,
	// the archer on 24 shoots it (no reply), the hero strikes the enemy's capital moved to 23 (no reply; marked damaged).
	[Theory]
	[InlineData(44, 45, 30f, 20f, true)]
	[InlineData(44, 45, 30f, 1f, false)]
	[InlineData(64, 45, 0.5f, 20f, true)]
	[InlineData(24, 45, 15f, 20f, false)]
	[InlineData(44, 23, 30f, 20f, false)]
	public void TheDefenderRepliesIfItIsATroopStandingAndNotShot(int from, int target, float health, float defenderHealth, bool replies)
	{
		Troop attacker = TroopOn(from), pikeman = TroopOn(255);
		Building capital = Game.Instance.Players[2].Capital;
		attacker.Health = health;
		pikeman.LinkWith(Tile(45));
		pikeman.Health = defenderHealth;
		capital.LinkWith(Tile(23));
		// The capital moved to 23 is the target only in the last row. The pikeman on 45 is the
		// target in all the others.
		Unit defender = target == 23 ? (Unit)capital : pikeman;
		float before = defender.Health;

		Attack(from, target);
		Play("wait 12");

		Assert.Equal(replies, attacker.Health < health);
		Assert.True(defender.Health < before);
		// A side at 1 health or less is expected to fall, to the blow or to the reply.
		bool defenderDies = defenderHealth <= 1f, attackerDies = health <= 1f;
		Assert.Equal(defenderDies, TroopOn(45) == null);
		Assert.Equal(attackerDies, TroopOn(from) == null);
		Assert.Equal(defenderDies, !Game.Instance.Players[2].AllUnits.Contains(pikeman));
		Assert.Equal(attackerDies, !France.AllUnits.Contains(attacker));
		// France's supply of 6 loses one only when its attacker falls.
		Assert.Equal(6 - (attackerDies ? 1 : 0), France.Supply);
		Assert.Equal(defenderDies ? 1 : 0, France.Kills);
		Assert.Equal(attackerDies ? 1 : 0, Game.Instance.Players[2].Kills);
		Assert.Equal(target == 23, capital.NumDamageFx > 0);
	}

	// A swordsman striking a pikeman (a quarter more) for 8 less its defense of 3, on plains (100, 101), woods (102),
	// hills (91), the river (140), the pikeman's own town (276), or at half its health.
	[Theory]
	[InlineData(100, 101, 20f, 6.25f)]
	[InlineData(100, 102, 20f, 4.6875f)]
	[InlineData(91, 101, 20f, 7.8125f)]
	[InlineData(100, 140, 20f, 7.8125f)]
	[InlineData(100, 276, 20f, 4.6875f)]
	[InlineData(100, 101, 10f, 3.125f)]
	public void DamageFollowsTheUnitsTheTerrainAndTheAttackersHealth(int from, int target, float health, float damage)
	{
		Troop swordsman = TroopOn(65), pikeman = TroopOn(255);
		swordsman.LinkWith(Tile(from));
		pikeman.LinkWith(Tile(target));
		// With the minimum and maximum equal, the damage has no random part.
		swordsman.CurAtkDmgMin = swordsman.CurAtkDmgMax = 8;
		swordsman.Health = health;

		// On plains the damage is (8 - 3) × 1.25 = 6.25. Woods and the town take a quarter off
		// (4.6875). Hills under the attacker or the river under the target add a quarter (7.8125).
		// Half health halves it (3.125).
		Assert.Equal(damage, swordsman.GetDamageTo(pikeman), 3);
	}

	// A defend buff guards the troop that has it when struck, not when it strikes: 8 less a defense of 3, or of 6 when
	// doubled, a quarter more against the pikeman; the battle prompt foresees the pikeman at 5 health felled only unbuffed.
	[Theory]
	[InlineData(true, 6.25f)]
	[InlineData(false, 2.5f)]
	public void ADefendBuffGuardsOnlyTheDefender(bool attackerBuffed, float damage)
	{
		Troop swordsman = TroopOn(65), pikeman = TroopOn(255);
		swordsman.LinkWith(Tile(100));
		pikeman.LinkWith(Tile(101));
		swordsman.CurAtkDmgMin = swordsman.CurAtkDmgMax = 8;
		(attackerBuffed ? swordsman : pikeman).defendBuffBonus = 1f;

		// The attacker's buff changes nothing: 6.25. The pikeman's buff doubles its defense: (8 -
		// 6) × 1.25 = 2.5.
		Assert.Equal(damage, swordsman.GetDamageTo(pikeman), 3);
		pikeman.Health = 5;
		Act(100, "Btn1-Attack");
		Play("tap 101");
		// At 5 health the pikeman falls to 6.25 but not to 2.5, so only the unbuffed case
		// foretells a victory.
		Assert.Equal(attackerBuffed, UI.m_battlePrompt.m_descPrediction.text == "game_label_thisShallBeAVictorySire");
	}

	// A map whose weather is not set up (the game keeps no weather controller) is saved all the same.
	[Fact]
	public void AMapWithoutWeatherIsSavedAllTheSame()
	{
		Game.Instance.m_weather = null;

		// The hero moves from 44 to 46. Done ends its move and saves, which must work without a
		// weather controller.
		Play("tap 44", "tap 46", "wait 3", "send Btn0-Done OnClick");

		Assert.Contains("\"node\":\"Tile46\"", PlayerPrefs.GetString("Data"));
	}

	[Fact]
	public void TheSkipButtonEndsTheBattleAtOnce()
	{
		Troop hero = TroopOn(44), pikeman = TroopOn(255);
		pikeman.LinkWith(Tile(45));
		Attack(44, 45);

		// The wait lets the battle scene start before the skip is pressed.
		Play("wait 1", "send Btn-Skip OnClick");

		Assert.False(Game.Instance.IsBattling);
		Assert.True(pikeman.Health < 20f && hero.Health < 30f);
		Assert.True(UI.m_topPanel.m_isOpen);
		Assert.False(UI.m_skipBattle.m_isOpen);
	}

	[Fact]
	public void WithBattleScenesOffEveryBattleResolvesWithoutTheCutScene()
	{
		Troop pikeman = TroopOn(255);
		pikeman.LinkWith(Tile(45));
		Play("send Btn-Strategy OnClick", "send Btn5-Settings OnClick", "send Chk-BattleScene OnClick", "send Btn-Back OnClick",
			"send StrategyPanel/Btn-Close OnClick");
		// The setting is kept in PlayerPrefs, so it holds across runs.
		Assert.Equal(0, PlayerPrefs.GetInt("S.ShowBattle"));

		// Without the scene the battle is over within Attack, with no wait.
		Attack(44, 45);

		Assert.False(Game.Instance.IsBattling);
		Assert.True(pikeman.Health < 20f);
		Assert.False(UI.m_healthPanel1.m_isOpen || UI.m_skipBattle.m_isOpen);
		Assert.True(UI.m_topPanel.m_isOpen);
	}

	// A pikeman trained on the capital (10 of 20) takes in the one from 64, which walks beside it to 62 with 8 or 15.
	[Theory]
	[InlineData(8f, true)]
	[InlineData(15f, false)]
	public void TwoTroopsOfAKindMergeWhileTheHealthFits(float health, bool merges)
	{
		// Exactly the pikeman's price, so the training below succeeds.
		France.Gold = 10;
		Play("tap 43", "send Btn4-Train OnClick");
		Create("Pikeman");
		Troop trained = TroopOn(43), pikeman = TroopOn(64);
		pikeman.Health = health;
		Play("tap 64", "tap 62", "wait 2");
		// The merge button's collider is enabled only if 10 + health fits within 20: 18 fits, 25
		// does not.
		Assert.Equal(merges, UI.m_actionPrompt.m_widgets[3].GetComponent<Collider>().enabled);

		// With the button's collider off, the press does nothing and the tap on 43 only picks a
		// tile.
		Play("send Btn3-Merge OnClick", "tap 43");

		// A troop destroyed by the merge compares equal to null.
		Assert.Equal(merges, pikeman == null);
		Assert.Equal(merges ? 18f : 10f, trained.Health);
		// Training raises the supply from 6 to 7. A merge takes one troop away again.
		Assert.Equal(merges ? 6 : 7, France.Supply);
	}

	// A gold mine on 25 and a farm on 46, both finished at the next turn: the mine yields a gold from then on, the farm's
	// food counts from its placing (as its death takes it back).
	[Fact]
	public void PeasantsBuildAGoldMineAndAFarmThatYieldFromTheNextTurn()
	{
		TroopOn(42).LinkWith(Tile(25));
		TroopOn(63).LinkWith(Tile(46));
		France.Wood = 6;

		Act(25, "Btn5-Build");
		Create("Gold Mine");
		Act(46, "Btn5-Build");
		Create("Farm");

		Building mine = BuildingOn(25), farm = BuildingOn(46);
		Assert.Equal(UnitType.GoldMine, mine.Type);
		Assert.Equal(UnitType.Mill, farm.Type);
		Assert.True(mine.Level == 0 && mine.isBeingBuilded && TroopOn(25).IsTurnComplete);
		Assert.Equal(0, France.Wood);
		// The farm's food already counts while the farm is still being built.
		Assert.Equal(8, France.MaxSupply);
		Assert.Contains("\"unitType\":\"GoldMine\"", PlayerPrefs.GetString("Data"));
		EndTurn();
		Assert.True(mine.Level == 1 && farm.Level == 1);
		// The last 1 is the gold mine's first yield.
		Assert.Equal(4 + 4 + 1, France.Gold);
		Assert.Equal(8, France.MaxSupply);
		Assert.Empty(Errors);
	}

	// What a peasant may put on food (46), gold (25) and wood (68), beside its capital (42), and on the river (140).
	[Theory]
	[InlineData(46, "Farm")]
	[InlineData(25, "Gold Mine")]
	[InlineData(68, "Saw Mill")]
	[InlineData(42, "Blacksmith,Bowyer,Watch Tower")]
	[InlineData(140, "")]
	public void APeasantMayBuildWhatItsTileAllows(int tile, string buildings)
	{
		TroopOn(42).LinkWith(Tile(tile));

		Act(tile, "Btn5-Build");

		List<string> listed = new List<string>();
		foreach (GameObject widget in UI.m_createUnitPrompt.m_widgets)
		{
			// Entries count only while the panel is open, so a tile that opens no panel gives an
			// empty list even if widgets stay active.
			if (widget.activeSelf && UI.m_createUnitPrompt.m_isOpen)
			{
				listed.Add(widget.GetComponent<CreateUnitEntry>().m_name.text);
			}
		}
		// The comparison is in order, so the panel's order of entries matters.
		Assert.Equal(buildings == "" ? new string[0] : System.Array.ConvertAll(buildings.Split(','), name => Localization.Localize("game_label_" + name)), listed);
	}

	// The farm's field (2 wood) beside it, with 4 wood and with 1.
	[Theory]
	[InlineData(4, true)]
	[InlineData(1, false)]
	public void BuildingTakesItsCost(int wood, bool built)
	{
		TroopOn(42).LinkWith(Tile(45));
		TroopOn(63).LinkWith(Tile(46));
		// The farm is built first so that a field can go beside it. The wood is set only after the
		// farm has taken its own cost.
		Act(46, "Btn5-Build");
		Create("Farm");
		France.Wood = wood;

		Act(45, "Btn5-Build");
		Create("Field");

		Assert.Equal(built, BuildingOn(45) != null);
		// With 4 wood the field's 2 are taken. With 1 wood nothing is taken and the error panel
		// opens.
		Assert.Equal(built ? 2 : 1, France.Wood);
		Assert.Equal(!built, UI.m_errorPanel.m_isOpen);
	}

	// A pikeman for 10 gold, a pikeman mercenary for 10 mercenary points; the panel leaves the research as it is.
	[Theory]
	[InlineData("Pikeman", 0, 10)]
	[InlineData("Pikeman mercenary", 10, 0)]
	public void TheCapitalTrainsATroopAtHalfHealth(string troop, int gold, int mercenaries)
	{
		France.Gold = 10;
		France.MercenaryPoints = 10;
		int engineering = France.TechTree[(int)Tech.Engineering].level;

		Play("tap 43", "send Btn4-Train OnClick");
		// Opening the train panel must not change the research level.
		Assert.Equal(engineering, France.TechTree[(int)Tech.Engineering].level);
		Create(troop);

		Troop trained = TroopOn(43);
		Assert.Equal(troop, trained.Name);
		Assert.Equal(trained.MaxHealth / 2f, trained.Health);
		Assert.True(trained.IsTurnComplete && France.Capital.IsTurnComplete);
		Assert.Equal(gold, France.Gold);
		Assert.Equal(mercenaries, France.MercenaryPoints);
		// Training raises the supply from 6 to 7.
		Assert.Equal(7, France.Supply);
		Assert.Empty(Errors);
	}

	// Spain's capital (its campaign bought), with Engineering past 1, shows in its last entry the troop that the entry
	// trains, once.
	[Fact]
	public void SpainsCapitalTrainsTheTroopOfItsLastEntryOnce()
	{
		NewRun();
		// The approval must be queued before the purchase it answers.
		GoogleIAB.TestApproveNextPurchase();
		Store.Purchase("spain");
		LoadQuest("C-2-1");
		France.TechTree[(int)Tech.Engineering].level = 2;

		Play("tap 43", "send Btn4-Train OnClick");
		GameObject last = UI.m_createUnitPrompt.m_widgets[5];
		string shown = last.GetComponent<CreateUnitEntry>().m_name.text;
		Play("send " + last.name + " OnClick");

		Assert.Equal(shown, Localization.Localize("game_label_" + TroopOn(43).Name));
		Assert.False(UI.m_errorPanel.m_isOpen);
		// The 8 units are the 7 the quest starts with plus the one trained.
		Assert.Equal(8, France.AllUnits.Count);
	}

	/// <summary>
	/// Row by row: 9 gold for a pikeman worth 10; a supply cap of 6 that is already full; 9
	/// mercenary points of the 10 needed; a troop standing on the capital.
	/// </summary>
	[Theory]
	[InlineData("Pikeman", 9, 20, 7, false, "game_label_mesTitleInsufficientGold")]
	[InlineData("Pikeman", 10, 20, 6, false, "game_label_mesTitleInsufficientFood")]
	[InlineData("Pikeman mercenary", 10, 9, 7, false, "game_label_mesTitleInsufficientMPoints")]
	[InlineData("Pikeman", 10, 20, 7, true, "game_label_mesTitleBlocked")]
	public void TrainingIsRefusedWithoutGoldSupplyOrAFreeTile(string troop, int gold, int mercenaries, int maxSupply, bool blocked, string refusal)
	{
		France.Gold = gold;
		France.MercenaryPoints = mercenaries;
		France.MaxSupply = maxSupply;
		if (blocked)
		{
			TroopOn(44).LinkWith(Tile(43));
			// With the hero on the capital's tile, Btn-Building picks the building rather than the
			// troop.
			Play("tap 43", "send Btn-Building OnClick");
		}
		else
		{
			Play("tap 43");
		}

		Play("send Btn4-Train OnClick");
		Create(troop);

		Assert.Equal(refusal, UI.m_errorPanel.m_title.text);
		// A refused training must leave the units, the gold and the points unchanged.
		Assert.Equal(7, France.AllUnits.Count);
		Assert.Equal(gold, France.Gold);
		Assert.Equal(mercenaries, France.MercenaryPoints);
	}

	// The engineers' shop built beside the capital (once Engineering is at 2) trains a battering ram only once its product
	// is bought: unpaid, the buy-full-version prompt opens, the shop's purchase fails and the ram stays refused.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AUnitThatNeedsAPurchaseIsTrainedOnlyOnceBought(bool approved)
	{
		France.TechTree[(int)Tech.Engineering].level = 2;
		France.Wood = 10;
		France.Gold = 5;
		Act(42, "Btn5-Build");
		Create("Engineer");
		EndTurn();
		France.Gold = 40;
		France.MaxSupply = 8;
		// The peasant is moved off 42 so that the shop's tile is free for the trained unit. Gold
		// and supply are set so that only the purchase can block the ram.
		Play("tap 42", "send Btn-Troop OnClick", "tap 41", "wait 2", "send Btn0-Done OnClick");

		Play("tap 42", "send Btn4-Train OnClick");
		Create("Covered battering ram");

		BuyFullVersionPanel prompt = UI.m_createUnitPrompt.m_buyFullVersionPanel;
		Assert.True(prompt.m_isOpen);
		Assert.Equal("game_label_batteringramPromptPurchase", prompt.transform.Find("Message").GetComponent<UILabel>().text);
		Assert.Null(TroopOn(42));
		Play("send Btn-Buy OnClick", "send Btn-BuyBatteringRam OnClick");
		if (approved)
		{
			// The approval is queued after the product is chosen but before Btn-Yes makes the
			// purchase.
			GoogleIAB.TestApproveNextPurchase();
		}
		Play("send Btn-Yes OnClick", "send ShopPanel/Btn-Back OnClick", "send BuyFullVersionPanel/Btn-Close OnClick");
		Assert.Equal(approved, Store.OwnsProduct("batteringram"));
		Create("Covered battering ram");
		Assert.Equal(approved, TroopOn(42) != null);
		// The ram costs 18 of the 40 gold.
		Assert.Equal(approved ? 40 - 18 : 40, France.Gold);
	}

	[Fact]
	public void TheCapitalUpgradesToAKeepForItsWood()
	{
		France.Wood = 20;

		Play("tap 43");
		Assert.Equal("15", UI.m_actionPrompt.m_upgradeCost.text);
		Play("send Btn7-Upgrade OnClick");

		CapitalBuilding capital = (CapitalBuilding)France.Capital;
		Assert.Equal(2, capital.Level);
		Assert.Equal("Keep", capital.Name);
		Assert.Equal(60f, capital.MaxHealth);
		// The keep's 15 wood comes out of 20, leaving 5.
		Assert.Equal(5, France.Wood);
		Assert.True(capital.IsTurnComplete);
		Assert.Contains("\"level\":2", PlayerPrefs.GetString("Data"));
	}

	// From a keep to a castle: 30 wood and Engineering at 3; from a town to a keep: 15 wood.
	[Theory]
	[InlineData(2, 30, 3, 3, null)]
	[InlineData(2, 30, 2, 2, "game_label_mesTitleResearchToUpgrade")]
	[InlineData(2, 29, 3, 2, "game_label_mesTitleInsufficientResources")]
	[InlineData(1, 14, 1, 1, "game_label_mesTitleInsufficientResources")]
	public void AnUpgradeNeedsItsWoodAndForACastleTheTech(int level, int wood, int engineering, int upgraded, string refusal)
	{
		CapitalBuilding capital = (CapitalBuilding)France.Capital;
		capital.SetLevel(level);
		France.Wood = wood;
		France.TechTree[(int)Tech.Engineering].level = engineering;

		Play("tap 43", "send Btn7-Upgrade OnClick");

		Assert.Equal(upgraded, capital.Level);
		Assert.Equal(refusal != null, UI.m_errorPanel.m_isOpen);
		if (refusal != null)
		{
			Assert.Equal(refusal, UI.m_errorPanel.m_title.text);
		}
		else
		{
			Assert.Equal("Castle", capital.Name);
			Assert.Equal(0, France.Wood);
		}
	}

	// No handler of the game's static events is left on a destroyed building: a gold mine salvaged, then the saw mill, its
	// lumber camp and the capitals as the quest is left.
	[Fact]
	public void ADestroyedBuildingLeavesTheStaticEvents()
	{
		TroopOn(42).LinkWith(Tile(25));
		TroopOn(63).LinkWith(Tile(68));
		France.Wood = 10;
		France.Gold = 10;
		Act(25, "Btn5-Build");
		Create("Gold Mine");
		Act(68, "Btn5-Build");
		Create("Saw Mill");
		EndTurn();
		TroopOn(68).LinkWith(Tile(69));
		Act(69, "Btn5-Build");
		// A lumber camp is built only beside the saw mill finished at the end of the turn.
		Create("Lumber Camp");
		Assert.Equal(UnitType.LumberCamp, BuildingOn(69).Type);

		Play("tap 25", "send Btn-Troop OnClick", "tap 25", "send Btn6-Salvage OnClick", "send SalvageConfirm OnClick", "wait 1");
		Assert.Null(BuildingOn(25));
		Assert.True(CallsOnlyLiveObjects(typeof(BattlePlayer), "OnResourcesIncreased"));
		Assert.True(CallsOnlyLiveObjects(typeof(WeatherController), "changeBuildTheme"));
		// Leaving the quest destroys the saw mill, the lumber camp and the capitals, so the event
		// is checked again.
		Play("send Btn-Strategy OnClick", "send Btn6-Quit OnClick", "wait 1", "send Btn0-MainMenu OnClick", "wait 1");
		Assert.True(CallsOnlyLiveObjects(typeof(BattlePlayer), "OnResourcesIncreased"));
	}

	static bool CallsOnlyLiveObjects(System.Type type, string staticEvent)
	{
		// This needs a field-like event whose private static backing field has the event's name.
		// Otherwise GetField gives null and this line throws.
		System.Delegate handlers = (System.Delegate)type.GetField(staticEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		// A destroyed target compares equal to null. A static handler has no target, so it too
		// fails. A target that is not a UnityEngine.Object makes the cast throw.
		return handlers == null || System.Array.TrueForAll(handlers.GetInvocationList(), handler => (Object)handler.Target != null);
	}

	// The blacksmith (10 wood, 5 gold) built on 42 gives back 7 wood and 3 gold.
	[Fact]
	public void SalvagingABuildingRefundsThreeQuartersOfItsCost()
	{
		France.Wood = 10;
		France.Gold = 5;
		Act(42, "Btn5-Build");
		Create("Blacksmith");
		EndTurn();
		int wood = France.Wood, gold = France.Gold;

		Play("tap 42", "send Btn-Troop OnClick", "tap 42", "send Btn6-Salvage OnClick");
		// Three quarters rounded down: 7.5 gives 7 wood and 3.75 gives 3 gold.
		Assert.Equal("7", UI.m_salvageInfos.woodAmount.text);
		Assert.Equal("3", UI.m_salvageInfos.goldAmount.text);
		Play("send SalvageConfirm OnClick");

		Assert.Null(BuildingOn(42));
		Assert.Equal(wood + 7, France.Wood);
		Assert.Equal(gold + 3, France.Gold);
		Assert.True(TroopOn(42).IsTurnComplete);
		Assert.Empty(Errors);
	}
}
