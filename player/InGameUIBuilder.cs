// The map's HUD and panels (InGameUI), as the map scenes' files held them: each panel with the labels, sprites and
// widgets its script reads (m_widgets in the order its code indexes them), its buttons sending their handlers to the
// game object (Game and its mode subclasses), to the panel itself or to InGameUI, and opening or closing other
// panels through UIController. The names are those that `send` and `show` use.
using System.Collections.Generic;
using UnityEngine;

public static class InGameUIBuilder
{
	// Fills the InGameUI object (made first, so that its Start hides the panels before the game opens any) with every
	// panel; the buttons that act on the game send to the game object.
	public static InGameUI Build(GameObject root, GameObject game)
	{
		InGameUI ui = root.AddComponent<InGameUI>();
		Transform parent = root.transform;
		ui.resolutionlabel = SceneKit.Label(parent, "Resolution");
		ui.savingLabel = SceneKit.Label(parent, "Saving");
		ui.m_touchBlocker = SceneKit.Child(parent, "TouchBlocker");

		GenericMessagePanel message = MessageBox(parent);
		GenericConfirmationPanel confirmation = Confirmation(parent);
		LoadingOverlayPanel loading = SceneKit.Add<LoadingOverlayPanel>(parent, "LoadingPanel");
		loading.m_message = SceneKit.Label(loading.transform, "Message");

		ui.m_topPanel = TopPanel(parent);
		ui.m_infoPanel = InfoPanel(parent);
		ui.m_healthPanel1 = HealthPanel(parent, "HealthPanel1");
		ui.m_healthPanel2 = HealthPanel(parent, "HealthPanel2");
		ui.m_skipBattle = SkipBattle(parent);
		ui.m_selectUnitPrompt = SceneKit.Add<UI>(parent, "SelectUnitPrompt");
		Button(ui.m_selectUnitPrompt, "Btn-Troop", game, "TroopSelect");
		Button(ui.m_selectUnitPrompt, "Btn-Building", game, "BuildingSelect");
		Button(ui.m_selectUnitPrompt, "Btn-Cancel", game, "SelectionCancel");
		ui.m_salvageInfos = Salvage(parent, game);
		ui.m_battlePrompt = BattlePrompt(parent, game);
		ui.m_abilityList = AbilityList(parent);
		BuyFullVersionPanel buyFullVersion = BuyFullVersion(parent, message, confirmation, loading);
		ui.m_createUnitPrompt = CreateUnitPrompt(parent, buyFullVersion, message);
		ui.m_actionPrompt = ActionPanel(parent, game, ui);
		ui.m_submitPanel = Message(parent, "SubmitPanel", "Top");
		ui.m_fullVersionPanel = Message(parent, "FullVersionPanel", "");
		ui.m_goalPanel = Message(parent, "GoalPanel", "");
		ui.m_errorPanel = Message(parent, "ErrorPanel", "");
		ui.m_turnPanel = TurnPanel(parent);
		ui.m_techTreePanel = TechTree(parent, buyFullVersion, message);
		ui.m_reviewPanel = Review(parent);
		ui.m_scoringPanel = Scores(parent);
		ui.m_settingsPanel = Settings(parent, loading, message);
		ui.m_helpUI = Help(parent, "HelpPanel");
		ui.m_helpShieldUI = Help(parent, "HelpShieldPanel");
		ui.m_quitPanel = Quit(parent, game);
		ui.m_pausePanel = Pause(parent, ui);
		ui.m_strategyPanel = Strategy(parent, game, ui);
		ui.m_resultsPanel = Results(parent, ui.m_scoringPanel);
		ui.m_shop = Shop(parent, loading, message, confirmation);
		EndTurn(parent);
		Tutorial(parent);
		ui.m_menuPanel = SceneKit.Add<UI>(parent, "MenuPanel");
		Opener(ui.m_menuPanel, "Btn-Strategy", ui.m_strategyPanel);
		Button(ui.m_menuPanel, "Btn-NextUnit", game, "GetIdleUnit");
		Button(ui.m_menuPanel, "Btn-InfoLayer", game, "ShiftTileLayer");
		return ui;
	}

	// A button of the panel that sends the function to the target (the panel itself when null); it is one of the panel's
	// widgets unless it sits deeper in the panel.
	static GameObject Button(UI panel, string name, GameObject target, string function)
	{
		return Button(panel, panel.transform, name, target, function);
	}

	static GameObject Button(UI panel, Transform parent, string name, GameObject target, string function)
	{
		GameObject button = SceneKit.Button(parent, name, target != null ? target : panel.gameObject, function);
		panel.m_widgets.Add(button);
		return button;
	}

	// A widget of the panel that opens one panel and closes others (NGUI's UIController on the button).
	static GameObject Opener(UI panel, string name, UI toOpen, params UI[] toClose)
	{
		return SceneKit.Opens(Button(panel, name, null, null), toOpen, toClose);
	}

	// The button that closes the panel (Escape and the gamepad's B press it too); not one of its widgets.
	static void CloseButton(UI panel)
	{
		GameObject button = SceneKit.Button(panel.transform, "Btn-Close", null, null);
		button.AddComponent<UIController>().m_toClose = new UI[] { panel };
		panel.m_backTrigger = button;
	}

	static UISprite Sprite(Transform parent, string name)
	{
		return SceneKit.Add<UISprite>(parent, name);
	}

	static UILabel[] Labels(Transform parent, params string[] names)
	{
		return System.Array.ConvertAll(names, name => SceneKit.Label(parent, name));
	}

	static UISprite[] Sprites(Transform parent, params string[] names)
	{
		return System.Array.ConvertAll(names, name => Sprite(parent, name));
	}

	static GenericMessagePanel MessageBox(Transform parent)
	{
		GenericMessagePanel panel = SceneKit.Add<GenericMessagePanel>(parent, "MessagePanel");
		panel.m_title = SceneKit.Label(panel.transform, "Title");
		panel.m_message = SceneKit.Label(panel.transform, "Message");
		panel.m_buttonLabel = Button(panel, "Btn-OK", null, "ConfirmCallback").transform.Find("Lbl").GetComponent<UILabel>();
		return panel;
	}

	static GenericConfirmationPanel Confirmation(Transform parent)
	{
		GenericConfirmationPanel panel = SceneKit.Add<GenericConfirmationPanel>(parent, "ConfirmationPanel");
		panel.m_title = SceneKit.Label(panel.transform, "Title");
		panel.m_message = SceneKit.Label(panel.transform, "Message");
		Button(panel, "Btn-Yes", null, "YesCallback");
		Button(panel, "Btn-No", null, "NoCallback");
		return panel;
	}

	// A MessagePanel: its title and message (under the child of that path) and a button that closes it.
	static MessagePanel Message(Transform parent, string name, string path)
	{
		MessagePanel panel = SceneKit.Add<MessagePanel>(parent, name);
		panel.m_title = SceneKit.Label(SceneKit.Node(panel.transform, path), "Title");
		panel.m_message = SceneKit.Label(SceneKit.Node(panel.transform, path), "Message");
		CloseButton(panel);
		return panel;
	}

	static TopPanel TopPanel(Transform parent)
	{
		TopPanel panel = SceneKit.Add<TopPanel>(parent, "TopPanel");
		UILabel[] labels = Labels(panel.transform, "Name", "Day", "Gold", "Lumber", "Food", "MercenaryPoints");
		panel.m_name = labels[0];
		panel.m_day = labels[1];
		panel.m_gold = labels[2];
		panel.m_lumber = labels[3];
		panel.m_food = labels[4];
		panel.m_mPoints = labels[5];
		return panel;
	}

	// The selected unit or tile: its name, icon, six stat lines and the garrison line, the stat icons (each with its
	// background and its icon, the second child), and the veteran mark that InfoPanel finds by name.
	static InfoPanel InfoPanel(Transform parent)
	{
		InfoPanel panel = SceneKit.Add<InfoPanel>(parent, "InfoPanel");
		panel.m_icon = Sprite(panel.transform, "Icon");
		panel.m_name = SceneKit.Label(panel.transform, "Name");
		panel.m_desc = Labels(panel.transform, "Desc0", "Desc1", "Desc2", "Desc3", "Desc4", "Desc5", "Desc6");
		panel.m_StatIcons = new GameObject[6];
		for (int i = 0; i < panel.m_StatIcons.Length; i++)
		{
			panel.m_StatIcons[i] = SceneKit.Child(panel.transform, "Stat" + i);
			Sprites(panel.m_StatIcons[i].transform, "BG", "Icon");
		}
		SceneKit.Child(panel.transform, "VeteranStatus");
		return panel;
	}

	static HealthPanel HealthPanel(Transform parent, string name)
	{
		HealthPanel panel = SceneKit.Add<HealthPanel>(parent, name);
		panel.m_name = SceneKit.Label(panel.transform, "Name");
		panel.m_health = SceneKit.Label(panel.transform, "Health");
		panel.m_icon = Sprite(panel.transform, "Icon");
		panel.m_flag = Sprite(panel.transform, "Flag");
		panel.m_fill = SceneKit.Add<UIFilledSprite>(panel.transform, "Fill");
		panel.m_prevFill = SceneKit.Add<UIFilledSprite>(panel.transform, "PrevFill");
		return panel;
	}

	// Its button sends OnClick to the battle scene (SkipBattleUI points it there when it starts).
	static SkipBattleUI SkipBattle(Transform parent)
	{
		SkipBattleUI panel = SceneKit.Add<SkipBattleUI>(parent, "SkipBattle");
		SceneKit.Label(panel.transform, "Lbl");
		Button(panel, "Btn-Skip", null, "OnClick");
		panel.m_touchBlocker = SceneKit.Child(panel.transform, "TouchBlocker");
		return panel;
	}

	static SalvageInfos Salvage(Transform parent, GameObject game)
	{
		SalvageInfos panel = SceneKit.Add<SalvageInfos>(parent, "SalvageInfos");
		Transform right = SceneKit.Child(panel.transform, "Right").transform;
		SceneKit.Label(right, "Refund");
		panel.woodAmount = SceneKit.Label(right, "Wood");
		panel.goldAmount = SceneKit.Label(right, "Gold");
		SceneKit.Label(Button(panel, right, "SalvageConfirm", game, "ActionPromptDoSalvage").transform, "Confirm");
		Button(panel, right, "SalvageCancel", game, "salvageInfosUndo");
		return panel;
	}

	static BattlePrompt BattlePrompt(Transform parent, GameObject game)
	{
		BattlePrompt panel = SceneKit.Add<BattlePrompt>(parent, "BattlePrompt");
		Transform left = SceneKit.Child(panel.transform, "Left").transform;
		SceneKit.Label(left, "Title");
		Button(panel, left, "Btn4-Fight", game, "BattlePromptFight");
		Button(panel, left, "Btn5-Fight", game, "BattlePromptCancel");
		UISprite[] sprites = Sprites(panel.transform, "IconYou", "IconEnemy", "FlagYou", "FlagEnemy", "PredictionBG");
		panel.m_iconYou = sprites[0];
		panel.m_iconEnemy = sprites[1];
		panel.m_flagYou = sprites[2];
		panel.m_flagEnemy = sprites[3];
		panel.m_BGPrediction = sprites[4];
		UILabel[] labels = Labels(panel.transform, "NameYou", "NameEnemy", "DescYou", "DescEnemy", "Prediction");
		panel.m_nameYou = labels[0];
		panel.m_nameEnemy = labels[1];
		panel.m_descYou = labels[2];
		panel.m_descEnemy = labels[3];
		panel.m_descPrediction = labels[4];
		panel.m_StatAttacker = Sprites(SceneKit.Child(panel.transform, "StatsYou").transform, "Health", "Attack", "Defense", "Kills");
		panel.m_StatDefender = Sprites(SceneKit.Child(panel.transform, "StatsEnemy").transform, "Health", "Attack", "Defense", "Kills");
		return panel;
	}

	// The hero's four abilities, each sending AbilityN to the panel.
	static AbilityListPanel AbilityList(Transform parent)
	{
		AbilityListPanel panel = SceneKit.Add<AbilityListPanel>(parent, "AbilityListPanel");
		panel.m_background = Sprite(panel.transform, "Background");
		for (int i = 1; i <= 4; i++)
		{
			AbilityEntry entry = Button(panel, "Ability" + i, null, "Ability" + i).AddComponent<AbilityEntry>();
			entry.m_name = SceneKit.Label(entry.transform, "Name");
			entry.m_description = SceneKit.Label(entry.transform, "Description");
			entry.m_icon = Sprite(entry.transform, "Icon");
		}
		CloseButton(panel);
		return panel;
	}

	// Eight entries (a unit to train or a building to build), each sending OnCreateButtonN to the prompt.
	static CreateUnitPrompt CreateUnitPrompt(Transform parent, BuyFullVersionPanel buyFullVersion, GenericMessagePanel message)
	{
		CreateUnitPrompt panel = SceneKit.Add<CreateUnitPrompt>(parent, "CreateUnitPrompt");
		panel.m_background = Sprite(panel.transform, "Background");
		panel.m_buyFullVersionPanel = buyFullVersion;
		panel.m_genericMessagePanel = message;
		for (int i = 0; i < 8; i++)
		{
			CreateUnitEntry entry = Button(panel, "Create" + i, null, "OnCreateButton" + i).AddComponent<CreateUnitEntry>();
			entry.m_name = SceneKit.Label(entry.transform, "Name");
			entry.m_icon = Sprite(entry.transform, "Icon");
			entry.m_resLabel1 = SceneKit.Label(entry.transform, "Cost");
			entry.m_resIcon1 = Sprite(entry.transform, "CostIcon");
			entry.m_resLabel2 = SceneKit.Label(entry.transform, "Cost2");
			entry.m_resIcon2 = Sprite(entry.transform, "Cost2Icon");
		}
		CloseButton(panel);
		return panel;
	}

	static BuyFullVersionPanel BuyFullVersion(Transform parent, GenericMessagePanel message, GenericConfirmationPanel confirmation, LoadingOverlayPanel loading)
	{
		BuyFullVersionPanel panel = SceneKit.Add<BuyFullVersionPanel>(parent, "BuyFullVersionPanel");
		SceneKit.Set(panel, "m_message", SceneKit.Label(panel.transform, "Message"));
		SceneKit.Set(panel, "m_messagePanel", message);
		SceneKit.Set(panel, "m_confirmationPanel", confirmation);
		SceneKit.Set(panel, "m_loadingPanel", loading);
		Button(panel, "Btn-Buy", null, "BuyFullVersionCallback");
		CloseButton(panel);
		return panel;
	}

	// The actions of the selected unit, in the order ActionPanel indexes them; closing it undoes the selection.
	static ActionPanel ActionPanel(Transform parent, GameObject game, InGameUI ui)
	{
		ActionPanel panel = SceneKit.Add<ActionPanel>(parent, "ActionPanel");
		panel.m_background = Sprite(panel.transform, "Background");
		Button(panel, "Btn0-Done", game, "ActionPromptDone");
		Button(panel, "Btn1-Attack", game, "ActionPromptAttack");
		Opener(panel, "Btn2-Ability", ui.m_abilityList);
		Button(panel, "Btn3-Merge", game, "ActionPromptMerge");
		Opener(panel, "Btn4-Train", ui.m_createUnitPrompt);
		Opener(panel, "Btn5-Build", ui.m_createUnitPrompt);
		Button(panel, "Btn6-Salvage", game, "ActionPromptShowSalvage");
		panel.m_upgradeCost = SceneKit.Label(Button(panel, "Btn7-Upgrade", game, "OnBuildingUpgrade").transform, "Cost");
		Button(panel, "Btn8-Undo", game, "ActionPromptUndo");
		panel.m_backTrigger = SceneKit.Button(panel.transform, "Btn-Close", game, "ActionPromptUndo");
		return panel;
	}

	// The banner that slides in at a turn's start (two for hot-seat and campaign, two for online), with its effects;
	// the panel closes itself when the banner's slide ends.
	static TurnPanel TurnPanel(Transform parent)
	{
		TurnPanel panel = SceneKit.Add<TurnPanel>(parent, "TurnPanel");
		panel.m_tweenOnOpen = true;
		string[] messages = { "Msg-Player1", "Msg-Player2", "Msg-You", "Msg-Enemy" };
		panel.m_msgs = new GameObject[messages.Length];
		for (int i = 0; i < messages.Length; i++)
		{
			panel.m_msgs[i] = SceneKit.Child(panel.transform, messages[i]);
			panel.m_msgs[i].AddComponent<TweenPosition>().duration = 2f;
			SceneKit.Label(panel.m_msgs[i].transform, "Lbl");
		}
		panel.m_effects = SceneKit.Child(panel.transform, "Effects");
		foreach (UISprite sprite in Sprites(panel.m_effects.transform, "Glow", "Flash"))
		{
			sprite.gameObject.AddComponent<TweenPosition>();
			sprite.gameObject.AddComponent<TweenScale>();
			sprite.gameObject.AddComponent<TweenColor>();
		}
		return panel;
	}

	// Widgets 0-1 the tech, 2-4 its levels (sprites), 5 research, 6-7 the hero skill, 8 its research; labels 0-2 the
	// tech, 3-4 the skill, 5-7 the points, 8 the skill's cost.
	static TechTreePanel TechTree(Transform parent, BuyFullVersionPanel buyFullVersion, GenericMessagePanel message)
	{
		TechTreePanel panel = SceneKit.Add<TechTreePanel>(parent, "TechTreePanel");
		panel.m_techIcon = Sprite(panel.transform, "TechIcon");
		panel.m_names = Labels(panel.transform, "TechName", "TechUpgrade", "TechCost", "SkillName", "SkillDescription", "Points", "PointsRequired", "PointsLeft", "SkillCost");
		panel.m_buyFullVersionPanel = buyFullVersion;
		panel.m_genericMessagePanel = message;
		Button(panel, "Btn-TechLeft", null, "TechChangeLeft");
		Button(panel, "Btn-TechRight", null, "TechChangeRight");
		for (int level = 1; level <= 3; level++)
		{
			Button(panel, "Btn-Level" + level, null, "TechLevel" + level).AddComponent<UISprite>();
		}
		Button(panel, "Btn-Research", null, "TechResearch");
		Button(panel, "Btn-SkillLeft", null, "SkillChangeLeft");
		Button(panel, "Btn-SkillRight", null, "SkillChangeRight");
		Button(panel, "Btn-SkillResearch", null, "SkillResearch");
		CloseButton(panel);
		return panel;
	}

	static ReviewPanel Review(Transform parent)
	{
		ReviewPanel panel = SceneKit.Add<ReviewPanel>(parent, "ReviewPanel");
		SceneKit.Label(SceneKit.Child(panel.transform, "Anc-Top").transform, "Title");
		panel.m_factionLabel = SceneKit.Label(panel.transform, "Faction");
		panel.m_factionFlagSprite = Sprite(panel.transform, "Flag");
		panel.m_specialUnitSprite = Sprite(panel.transform, "SpecialUnit");
		panel.m_resourcesLabel = Labels(panel.transform, "Gold", "Wood", "Food");
		panel.m_buildingsLabel = Labels(panel.transform, "GoldMines", "SawMills", "Farms", "MineShafts", "LumberCamps", "Fields");
		panel.m_unitsLabel = Labels(panel.transform, "Heroes", "Peasants", "Swordsmen", "Pikemen", "Archers", "Knights", "Catapults",
			"Trebuchets", "OtherUnits", "BatteringRams", "HeavyInfantry", "MoorArchers");
		CloseButton(panel);
		return panel;
	}

	static ScoresPanel Scores(Transform parent)
	{
		ScoresPanel panel = SceneKit.Add<ScoresPanel>(parent, "ScoresPanel");
		SceneKit.Label(panel.transform, "Title");
		UILabel[] one = ScoreLabels(panel, "P1");
		UILabel[] two = ScoreLabels(panel, "P2");
		panel.m_player1Label = one[0];
		panel.m_totalScore1 = one[1];
		panel.m_kills1 = one[2];
		panel.m_researches1 = one[3];
		panel.m_captures1 = one[4];
		panel.m_player2Label = two[0];
		panel.m_totalScore2 = two[1];
		panel.m_kills2 = two[2];
		panel.m_researches2 = two[3];
		panel.m_captures2 = two[4];
		CloseButton(panel);
		return panel;
	}

	// A player's column: name, total, then kills, research and captures, each with its caption ("Label").
	static UILabel[] ScoreLabels(ScoresPanel panel, string player)
	{
		Transform column = SceneKit.Node(panel.transform, "Contents/" + player);
		List<UILabel> labels = new List<UILabel>(Labels(column, "0-Player", "1-Total"));
		foreach (string row in new string[] { "2-Kills", "3-Research", "4-Captures" })
		{
			Transform line = SceneKit.Child(column, row).transform;
			SceneKit.Label(line, "Label");
			labels.Add(SceneKit.Label(line, "Value"));
		}
		return labels.ToArray();
	}

	// Widgets 0-3 the sound, music, battle scene and build zoom checkboxes, 4 the language, 5-7 the quality, 8 back,
	// 9 the end-turn warning (in game only).
	static SettingsUI Settings(Transform parent, LoadingOverlayPanel loading, GenericMessagePanel message)
	{
		SettingsUI panel = SceneKit.Add<SettingsUI>(parent, "SettingsPanel");
		SceneKit.Set(panel, "m_loadingOverlay", loading);
		SceneKit.Set(panel, "m_messagePanel", message);
		panel.m_sound = Checkbox(panel, "Chk-Sound", "OnSoundChecked");
		panel.m_music = Checkbox(panel, "Chk-Music", "OnMusicChecked");
		panel.m_battleScene = Checkbox(panel, "Chk-BattleScene", "OnBattleSceneChecked");
		panel.m_buildAutoZoom = Checkbox(panel, "Chk-BuildAutoZoom", "OnBuildAutoZoomChecked");
		GameObject language = SceneKit.Child(panel.transform, "Language");
		language.AddComponent<Collider>();
		panel.m_widgets.Add(language);
		panel.m_labelLanguage = SceneKit.Label(language.transform, "Lbl");
		SceneKit.Button(language.transform, "Btn-LanguageLeft", panel.gameObject, "OnLanguageLeftCallback");
		SceneKit.Button(language.transform, "Btn-LanguageRight", panel.gameObject, "OnLanguageRightCallback");
		Button(panel, "Btn-QualityStandard", null, "OnQualityStandardCallback");
		Button(panel, "Btn-QualityEnhanced", null, "OnQualityEnhancedCallback");
		Button(panel, "Btn-QualityHeavyDuty", null, "OnQualityHeavyDutyCallback");
		GameObject back = Opener(panel, "Btn-Back", null, panel);
		panel.m_backTrigger = back;
		panel.m_endTurnWarning = Checkbox(panel, "Chk-EndTurnWarning", "OnEndTurnWarningChecked");
		return panel;
	}

	static UICheckbox Checkbox(UI panel, string name, string function)
	{
		UICheckbox checkbox = SceneKit.Checkbox(panel.transform, name, panel.gameObject, function);
		panel.m_widgets.Add(checkbox.gameObject);
		return checkbox;
	}

	// Its continue button's caption is the "Label" InGameUI localizes.
	static UI Help(Transform parent, string name)
	{
		UI panel = SceneKit.Add<UI>(parent, name);
		GameObject button = Opener(panel, "Btn-Continue", null, panel);
		SceneKit.Label(button.transform, "Label");
		return panel;
	}

	static QuitPanel Quit(Transform parent, GameObject game)
	{
		QuitPanel panel = SceneKit.Add<QuitPanel>(parent, "QuitPanel");
		SceneKit.Label(panel.transform, "Title");
		Button(panel, "Btn0-MainMenu", game, "BackToMainMenu");
		Button(panel, "Btn1-Quit", game, "Quit");
		panel.m_backTrigger = Opener(panel, "Btn2-Cancel", null, panel);
		return panel;
	}

	// Opened when the application is paused; it pauses the game until it closes.
	static PausePanel Pause(Transform parent, InGameUI ui)
	{
		PausePanel panel = SceneKit.Add<PausePanel>(parent, "PausePanel");
		panel.m_pauseOnOpen = true;
		SceneKit.Label(panel.transform, "Title");
		panel.m_backTrigger = Opener(panel, "Btn0-Resume", null, panel);
		Opener(panel, "Btn1-Settings", ui.m_settingsPanel);
		Button(panel, "Btn2-Help", ui.gameObject, "OpenHelp");
		Opener(panel, "Btn3-Quit", ui.m_quitPanel);
		return panel;
	}

	// The strategy menu (it pauses the game while open): end turn, research, goal, scores, review (widget 4, which
	// hot-seat drops), settings, quit, and resume (widget 7, shown with a gamepad).
	static UI Strategy(Transform parent, GameObject game, InGameUI ui)
	{
		UI panel = SceneKit.Add<StrategyPanel>(parent, "StrategyPanel");
		SceneKit.Label(panel.transform, "Title");
		Sprite(panel.transform, "BG");
		Button(panel, "Btn0-EndTurn", game, "showEndTurnPanel");
		Opener(panel, "Btn1-Research", ui.m_techTreePanel, panel);
		Opener(panel, "Btn2-Goal", ui.m_goalPanel);
		Opener(panel, "Btn4-Scores", ui.m_scoringPanel);
		Opener(panel, "Btn3-Review", ui.m_reviewPanel);
		Opener(panel, "Btn5-Settings", ui.m_settingsPanel);
		Opener(panel, "Btn6-Quit", ui.m_quitPanel, panel);
		Opener(panel, "Btn7-Resume", null, panel);
		CloseButton(panel);
		return panel;
	}

	// Won or lost: the overlay, the two messages and their rings (0 won, 1 lost), show scores and continue.
	static ResultsPanel Results(Transform parent, ScoresPanel scores)
	{
		ResultsPanel panel = SceneKit.Add<ResultsPanel>(parent, "ResultsPanel");
		panel.m_tweenOnOpen = true;
		panel.m_overlay = Sprite(panel.transform, "Overlay").gameObject;
		panel.m_msgs = new GameObject[] { Group(panel, "Msg-Won"), Group(panel, "Msg-Lost") };
		panel.m_rings1 = new GameObject[] { Group(panel, "Ring1-Won"), Group(panel, "Ring1-Lost") };
		panel.m_rings2 = new GameObject[] { Group(panel, "Ring2-Won"), Group(panel, "Ring2-Lost") };
		foreach (GameObject ring in panel.m_rings2)
		{
			ring.transform.GetChild(0).gameObject.AddComponent<TweenScale>();
		}
		SceneKit.Set(panel, "m_playerLabel", SceneKit.Label(panel.transform, "Player"));
		Opener(panel, "Btn0-ShowScores", scores).AddComponent<TweenPosition>();
		Button(panel, "Btn1-Continue", null, "OnResultsContinue").AddComponent<TweenPosition>();
		return panel;
	}

	static GameObject Group(UI panel, string name)
	{
		GameObject group = SceneKit.Child(panel.transform, name);
		Sprite(group.transform, "Sprite");
		return group;
	}

	// The in-game shop (tagged so that it closes itself after a purchase): widget 0 back, 1-12 the products in the order
	// ShopUI's UpdateUI lists them.
	static ShopUI Shop(Transform parent, LoadingOverlayPanel loading, GenericMessagePanel message, GenericConfirmationPanel confirmation)
	{
		ShopUI panel = SceneKit.Add<ShopUI>(parent, "ShopPanel");
		panel.tag = "in-gameShop";
		panel.m_backTrigger = Button(panel, "Btn-Back", null, "OnBackCallback");
		List<UILabel> names = new List<UILabel>();
		foreach (string product in SceneKit.ShopProducts)
		{
			names.Add(SceneKit.Label(Button(panel, "Btn-" + product, null, product + "Callback").transform, "Name"));
		}
		SceneKit.Set(panel, "m_storeItemLabels", names);
		SceneKit.Set(panel, "m_resetButton", SceneKit.Button(panel.transform, "Btn-Reset", panel.gameObject, "ResetCallback"));
		SceneKit.Button(panel.transform, "Btn-Restore", panel.gameObject, "RestoreCallback");
		SceneKit.Set(panel, "m_loadingPanel", loading);
		SceneKit.Set(panel, "m_messagePanel", message);
		SceneKit.Set(panel, "m_confirmationPanel", confirmation);
		panel.m_scrollBar = SceneKit.Add<UIScrollBar>(panel.transform, "ScrollBar");
		panel.m_scrollBar.foreground = Sprite(panel.m_scrollBar.transform, "Foreground");
		return panel;
	}

	// Widget 0 ends the turn, 1 cancels, 2 toggles "don't show again" (its image button shows the checkbox).
	static EndTurnPanel EndTurn(Transform parent)
	{
		EndTurnPanel panel = SceneKit.Add<EndTurnPanel>(parent, "EndTurnPanel");
		panel.m_title = SceneKit.Label(panel.transform, "Title");
		panel.m_message = SceneKit.Label(panel.transform, "Message");
		Button(panel, "Btn0-EndTurn", null, "Button2Callback");
		Button(panel, "Btn1-Cancel", null, "Button3Callback");
		Button(panel, "Btn2-DontShowAgain", null, "Button1Callback").AddComponent<BSUIImageButton>();
		return panel;
	}

	static TutorialPanel2 Tutorial(Transform parent)
	{
		TutorialPanel2 panel = SceneKit.Add<TutorialPanel2>(parent, "TutorialPanel");
		panel.m_title = SceneKit.Label(panel.transform, "Title");
		panel.m_message = SceneKit.Label(panel.transform, "Message");
		panel.m_scrollbar = SceneKit.Add<UIScrollBar>(panel.transform, "ScrollBar");
		panel.m_scrollbar.foreground = Sprite(panel.m_scrollbar.transform, "Foreground");
		Button(panel, "Btn1-Skip", null, "Button1Callback");
		Button(panel, "Btn2-Continue", null, "Button2Callback");
		return panel;
	}
}
