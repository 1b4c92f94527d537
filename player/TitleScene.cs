// The title scene (TitleAndroid, also loaded as Title): every menu panel under "MainMenu" with the buttons its code
// indexes in m_widgets and the messages they send, and the objects the menus find or are wired to, as the scene file
// had them. The panels start closed but the shop, which is awake from the load (its Awake readies the store that the
// title's first sign-in restores purchases into); TitleStart closes it and opens the title panel as the scene starts.
using UnityEngine;

/// <summary>
/// Holds the panels of one build of the title scene in fields, so each later step can wire a panel
/// to panels made elsewhere in the same build.
/// </summary>
public class TitleScene
{
	TitleUI m_title;
	CampaignModeUI m_mode;
	NewCampaignWarningUI m_warning;
	CampaignSelectUI m_select;
	CampaignMapUI[] m_maps;
	CampaignDescUI m_desc;
	SettingsUI m_settings;
	ShopUI m_shop;
	UI m_credits;
	MultiplayerModeUINew m_multiplayer;
	OnlineMultiplayerUI m_online;
	MultiplayerMatchSettingsUI m_matchSettings;
	QuickMatchPanel m_quickMatch;
	MultiplayerControllerUI m_controllers;
	LoadSavedGamePanel m_loadSaved;
	GenericConfirmationPanel m_confirmation;
	GenericMessagePanel m_message;
	LoadingOverlayPanel m_loading;
	FrontEndSoundtrack m_soundtrack;

	/// <summary>
	/// Each load makes a fresh instance, so no panel reference from an earlier load of the scene
	/// carries over.
	/// </summary>
	public static void Build()
	{
		new TitleScene().Make();
	}

	/// <summary>
	/// Every panel is created before any wiring step runs, because those steps hand panels to each
	/// other: Title, for one, points its buttons at m_mode, m_multiplayer, m_settings, m_shop and
	/// m_credits.
	/// </summary>
	void Make()
	{
		GamepadManager gamepads = new GameObject("GamepadManager").AddComponent<GamepadManager>();
		MultiplayerMode multiplayerMode = new GameObject("MultiplayerMode").AddComponent<MultiplayerMode>();
		// The soundtrack is made first because Title sends the credits and back buttons' music
		// messages to its GameObject.
		m_soundtrack = Soundtrack();
		Transform menu = new GameObject("MainMenu").transform;
		// TitleStart sits on the same "MainMenu" object that parents every panel below.
		TitleStart start = menu.gameObject.AddComponent<TitleStart>();
		m_title = SceneKit.Panel<TitleUI>(menu, "TitleUI");
		m_mode = SceneKit.Panel<CampaignModeUI>(menu, "CampaignModeUI");
		m_warning = SceneKit.Panel<NewCampaignWarningUI>(menu, "NewCampaignWarningUI");
		m_select = SceneKit.Panel<CampaignSelectUI>(menu, "CampaignSelectUI");
		m_maps = new CampaignMapUI[] { SceneKit.Panel<CampaignMapUI>(menu, "CampaignMapFrance"), SceneKit.Panel<CampaignMapUI>(menu, "CampaignMapEngland"),
			SceneKit.Panel<CampaignMapUI>(menu, "CampaignMapSpain") };
		m_desc = SceneKit.Panel<CampaignDescUI>(menu, "CampaignDescUI");
		m_settings = SceneKit.Panel<SettingsUI>(menu, "SettingsUI");
		// The shop is made with Add where its siblings use Panel, so TitleStart must close it at
		// start.
		m_shop = SceneKit.Add<ShopUI>(menu, "ShopUI");
		m_credits = SceneKit.Panel<UI>(menu, "CreditsUI");
		m_multiplayer = SceneKit.Panel<MultiplayerModeUINew>(menu, "MultiplayerModeUINew");
		m_online = SceneKit.Panel<OnlineMultiplayerUI>(menu, "OnlineMultiplayerUI");
		m_matchSettings = SceneKit.Panel<MultiplayerMatchSettingsUI>(menu, "MultiplayerMatchSettingsUI");
		m_quickMatch = SceneKit.Panel<QuickMatchPanel>(menu, "QuickMatchPanel");
		m_controllers = SceneKit.Panel<MultiplayerControllerUI>(menu, "MultiplayerControllerUI");
		m_loadSaved = SceneKit.Panel<LoadSavedGamePanel>(menu, "LoadSavedGamePanel");
		m_confirmation = SceneKit.Panel<GenericConfirmationPanel>(menu, "ConfirmationPanel");
		m_message = SceneKit.Panel<GenericMessagePanel>(menu, "MessagePanel");
		m_loading = SceneKit.Panel<LoadingOverlayPanel>(menu, "LoadingPanel");
		// TitleStart's Start calls m_shop.Close() and m_title.Open(), so both must be set here;
		// unset, Start throws a NullReferenceException.
		start.m_title = m_title;
		start.m_shop = m_shop;

		TegraDetectLabel tegra = SceneKit.Add<TegraDetectLabel>(menu, "TegraDetectLabel");
		// The string arguments of SceneKit.Set go in name/value pairs: a field name, then the
		// object put in it.
		SceneKit.Set(tegra, "m_label", tegra.gameObject.AddComponent<UILabel>());
		ConnectionUtility connection = new GameObject("ConnectionUtility").AddComponent<ConnectionUtility>();
		SceneKit.Set(connection, "m_messagePanel", m_message, "m_loadingPanel", m_loading);
		SceneKit.Set(multiplayerMode, "m_uiMatchSettings", m_matchSettings);

		// The order matters only at the end: Fonts reads labels made by Campaign, Settings and
		// Panels (m_desc.m_title, m_settings.m_labelLanguage, the panels' titles and messages).
		// Run earlier, its arrays would hold nulls, and setting label.font would throw.
		Title(tegra, gamepads);
		Campaign();
		Settings();
		Shop();
		Multiplayer();
		Panels();
		Fonts();
	}

	// The title's m_widgets: its code hides 8 to 11, the debug buttons (the last their row).
	void Title(TegraDetectLabel tegra, GamepadManager gamepads)
	{
		Transform t = m_title.transform;
		GameObject go = m_title.gameObject;
		// The order of Add calls fixes each button's index: 0 Campaign, 1 Champion, 2 Multiplayer,
		// 3 Settings, 4 Shop, 5 Achievements, 6 Credits, 7 Quit, 8 to 10 the three debug buttons,
		// 11 their row. Inserting a button before index 8 shifts what the title's code hides.
		m_title.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "Campaign", go, "CampaignGame"), m_mode, m_title));
		m_title.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "Champion", go, "ChampionMode"), m_multiplayer, m_title));
		// With no target and no message, this button does nothing but what SceneKit.Opens gives
		// it.
		m_title.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "Multiplayer", null, null), m_multiplayer, m_title));
		m_title.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "Settings", null, null), m_settings, m_title));
		m_title.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "Shop", null, null), m_shop, m_title));
		m_title.achievmentsButton = SceneKit.Button(t, "Achievements", go, "AchievementsCallback");
		m_title.achievmentsButton.AddComponent<UISprite>();
		m_title.m_widgets.Add(m_title.achievmentsButton);
		m_title.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "Credits", m_soundtrack.gameObject, "ChangeMusicForCredits"), m_credits, m_title));
		m_title.m_widgets.Add(SceneKit.Button(t, "Quit", go, "QuitGameCallback"));
		// The row goes into m_widgets after its three buttons, so it lands at index 11, the last.
		GameObject debug = SceneKit.Child(t, "DebugButtons");
		debug.AddComponent<Collider>();
		m_title.m_widgets.Add(SceneKit.Button(debug.transform, "DebugUnlockMaps", go, "DebugUnlockMapsCallback"));
		m_title.m_widgets.Add(SceneKit.Button(debug.transform, "DebugDeleteSave", go, "DebugDeleteSaveCallback"));
		m_title.m_widgets.Add(SceneKit.Button(debug.transform, "DebugUnlockIAP", go, "DebugUnlockIAPCallback"));
		m_title.m_widgets.Add(debug);
		SceneKit.Set(m_title, "m_confirmationPanel", m_confirmation, "m_messagePanel", m_message, "m_loadingPanel", m_loading,
			"m_loadSavedGamePanel", m_loadSaved, "m_versionLabel", SceneKit.Label(t, "Version"),
			"m_loadingFromCloudLabel", SceneKit.Label(t, "LoadingFromCloud"), "m_tegraDetectLabel", tegra, "gamepadManager", gamepads,
			"m_shopUI", m_shop);

		// The text is set directly to this string, and ScreenText prints it as the label's text.
		SceneKit.Label(m_credits.transform, "Title").text = "title_label_broadsword";
		// Back is both the credits panel's only widget and its m_backTrigger; it also sends
		// ChangeMusicForMainMenu to undo the music change made by the Credits button.
		GameObject back = SceneKit.Opens(SceneKit.Button(m_credits.transform, "Back", m_soundtrack.gameObject, "ChangeMusicForMainMenu"), m_title, m_credits);
		m_credits.m_widgets.Add(back);
		m_credits.m_backTrigger = back;
	}

	// New campaign or continue, the campaign (France, England, Spain), its map of five quests, a quest's description.
	void Campaign()
	{
		Transform t = m_mode.transform;
		// Continue and NewCampaign both lead to m_select; only NewCampaign also sends
		// OnNewCampaign to the mode panel.
		GameObject resume = SceneKit.Opens(SceneKit.Button(t, "Continue", null, null), m_select, m_mode);
		GameObject newCampaign = SceneKit.Opens(SceneKit.Button(t, "NewCampaign", m_mode.gameObject, "OnNewCampaign"), m_select, m_mode);
		GameObject fog = SceneKit.Button(t, "FogOfWar", m_mode.gameObject, "OnToggleFogOfWar");
		// This needs a "Lbl" child under the button; without one, Find returns null and the
		// GetComponent call throws.
		m_mode.m_labelFow = fog.transform.Find("Lbl").GetComponent<UILabel>();
		m_mode.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Back", null, null), m_title, m_mode);
		// Widget indices: 0 Continue, 1 NewCampaign, 2 FogOfWar, 3 Back.
		m_mode.m_widgets.AddRange(new GameObject[] { resume, newCampaign, fog, m_mode.m_backTrigger });
		m_mode.m_newCampaignWarningUI = m_warning;
		m_mode.m_campaignSelectUI = m_select;

		t = m_warning.transform;
		SceneKit.Label(t, "Message").text = "title_label_newCampaignWarning";
		// After m_select, both the warning and the mode panel are passed, so starting anew
		// involves the two panels between the title menu and the campaign choice.
		m_warning.m_widgets.Add(SceneKit.Opens(SceneKit.Button(t, "StartNew", m_warning.gameObject, "OnNewCampaign"), m_select, m_warning, m_mode));
		// Null stands where other calls name the panel to open, so Cancel involves only the
		// warning panel.
		m_warning.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Cancel", null, null), null, m_warning);
		m_warning.m_widgets.Add(m_warning.m_backTrigger);

		t = m_select.transform;
		GameObject go = m_select.gameObject;
		m_select.m_flag = SceneKit.Add<UISprite>(t, "Flag");
		m_select.m_faction = SceneKit.Label(t, "Faction");
		m_select.m_desc = SceneKit.Label(t, "Description");
		m_select.m_prevButton = SceneKit.Button(t, "Previous", go, "OnPrevButton");
		m_select.m_nextButton = SceneKit.Button(t, "Next", go, "OnNextButton");
		GameObject choose = SceneKit.Button(t, "Select", go, "checkIfcanPlaySecondCampaign");
		choose.AddComponent<UIControllerWithoutClickCall>().m_toClose = new UI[] { m_select };
		choose.AddComponent<UIControllerWithoutClickCall>().m_toClose = new UI[0];
		GameObject factions = SceneKit.Child(t, "Factions");
		// The factions row gets a Collider like the title's debug row and stands as widget 0 ahead
		// of Select and Back.
		factions.AddComponent<Collider>();
		m_select.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Back", null, null), m_mode, m_select);
		m_select.m_widgets.AddRange(new GameObject[] { factions, choose, m_select.m_backTrigger });
		m_select.m_touchBlocker = SceneKit.Child(t, "TouchBlocker");
		// The blocker starts inactive, and ScreenText skips inactive children, so it lists nothing
		// until CampaignSelectUI turns it on.
		m_select.m_touchBlocker.SetActive(false);
		m_select.m_campaignMapUI = m_maps;
		SceneKit.Set(m_select, "m_messagePanel", m_message);

		// c follows the order of m_maps: 0 France, 1 England, 2 Spain.
		for (int c = 0; c < m_maps.Length; c++)
		{
			CampaignMapUI map = m_maps[c];
			// m_campIdx is the map's position in m_maps, so it matches the array that
			// CampaignSelectUI was handed.
			map.m_campIdx = c;
			map.m_campaignDescUI = m_desc;
			// Quests are numbered from 0, and each coin's index in m_coins equals its m_level.
			map.m_coins = new CampaignButton[5];
			// The map's own GameObject, not a button, is passed to SceneKit.Opens with m_desc and
			// the map.
			SceneKit.Opens(map.gameObject, m_desc, map);
			for (int q = 0; q < 5; q++)
			{
				GameObject coin = SceneKit.Button(map.transform, "Quest" + q, map.gameObject, "OnCampaignButton");
				// The image button's target is the button's "BG" sprite; without a "BG" child this
				// throws as with "Lbl".
				coin.AddComponent<BSUIImageButton>().target = coin.transform.Find("BG").GetComponent<UISprite>();
				SceneKit.Child(coin.transform, "Spr-Glow");
				map.m_coins[q] = coin.AddComponent<CampaignButton>();
				map.m_coins[q].m_level = q;
				// The keys are built from both indices: for c = 1, q = 3 they are
				// "title_label_campaign1Quest3" and "title_label_campaign1Quest3Desc".
				map.m_coins[q].m_title = "title_label_campaign" + c + "Quest" + q;
				map.m_coins[q].m_desc = "title_label_campaign" + c + "Quest" + q + "Desc";
				// Coins take widgets 0 to 4 and Back takes 5.
				map.m_widgets.Add(coin);
			}
			map.m_backTrigger = SceneKit.Opens(SceneKit.Button(map.transform, "Back", null, null), m_select, map);
			map.m_widgets.Add(map.m_backTrigger);
			// The map gets one panel to close (itself) and m_select to open.
			SceneKit.Set(map, "m_messagePanel", m_message, "m_panelsToClose", new UI[] { map }, "m_panelToOpen", m_select);
		}

		t = m_desc.transform;
		m_desc.m_title = SceneKit.Label(t, "Title");
		m_desc.m_desc = SceneKit.Label(t, "Description");
		m_desc.m_scrollBar = SceneKit.Add<UIScrollBar>(t, "ScrollBar");
		// The foreground sprite is a child of the scroll bar's own object.
		m_desc.m_scrollBar.foreground = SceneKit.Add<UISprite>(m_desc.m_scrollBar.transform, "Foreground");
		m_desc.m_dragPanel = m_desc.gameObject.AddComponent<UIDraggablePanel>();
		// The draggable panel drives the same scroll bar, so dragging the description and moving
		// the bar stay linked.
		m_desc.m_dragPanel.verticalScrollBar = m_desc.m_scrollBar;
		m_desc.m_widgets.Add(SceneKit.Button(t, "Play", m_desc.gameObject, "OnPlayButton"));
		m_desc.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Back", null, null), m_select, m_desc);
		m_desc.m_widgets.Add(m_desc.m_backTrigger);
	}

	// Widgets 0 to 3 the checkboxes, 4 the language, 5 to 7 the qualities, 8 back. The end-turn warning is an in-game
	// setting: SettingsUI loads it only away from "MainMenu", so the title's panel has no checkbox for it.
	void Settings()
	{
		Transform t = m_settings.transform;
		GameObject go = m_settings.gameObject;
		m_settings.m_sound = SceneKit.Checkbox(t, "Sound", go, "OnSoundChecked");
		m_settings.m_music = SceneKit.Checkbox(t, "Music", go, "OnMusicChecked");
		m_settings.m_battleScene = SceneKit.Checkbox(t, "BattleScenes", go, "OnBattleSceneChecked");
		m_settings.m_buildAutoZoom = SceneKit.Checkbox(t, "BuildAutoZoom", go, "OnBuildAutoZoomChecked");
		GameObject language = SceneKit.Button(t, "Language", null, null);
		// The language button holds only the current language's name in its "Lbl"; the two arrows
		// beside it carry the callbacks.
		m_settings.m_labelLanguage = language.transform.Find("Lbl").GetComponent<UILabel>();
		// The arrows are not in m_widgets, which keeps the qualities at 5 to 7 and back at 8.
		SceneKit.Button(t, "LanguageLeft", go, "OnLanguageLeftCallback");
		SceneKit.Button(t, "LanguageRight", go, "OnLanguageRightCallback");
		m_settings.m_widgets.AddRange(new GameObject[] { m_settings.m_sound.gameObject, m_settings.m_music.gameObject,
			m_settings.m_battleScene.gameObject, m_settings.m_buildAutoZoom.gameObject, language,
			SceneKit.Button(t, "QualityStandard", go, "OnQualityStandardCallback"), SceneKit.Button(t, "QualityEnhanced", go, "OnQualityEnhancedCallback"),
			SceneKit.Button(t, "QualityHeavyDuty", go, "OnQualityHeavyDutyCallback") });
		m_settings.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Back", null, null), m_title, m_settings);
		m_settings.m_widgets.Add(m_settings.m_backTrigger);
		m_settings.m_FESoundTrack = m_soundtrack;
		SceneKit.Set(m_settings, "m_loadingOverlay", m_loading, "m_messagePanel", m_message);
	}

	// Widget 0 restores; 1 to 12 the products in ShopUI's order, each with its price ("Lbl") and name; 13 back.
	void Shop()
	{
		Transform t = m_shop.transform;
		GameObject go = m_shop.gameObject;
		// products and SceneKit.ShopProducts run in parallel by index, so ShopProducts needs at
		// least 12 entries or the loop throws IndexOutOfRangeException.
		string[] products = { "Tech", "Spain", "Hapsburgs", "FullVersion", "HeavyInfantry", "MoorArcher", "BatteringRam", "FacingHills", "Ambush",
			"LightInfantry", "Crossbowman", "MountedArcher" };
		m_shop.m_widgets.Add(SceneKit.Button(t, "Restore", go, "RestoreCallback"));
		System.Collections.Generic.List<UILabel> names = new System.Collections.Generic.List<UILabel>();
		// Product i becomes widget i + 1 and names[i]: "Ambush", i = 8, is widget 9 with its name
		// label at names[8].
		for (int i = 0; i < products.Length; i++)
		{
			// Each button's message is the ShopProducts entry at the same index plus "Callback",
			// not the button's name.
			GameObject product = SceneKit.Button(t, products[i], go, SceneKit.ShopProducts[i] + "Callback");
			names.Add(SceneKit.Label(product.transform, "Name"));
			m_shop.m_widgets.Add(product);
		}
		// Back here sends OnBackCallback rather than going through SceneKit.Opens, so ShopUI's
		// code chooses where it returns.
		m_shop.m_backTrigger = SceneKit.Button(t, "Back", go, "OnBackCallback");
		m_shop.m_widgets.Add(m_shop.m_backTrigger);
		m_shop.m_scrollBar = SceneKit.Add<UIScrollBar>(t, "ScrollBar");
		m_shop.m_scrollBar.foreground = SceneKit.Add<UISprite>(m_shop.m_scrollBar.transform, "Foreground");
		// The Reset button is made and wired but never put in m_widgets, so the 0 to 13 numbering
		// of the widgets leaves it out.
		SceneKit.Set(m_shop, "m_storeItemLabels", names, "m_titleUI", m_title, "m_resetButton", SceneKit.Button(t, "Reset", go, "ResetCallback"),
			"m_loadingPanel", m_loading, "m_messagePanel", m_message, "m_confirmationPanel", m_confirmation);
	}

	// The multiplayer menu (widgets: 0 sign-in, 1 hot-seat, 2 online, 3 champion, 4 player level, 5 back), the online
	// menu, and the match settings (widgets 0 to 3 the map, goal and two faction rows, 4 fog of war, 5 start, 6 back).
	void Multiplayer()
	{
		Transform t = m_multiplayer.transform;
		GameObject go = m_multiplayer.gameObject;
		GameObject logIn = SceneKit.Button(t, "LogIn", go, "LogInCallback");
		SceneKit.Add<UISprite>(logIn.transform, "FG");
		m_multiplayer.m_widgets.AddRange(new GameObject[] { logIn, SceneKit.Button(t, "Hotseat", go, "HotseatCallback"),
			SceneKit.Button(t, "Online", go, "OnlineMatchCallback"), SceneKit.Button(t, "Champion", go, "ChampionCallback"),
			SceneKit.Button(t, "PlayerLevel", go, "PlayerLevelInfoCallback") });
		// m_widgets[4] is PlayerLevel, by the AddRange order above; reordering that array moves
		// the medal under another button.
		SceneKit.Set(m_multiplayer, "m_spriteMedal", SceneKit.Add<UISprite>(m_multiplayer.m_widgets[4].transform, "Medal"));
		// Back is added after the medal lookup, so it takes index 5.
		m_multiplayer.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Back", null, null), m_title, m_multiplayer);
		m_multiplayer.m_widgets.Add(m_multiplayer.m_backTrigger);
		SceneKit.Set(m_multiplayer, "m_uiMatchSettings", m_matchSettings, "m_uiOnlineMulti", m_online, "m_messagePanel", m_message,
			"m_loadingPanel", m_loading);

		t = m_online.transform;
		go = m_online.gameObject;
		m_online.m_widgets.AddRange(new GameObject[] { SceneKit.Button(t, "InviteFriend", go, "InviteFriendCallback"),
			SceneKit.Button(t, "ViewInvites", go, "ViewInvitesCallback"), SceneKit.Button(t, "QuickMatch", go, "QuickMatchCallback") });
		m_online.m_backTrigger = SceneKit.Opens(SceneKit.Button(t, "Back", null, null), m_multiplayer, m_online);
		m_online.m_widgets.Add(m_online.m_backTrigger);
		SceneKit.Set(m_online, "m_uiMatchSettings", m_matchSettings, "m_messagePanel", m_message, "m_loadingPanel", m_loading);

		MultiplayerMatchSettingsUI ui = m_matchSettings;
		t = ui.transform;
		MatchSettingsSelection map = Selection<MapMatchSettingsSelection>("Map");
		MatchSettingsSelection goal = Selection<GoalMatchSettingsSelection>("Goal");
		MatchSettingsSelection faction1 = Selection<FactionMatchSettingsSelection>("Faction1");
		MatchSettingsSelection faction2 = Selection<FactionMatchSettingsSelection>("Faction2");
		// Only the second faction row is flagged; the first keeps the default of m_isSecondPlayer.
		SceneKit.Set(faction2, "m_isSecondPlayer", true);
		GameObject fog = SceneKit.Button(t, "FogOfWar", ui.gameObject, "OnToggleFogOfWar");
		GameObject start = SceneKit.Button(t, "Start", ui.gameObject, "OnStartCallback");
		ui.m_backTrigger = SceneKit.Button(t, "Back", ui.gameObject, "OnBackCallback");
		// Match settings widgets: 0 Map, 1 Goal, 2 Faction1, 3 Faction2, 4 FogOfWar, 5 Start, 6
		// Back. The two ready checkboxes are wired below but are not widgets.
		ui.m_widgets.AddRange(new GameObject[] { map.gameObject, goal.gameObject, faction1.gameObject, faction2.gameObject, fog, start, ui.m_backTrigger });
		SceneKit.Set(ui, "m_selectionMap", map, "m_selectionGoal", goal, "m_selectionFaction01", faction1, "m_selectionFaction02", faction2,
			"m_btnFogOfWar", fog, "m_btnStartGame", start, "m_cbP1", SceneKit.Checkbox(t, "Player1Ready", null, null),
			"m_cbP2", SceneKit.Checkbox(t, "Player2Ready", null, null), "m_uiMultiplayerMode", m_multiplayer, "m_quickMatchPanel", m_quickMatch,
			"m_loadingPanel", m_loading, "m_messagePanel", m_message, "m_confirmationPanel", m_confirmation, "m_shopPanel", m_shop,
			"m_controllerPanel", m_controllers);

		SceneKit.Set(m_quickMatch, "m_message", SceneKit.Label(m_quickMatch.transform, "Message"));
		// Cancel is the quick match panel's back trigger and its only widget.
		m_quickMatch.m_backTrigger = SceneKit.Button(m_quickMatch.transform, "Cancel", m_quickMatch.gameObject, "CancelCallback");
		m_quickMatch.m_widgets.Add(m_quickMatch.m_backTrigger);
		// The controllers panel gets just a message label and no widgets.
		m_controllers.m_message = SceneKit.Label(m_controllers.transform, "Message");
	}

	// A row of the match settings: its value ("Lbl") between a left and a right arrow.
	T Selection<T>(string name) where T : MatchSettingsSelection
	{
		// Each row is a component made under the match settings panel, given a Collider like the
		// other rows, and then wired by field name.
		T selection = SceneKit.Add<T>(m_matchSettings.transform, name);
		selection.gameObject.AddComponent<Collider>();
		SceneKit.Set(selection, "m_label", SceneKit.Label(selection.transform, "Lbl"));
		// m_buttons holds the left arrow first and the right second.
		SceneKit.Set(selection, "m_buttons", new System.Collections.Generic.List<GameObject> {
			SceneKit.Button(selection.transform, "Left", selection.gameObject, "OnLeftCallback"),
			SceneKit.Button(selection.transform, "Right", selection.gameObject, "OnRightCallback") });
		SceneKit.Set(selection, "m_matchSettingUI", m_matchSettings);
		return selection;
	}

	// The generic panels: resume the autosave, a yes/no question, a message, the loading overlay.
	void Panels()
	{
		Transform t = m_loadSaved.transform;
		SceneKit.Label(t, "Message").text = "title_label_resumeSavedGame";
		// Resume (widget 0) sends YesCallback and Discard (1) sends NoCallback; this panel gets no
		// m_backTrigger.
		m_loadSaved.m_widgets.AddRange(new GameObject[] { SceneKit.Button(t, "Resume", m_loadSaved.gameObject, "YesCallback"),
			SceneKit.Button(t, "Discard", m_loadSaved.gameObject, "NoCallback") });

		t = m_confirmation.transform;
		m_confirmation.m_title = SceneKit.Label(t, "Title");
		m_confirmation.m_message = SceneKit.Label(t, "Message");
		m_confirmation.m_widgets.Add(SceneKit.Button(t, "Yes", m_confirmation.gameObject, "YesCallback"));
		// No is the confirmation panel's back trigger and widget 1, after Yes.
		m_confirmation.m_backTrigger = SceneKit.Button(t, "No", m_confirmation.gameObject, "NoCallback");
		m_confirmation.m_widgets.Add(m_confirmation.m_backTrigger);

		t = m_message.transform;
		m_message.m_title = SceneKit.Label(t, "Title");
		m_message.m_message = SceneKit.Label(t, "Message");
		m_message.m_backTrigger = SceneKit.Button(t, "Confirm", m_message.gameObject, "ConfirmCallback");
		// Confirm's "Lbl" is kept as m_buttonLabel, so its caption can differ from message to
		// message.
		m_message.m_buttonLabel = m_message.m_backTrigger.transform.Find("Lbl").GetComponent<UILabel>();
		m_message.m_widgets.Add(m_message.m_backTrigger);

		// The loading overlay has a message and no buttons.
		m_loading.m_message = SceneKit.Label(m_loading.transform, "Message");
	}

	// The front end's music: one blank placeholder track for each list.
	FrontEndSoundtrack Soundtrack()
	{
		GameObject go = new GameObject("FrontEndSoundtrack");
		go.AddComponent<AudioSource>();
		FrontEndSoundtrack soundtrack = go.AddComponent<FrontEndSoundtrack>();
		// Resources.Load returns null when no asset is at that path; then all three slots below
		// hold null, and the cast still succeeds.
		AudioClip clip = (AudioClip)Resources.Load("Music/FrontEnd", typeof(AudioClip));
		// The one clip fills the main menu list, the campaign list and the credits slot alike.
		SceneKit.Set(soundtrack, "m_mainMenuTracks", new AudioClip[] { clip }, "m_campaignTracks", new AudioClip[] { clip }, "m_creditsTrack", clip);
		return soundtrack;
	}

	// The fonts (blank placeholders) and the labels that switch to the Russian font: the panels' titles and messages.
	void Fonts()
	{
		// The fonts are children of the FontManager object, so they live and go with it.
		FontManager fonts = new GameObject("FontManager").AddComponent<FontManager>();
		fonts.m_charlemagneStdBoldFont = SceneKit.Add<UIFont>(fonts.transform, "CharlemagneStdBold");
		fonts.m_daunPenhFont = SceneKit.Add<UIFont>(fonts.transform, "DaunPenh");
		fonts.m_arialFont = SceneKit.Add<UIFont>(fonts.transform, "Arial");
		fonts.m_notoSerifRegularFont = SceneKit.Add<UIFont>(fonts.transform, "NotoSerifRegular");
		// These arrays are built from label fields set by Panels, Campaign and Settings, which is
		// why Make calls Fonts last.
		fonts.m_charlemagneStdBoldLabels = new UILabel[] { m_confirmation.m_title, m_message.m_title, m_desc.m_title };
		fonts.m_arialLabels = new UILabel[] { m_confirmation.m_message, m_message.m_message, m_desc.m_desc, m_settings.m_labelLanguage };
		// The fonts are assigned here as well as listed, so the labels show them from the start.
		foreach (UILabel label in fonts.m_charlemagneStdBoldLabels)
		{
			label.font = fonts.m_charlemagneStdBoldFont;
		}
		foreach (UILabel label in fonts.m_arialLabels)
		{
			label.font = fonts.m_arialFont;
		}
	}
}

// As the scene starts: the shop, awake since the load, closes, and the title panel opens.
public class TitleStart : MonoBehaviour
{
	public UI m_title;
	public UI m_shop;

	/// <summary>
	/// Start runs after the Awake of every object built in the scene, so the shop has had its Awake
	/// before it is closed here.
	/// </summary>
	void Start()
	{
		// Closing the shop before opening the title leaves the title as the only panel open.
		m_shop.Close();
		m_title.Open();
	}
}
