/*
 * Runs one campaign mission on top of the shared Game flow. It reads the campaign and quest index
 * from Statics and turns them into a level number, which indexes the per-level tables for goals,
 * AI behaviour and tutorials. Awake fills the two player slots and hooks the end-turn confirmation
 * panel, and Start localizes the texts, sets up the AI and opens the first tutorial message. On
 * the two tutorial levels, taps, gamepad presses, drags, pinches and turn ends are filtered by the
 * current tutorial step; continue presses on the tutorial panel usually move that step on, through
 * delayed Invoke calls, camera-move events and panel events. Battle results feed achievements, and
 * Complete records progress in the profile and unlocks the next quest or campaign.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CampaignGame : Game
{
    [SerializeField]private EndTurnPanel m_endTurnPanel;
    /// <summary>
    /// Zero-based indices; Awake overwrites both from Statics, so values set in the inspector don't
    /// survive.
    /// </summary>
    public int CampaignId;
    public int QuestIndex;
    /// <summary>
    /// Read only by increaseAliveTrurn; with neededTurnsForwin left at 0, the first turn counted in
    /// endure mode already wins.
    /// </summary>
    public bool endureTurnsMode=false;
    public int neededTurnsForwin=0;
    /// <summary>
    /// Counts only turns the local player ends while endureTurnsMode is on.
    /// </summary>
    private int turnsAlive;
    public BattlePlayer player1;
    public AIPlayer player2;
    /// <summary>
    /// Set when the local player's unit dies in any battle; winning with it still false unlocks
    /// kAGoodBattleID in Complete.
    /// </summary>
    private bool didTakeCasualty=false;
    [SerializeField]private TutorialPanel2 m_tutorialPanel = null;
    [SerializeField]private GenericMessagePanel m_promptPanel = null;
    /// <summary>
    /// 5 * CampaignId + QuestIndex, so each campaign owns five consecutive levels; campaign 1 quest
    /// 2 gives level 7. It indexes GoalsTexts, IsAggressive and IsTutorialLevel.
    /// </summary>
    private int m_level=0;
    /// <summary>
    /// Tracks the two one-off level 0 messages: HasTriggered means the message is queued but not
    /// yet acknowledged, and HasViewedTutorial means continue has been pressed for it.
    /// </summary>
    private enum TutorialState {
        NotTriggered = 0,
        HasTriggered,
        HasViewedTutorial,
    }
    /// <summary>
    /// Raised by BattleSceneOver after the first battle scene; EndTurn and OnContinueEvent read it.
    /// </summary>
    private TutorialState SeenBattleScene;
    /// <summary>
    /// Raised when a battle scene ends on the local turn and the enemy has no troops left.
    /// </summary>
    private TutorialState AnnihilateEnemyTroops;

    /// <summary>
    /// Start replaces every entry with localized text, so these English strings are only the
    /// initial content.
    /// </summary>
    private string[] StartTutorialTexts = new string[]{
        "Welcome to the battlefield.  In order to win, you must capture the fortification to the east of your starting location.  They have 2 units guarding the location, so you will be able to experience movement and combat as you free the location.  Be careful though, when you try to take the fortification they will not just surrender.",
        "Archers are ranged units that can attack from multiple spaces away.  Since you are forced to cross the rivers only at bridges, the enemy will be able to focus their attention on this one spot.  Figure out which unit you have is best for taking out archers and attempt to cross the river and capture enemy position. ",
        "On your way to Jargeau, capture and obtain resources.  Peasants are the only unit which can build on marked tiles.  To build, move your peasant onto the marked tiles, select the peasant and you will now see a build option.  It will take one turn to complete the construction.  You will also be passively gathering tech points every turn which can be spent on a variety of categories.  By spending points in certain categories, you will unlock new abilities; from building additional supplies around your resource nodes to new units.  Just make sure you build the appropriate building around your main town in order to train and create these new units.",
        "You will now be fighting even forces so use all you have learned in the previous battles to secure the victory.",
        "The pride and joy of the English army is the English bowmen, while the french have the excellent cavalry.  The units for these countries get additional bonuses compared to there counterparts for other countries.  You will be fighting superior numbers from the start.  Lets see if your cavalry bonus can beat out the archers for England.",
        "The English Army landed at Saint-Vaast-La-Hougue. They met light resistance as the Genoese Crossbowmen had withdrawn earlier due to lack of pay.",
        "After consolidating his forces, Edward moved down the Cheborg peninsula.",
        "At the town of Caen, the French prepared for a siege. But instead of holding out for weeks until help could arrive, the English took the town in a day.",
        "To slow down and trap the English forces, the French destroyed bridges across the Somme. Desperate to find a way across, Edward choose the ford at Blanchetaque. What he found was a large French force waiting for him.",
        "On the outskirts of the town of Crecy, the English set up a defensive position waiting for the French Royal army under the command of King Philip. Edward had his knights dismount and fight on foot, shoulder to shoulder with the men at arms. The French army was much larger but did not wait before attacking, thus was tired and disorganised.",
    };

    /// <summary>
    /// One entry per level, indexed by m_level in WinCondition; Start overwrites all 15 with
    /// localized text, and WinCondition tells kill goals apart by comparing against that localized
    /// text.
    /// </summary>
    private string[] GoalsTexts = new string[]{
        "Capture the Enemy Capital.",
        "Capture the Enemy Capital.",
        "Capture the Enemy Capital.",
        "Capture the Enemy Capital.",
        "Capture the Enemy Capital.",
        "Kill all Enemies.",
        "Kill all Enemies.",
        "Capture the Enemy Capital.",
        "Capture the Enemy Capital.",
        "Capture the Enemy Capital.",
        "Survive 10 turns",
        "Kill all Enemies.",
        "Kill all Enemies.",
        "Capture the Enemy Capital.",
        "Kill all Enemies.",
    };

    /// <summary>
    /// Indexed by QuestIndex, not m_level, so each quest position shares one value across
    /// campaigns.
    /// </summary>
    private bool[] AICanTrainUnits = new bool[]{false,false,true,true, true}; //this has to be synced with the number of quest we have
    /// <summary>
    /// Indexed by m_level.
    /// </summary>
    private bool[] IsAggressive = new bool[]{true,true,false,false,false,true,true,true,true,true,true,true,true,true,true}; //this has to be synced with the number of quest we have
    /// <summary>
    /// Only levels 0 and 1, the first two quests of campaign 0, are tutorial levels, and every
    /// tutorial branch below tests for exactly those two levels.
    /// </summary>
    private bool[] IsTutorialLevel = new bool[]{true,true, false, false,false,false,false,false,false,false,false,false,false,false,false}; //this has to be synced with the number of quest we have //for mission without tutorial. is false
    /// <summary>
    /// Current tutorial step, starting at 1. OnContinueEvent increments it, and OnSkipEvent jumps
    /// it to 143, past every threshold tested here (8, 9, 10, 11, 14), which opens normal input and
    /// turn ending.
    /// </summary>
    private int  m_tutorialNumber = 1;

    /// <summary>
    /// Static, so it is shared by every instance. It is true while a tutorial message is up, and
    /// the after-battle and attack-base messages check it so they don't open over another message.
    /// </summary>
    public static bool m_isShowingTutorial = false;
    
	public override void Awake()
    {
        // Outside campaign mode the component removes itself, and none of the rest of Awake runs,
        // base.Awake included.
        if(Statics.GetGameType() != GameType.Campaign)
        {
            Destroy(GetComponent<CampaignGame>());
        }
        else
        {
            CampaignId = Statics.GetCampaignIndex();
            QuestIndex =  Statics.GetQuestIndex();
            m_level = (5*CampaignId) + QuestIndex;
            if(Statics.GetGameType() == GameType.Campaign)
            {
                // Player slots 1 and 2 are filled before base.Awake runs.
                asignPlayers();
            }
            Debug.Log("MAP ID: "+CampaignId+"QUEST ID: "+ QuestIndex + " LEVEL: " + m_level);
            
            base.Awake();
            // One-based label: campaign 0 quest 2 is logged as "1_3". Complete, Quit and
            // BackToMainMenu build the same label.
            string label = (CampaignId + 1)+ "_" + (QuestIndex+1);
            Analytics.Instance.LogEvent(new EventHitBuilder()
                                        .SetEventCategory("Campaign")
                                        .SetEventAction("Played")
                                        .SetEventLabel(label));
            // Panel button 1 toggles the don't-show-again option, button 2 confirms the turn end
            // and button 3 cancels.
            m_endTurnPanel.OnFunction1Event +=NoShowAgainPanel;
            m_endTurnPanel.OnFunction2Event +=endMyTurn;
            m_endTurnPanel.OnFunction3Event +=cancelEndTurn;
        }
	}

    public override void Start(){
        // Localized strings replace the English defaults before base.Start; the indices written
        // here must stay inside each array's size.
        StartTutorialTexts [0] = Localization.Localize("stage_label_startTut00");
        StartTutorialTexts [1] = Localization.Localize("stage_label_startTut01");
        StartTutorialTexts [2] = Localization.Localize("stage_label_startTut02");
        StartTutorialTexts [3] = Localization.Localize("stage_label_startTut03");
        StartTutorialTexts [4] = Localization.Localize("stage_label_startTut04");
        StartTutorialTexts [5] = Localization.Localize("stage_label_startTut05");
        StartTutorialTexts [6] = Localization.Localize("stage_label_startTut06");
        StartTutorialTexts [7] = Localization.Localize("stage_label_startTut07");
        StartTutorialTexts [8] = Localization.Localize("stage_label_startTut08");
        StartTutorialTexts [9] = Localization.Localize("stage_label_startTut09");

        GoalsTexts [0] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [1] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [2] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [3] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [4] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [5] = Localization.Localize("game_label_killAllEnemies");
        GoalsTexts [6] = Localization.Localize("game_label_killAllEnemies");
        GoalsTexts [7] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [8] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [9] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [10] = Localization.Localize("game_label_survive");
        GoalsTexts [11] = Localization.Localize("game_label_killAllEnemies");
        GoalsTexts [12] = Localization.Localize("game_label_killAllEnemies");
        GoalsTexts [13] = Localization.Localize("game_label_captureTheEnemyCapital");
        GoalsTexts [14] = Localization.Localize("game_label_killAllEnemies");

        base.Start();
        // Seeded with the current second, a value from 0 to 59.
        MonoRandom.randomSeed = DateTime.Now.Second;
        SceneControl.lastCampaign = CampaignId;

        // The goal message index comes from Statics.GetCurrentCameraIndex.
        InGameUI.m_goalPanel.SetTitleAndMessage(Localization.Localize("game_label_goal"), GoalsTexts[Statics.GetCurrentCameraIndex()]);
        // Slot 2 holds the AI placed by asignPlayers; the quest position decides whether it can
        // train units, and the level decides whether it is aggressive.
        AIPlayer ai = Players[2] as AIPlayer;
        ai.AICanTrainUnits = AICanTrainUnits[QuestIndex];
        ai.IsAgressive = IsAggressive[m_level];

        // If the help UI is already open, the first message waits for it to close through
        // HelpPanelClose.
        if(IsTutorialLevel[m_level]){
            if(!InGameUI.m_helpUI.m_isOpen){
                ShowTutorialMessage();
            }else{
                InGameUI.m_helpUI.OnCloseCompleteEvent += HelpPanelClose;
            }
        }
    }

    protected override void HandleGamepadInput(){
        // On tutorial levels a press of button 0 goes through the tutorial filter with the tile
        // under the cursor, and the press is dropped when there is no such tile; every other input
        // keeps its normal handling.
        if(IsTutorialLevel[m_level]){
            if(Controller.IsButtonDown(0)){
                if(TileInCursor == null)
                    return;
                CheckInputValidForTutorial(TileInCursor);
            }else{
                base.HandleGamepadInput();
            }
        }else{
            base.HandleGamepadInput();
        }
    }

    protected override void OnDrag(DragGesture p_gesture)
    {
        // Panning and zooming stay locked on tutorial levels until step 8 on level 0 or step 9 on
        // level 1; a skip sets the step to 143, which unlocks both.
        if ( !IsTutorialLevel[m_level] || 
            (m_level==0 && m_tutorialNumber>=8) ||
            (m_level==1 && m_tutorialNumber>=9))
        {
            base.OnDrag(p_gesture);
        }
    }

    protected override void OnPinch(PinchGesture p_gesture){
        if (!IsTutorialLevel[m_level] || 
            (m_level==0 && m_tutorialNumber>=8) ||
            (m_level==1 && m_tutorialNumber>=9))
        {
            base.OnPinch(p_gesture);
        }
    }

    protected override void OnTap(TapGesture p_gesture){
        // Taps that hit no collider are ignored; otherwise the tapped TileNode and the gesture go
        // to the tutorial filter, so it can forward the tap to base.OnTap.
        if(IsTutorialLevel[m_level])
        {
            if(p_gesture.Hit.collider == null){
                return;
            }

            TileNode hitNode = p_gesture.Hit.collider.GetComponent<TileNode>();
            CheckInputValidForTutorial(hitNode, p_gesture);
        }else{
            base.OnTap(p_gesture);
        }
    }

    /// <summary>
    /// Slot 1 is the human BattlePlayer and slot 2 the AIPlayer. Faction and name depend on the
    /// campaign, and any other CampaignId keeps the values already set on the components.
    /// </summary>
    void asignPlayers(){
        Players [1] = player1;
        Players [2] = player2;

        if (CampaignId == 0) {
            Players [1].Faction = Faction.France;
            Players [1].Name = "France";
            Players [2].Faction = Faction.England;
            Players [2].Name = "enemy";

        } else if (CampaignId == 1) {
            Players [1].Faction = Faction.England;
            Players [1].Name = "England";
            Players [2].Faction = Faction.France;
            Players [2].Name = "enemy";

        }else if (CampaignId == 2){
            Players [1].Faction = Faction.Spain;
            Players [1].Name = "Henry de Trastamara";
            Players [2].Faction = Faction.Spain;
            Players [2].Name = "Peter de Castile";
        }
    }

    /// <summary>
    /// Decides for each tutorial step what happens to the input. With a gesture the input goes on
    /// to base.OnTap, and without one to base.HandleGamepadInput. On level 0 below step 8, and on
    /// level 1 below step 9, it takes the gamepad path even for a tap.
    /// </summary>
    void CheckInputValidForTutorial(TileNode p_hitNode, TapGesture p_gesture = null){

        Unit unit = p_hitNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;

        if(m_level == 0)
        {
            // Step 8 accepts only a unit of the current team: it centres the camera on it, selects
            // it, opens troop selection and shows the next message after half a second. Any other
            // choice gets a prompt.
            if(m_tutorialNumber == 8){
                if(unit && unit.Team == CurrentTeam)
                {
                    m_gameCamera.MoveToTile(p_hitNode);

                    SelectTile(p_hitNode,true);
                    TroopSelect();
                    Invoke("ShowTutorialMessage",0.5f);
                }
                else
                {
                    m_promptPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_chooseUnitFromYourFaction"),"title_button_continue");
                }
            }else if(m_tutorialNumber == 9)
            {
                // Step 9 selects the tile and then sets the controller state directly. A visible
                // tile holding the selected troop opens its action prompt, any other visible tile
                // moves the selected troop there, and a hidden tile with an own troop that hasn't
                // finished its turn shows that troop's move tiles.
                SelectTile(p_hitNode, true);
                Troop troop = TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;

                if(p_hitNode.IsVisible)
                {
                    if(troop == SelectedTroop)
                    {
                        ChangeControllerState(ShowingActionPrompt.Instance);
                    }
                    else
                    {
                        ChangeControllerState(MovingUnitToTile.Instance);
                    }
                }else if(troop && troop.Team == CurrentTeam && !troop.IsTurnComplete){
                    ChangeControllerState(ShowingMoveTiles.Instance);
                }
                else
                {
                    m_promptPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_chooseTileOrSwitchUnit"),"title_button_continue");
                }
            }else if(m_tutorialNumber == 14){
                if(p_gesture != null){
                    base.OnTap(p_gesture);
                }else{
                    base.HandleGamepadInput();
                }

                if(GetControllerState() is ShowingMoveTiles)
                {
                    List<TileNode> enemyList = SelectedTroop.GetAllEnemiesInMoveAndAttackRange();
                    if(enemyList != null && enemyList.Count > 0)
                    {
                        ShowTutorialMessage();
                    }
                }
            }else if(m_tutorialNumber >=10){
                if(p_gesture != null){
                    base.OnTap(p_gesture);
                }else{
                    base.HandleGamepadInput();
                }
            }else{
                base.HandleGamepadInput();
            }
        }

        if(m_level == 1)
        {
            // Level 1 has only the one gate, at step 9.
            if(m_tutorialNumber >= 9)
            {
                if(p_gesture != null){
                    base.OnTap(p_gesture);
                }else{
                    base.HandleGamepadInput();
                }
            }else{
                base.HandleGamepadInput();
            }
        }
    }

    /// <summary>
    /// Works out which side of the fight belongs to the local player. If both units are the
    /// player's, the defender ends up in both roles.
    /// </summary>
    public override void OnBattleComplete(Unit attacker,Unit defender){
        Unit myDefenderUnit = null;
        Unit enemyDefenderUnit = null;

        if(attacker.IsMine){
            myDefenderUnit = attacker;
            enemyDefenderUnit = defender;
        }
        if(defender.IsMine){
            myDefenderUnit = defender;
            enemyDefenderUnit = attacker;
        }
 
        // Health at or below Mathf.Epsilon counts as a death.
        if(myDefenderUnit && myDefenderUnit.Health <= Mathf.Epsilon){
            didTakeCasualty = true;
        }
        if(enemyDefenderUnit && enemyDefenderUnit.Health <= Mathf.Epsilon){
            // Enemy kills count toward a faction glory achievement in campaigns 0 and 1 only.
            switch(CampaignId){
            case 0:
                AchievementManager.IncrementAchievement(AchievementList.kForFrenchGloryID, 1);
                break;
            case 1:
                AchievementManager.IncrementAchievement(AchievementList.kForEnglishGloryID, 1);
                break;
            default:
                break;
            }
        }
        base.OnBattleComplete(attacker,defender);
        // Map particles are switched back on after the base battle handling.
        if(m_weather!=null)
            m_weather.ActiveMapParticles ();
    }

    public override void Complete(BattlePlayer winner)
    {
        // The result is logged with the whole seconds since the level loaded, before base.Complete
        // runs; progress is written only when the local player wins.
        string action = winner.IsMe ? "Won" : "Lose";
        string label = (CampaignId + 1)+ "_" + (QuestIndex+1);

        Analytics.Instance.LogEvent("Campaign",action, label,Convert.ToInt64(Time.timeSinceLevelLoad));
        base.Complete (winner);

        if (winner.IsMe)
        {
            // The finished quest is marked 2, and the next quest is raised from 0 to 1 only, so a
            // quest already marked 2 is never lowered.
            Profile.GetCampaign(CampaignId).quests[QuestIndex] = 2;

            int newQuest = QuestIndex+1;
            // Winning the fifth quest (index 4) gives newQuest 5 and unlocks across campaigns
            // instead of within one.
            if(newQuest > 4)
            {
                if(CampaignId == 0)
                {
                    if(Profile.GetCampaign(CampaignId+1).quests[0] == 0) 
                    {
                        Profile.GetCampaign(CampaignId+1).quests[0] = 1;
                    }

                    // SecondCampaignUnlockedPrompt moves from 0 to 1 after campaign 0 is finished,
                    // and to 3 after campaign 1 if it is at most 2; later campaigns unlock nothing
                    // here.
                    if (CampaignId == 0 && (PlayerPrefs.GetInt("SecondCampaignUnlockedPrompt") == 0)) 
                    {
                        PlayerPrefs.SetInt("SecondCampaignUnlockedPrompt", 1);
                    }

                }else if(CampaignId == 1 && (PlayerPrefs.GetInt("SecondCampaignUnlockedPrompt") <= 2 )) 
                {
                    PlayerPrefs.SetInt("SecondCampaignUnlockedPrompt", 3);
                }
            }else{
                if(Profile.GetCampaign(CampaignId).quests[newQuest] == 0) 
                {
                    Profile.GetCampaign(CampaignId).quests[newQuest] = 1;
                }
            }

            // Progress is saved locally first, then to the cloud.
            Profile.Save();
            Profile.saveInCloud();

            if(achievementManager){
                AchievementManager.UnlockAchievement(AchievementList.kItBeginsID);
                // Integer division: NumTurns 15 gives 7 and qualifies, while 16 gives 8 and
                // doesn't.
                if(NumTurns/2<8){
                    AchievementManager.UnlockAchievement(AchievementList.kSavingDaylightID);
                }
                if(!didTakeCasualty){
                    AchievementManager.UnlockAchievement(AchievementList.kAGoodBattleID);
                }
                if(numberOfSawmills >=5 ){
                    AchievementManager.UnlockAchievement(AchievementList.kLumberBaronID);
                }

                // The final quest unlocks a campaign-specific victory achievement for campaigns 0
                // and 1 only.
                if(QuestIndex == 4){
                    switch(CampaignId){
                    case 0:
                        AchievementManager.UnlockAchievement(AchievementList.kVictorieuxID);
                        break;
                    case 1:
                        AchievementManager.UnlockAchievement(AchievementList.kVictoriousID);
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                    default:
                        break;
                    }
                }
            }
        }
    }

    // The quest's goal as its goal text says it: kill all enemies, or else hold and take the capitals.
    protected override string WinCondition
    {
        // Relies on Start having localized GoalsTexts with the same key. The survive goal doesn't
        // match the kill text, so it gets the capture label.
        get { return GoalsTexts[m_level] == Localization.Localize("game_label_killAllEnemies") ? "title_button_annihilateAllEnemies" : "title_button_captureTheTown"; }
    }

    /// <summary>
    /// In endure mode, each turn the local player ends counts, and the player wins once the count
    /// reaches neededTurnsForwin: with 10 needed, the tenth turn end calls Complete before
    /// base.EndTurn runs.
    /// </summary>
    void increaseAliveTrurn()
    {
        if(endureTurnsMode && CurrentPlayer.IsMe)
        {
            turnsAlive ++;
            if(turnsAlive >=neededTurnsForwin)
        {
            Complete(CurrentPlayer);
        }
        }
    }

    public override void EndTurn(){
        // On level 0 the turn can end only from step 11. A pending after-battle or annihilation
        // message is queued again for the next turn; the annihilation branch marks its message as
        // viewed here, while the after-battle flag is cleared only by OnContinueEvent.
        if(IsTutorialLevel[m_level])
        {
            if(m_level == 0)
            {
                if(m_tutorialNumber > 10){
                    if(SeenBattleScene == TutorialState.HasTriggered)
                    {
                        Invoke("ShowAfterBattleSceneTutorial", 0.5f);
                        increaseAliveTrurn();
                        base.EndTurn();
                    }
                    else if(AnnihilateEnemyTroops == TutorialState.HasTriggered)
                    {
                        AnnihilateEnemyTroops = TutorialState.HasViewedTutorial;
                        Invoke("ShowAttackEnemyBaseTutorial", 0.5f);
                        increaseAliveTrurn();
                        base.EndTurn();
                    }else if(m_tutorialNumber == 11 ){
                        InGameUI.m_strategyPanel.Close();
                        Invoke("ShowTutorialMessage", 0.75f);
                        BattleScene.BattleSceneOverEvent+= BattleSceneOver;
                    }else if(m_tutorialNumber == 12){
                        Invoke("ShowTutorialMessage", 0.5f);
                        increaseAliveTrurn();
                        base.EndTurn();
                    }else{
                        base.EndTurn();
                    }
                }else{
                    // Before step 11, ending the turn only shows a finish-the-tutorial prompt.
                    m_promptPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_finishTutorial"),"title_button_continue");
                }
            }

            // Level 1 blocks the turn end until step 9.
            if(m_level == 1){
                if(m_tutorialNumber >= 9){
                    base.EndTurn();
                }else{
                    m_promptPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_finishTutorial"),"title_button_continue");
                }
            }
        }else{
            increaseAliveTrurn();
            base.EndTurn();
        }
    }

    public void showEndTurnPanel(){
        // The preference defaults to 1, which means the player is asked to confirm;
        // NoShowAgainPanel sets it to 0, and then the turn ends at once.
        if (PlayerPrefs.GetInt ("endTurnPanel", 1) != 0) {
            m_endTurnPanel.ShowMessage (Localization.Localize ("game_button_endTurn"), Localization.Localize ("title_label_areYouSureEndTurn"));
        } else {
            EndTurn ();
        }
    }

    void ShowTutorialMessage(){

        // && binds before ||, so the check returns for every level above 1 and for level 1 from
        // step 10 on; level 0 has no step cutoff here.
        if( m_level + 1 > 2 || m_level + 1 >=2 && m_tutorialNumber>=10 )
        {
            return;
        }

        // The text key is built from the level and step, both padded to two digits: level 0 step 3
        // gives "game_label_mission01line03". The skip and continue handlers are attached only
        // when the panel reports that it showed the message.
        if(m_tutorialPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_mission" + (m_level +1).ToString("D2")+"line"+m_tutorialNumber.ToString("D2"))))
        {
            m_isShowingTutorial = true;
            m_tutorialPanel.OnFunction1Event += OnSkipEvent;
            m_tutorialPanel.OnFunction2Event += OnContinueEvent;
        }
    }

    void ShowAfterBattleSceneTutorial(){
        if(CurrentPlayer.IsMe && !skipBattles && !m_isShowingTutorial)
        {
            if(m_tutorialPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_mission01line15")))
            {
                m_isShowingTutorial = true;
                m_tutorialPanel.OnFunction1Event += OnSkipEvent;
                m_tutorialPanel.OnFunction2Event += OnContinueEvent;
            }
        }
    }

    void ShowAttackEnemyBaseTutorial(){
        if(CurrentPlayer.IsMe && !m_isShowingTutorial){
            if(m_tutorialPanel.ShowMessage(Localization.Localize("stage_label_tutorial"), Localization.Localize("game_label_mission01line16")))
            {
                m_isShowingTutorial = true;
                m_tutorialPanel.OnFunction1Event += OnSkipEvent;
                m_tutorialPanel.OnFunction2Event += OnContinueEvent;
            }
        }
    }
    private void NoShowAgainPanel()
    {
        // Flips "endTurnPanel" between 1 and 0. Going to 0 ticks the checkbox sprite on widget 2,
        // which turns confirmations off. The settings UI is then told to update its own state.
        Debug.Log (PlayerPrefs.GetInt ("endTurnPanel"));
        if (PlayerPrefs.GetInt ("endTurnPanel", 1) == 1) {
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton> ().target.spriteName = "cbx_on";
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton> ().normalSprite = "cbx_on"; 
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton> ().hoverSprite = "cbx_on"; 
            PlayerPrefs.SetInt ("endTurnPanel", 0);
        } else if(PlayerPrefs.GetInt ("endTurnPanel") == 0) {
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton> ().target.spriteName = "cbx_off";
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton> ().normalSprite = "cbx_off"; 
            m_endTurnPanel.m_widgets[2].GetComponent<BSUIImageButton> ().hoverSprite = "cbx_off"; 
            PlayerPrefs.SetInt ("endTurnPanel", 1);
        }
        InGameUI.m_settingsPanel.GetComponent<SettingsUI> ().ChangeEndTurnState ();
    }

    private void endMyTurn(){
        EndTurn ();
    }

    private void cancelEndTurn(){
        m_endTurnPanel.OnFunction3Event -= cancelEndTurn;
    }
    void OnSkipEvent(){
        // Skipping clears the message, selects the cursor tile again and sets the step to 143,
        // beyond every step threshold in this class.
        m_isShowingTutorial = false;
        m_tutorialPanel.OnFunction1Event -= OnSkipEvent;
        m_tutorialPanel.OnFunction2Event -= OnContinueEvent;
        SelectTile(TileInCursor,true);
        m_tutorialNumber = 143;
    }

    void OnContinueEvent(){
        // A pending after-battle or annihilation message uses up the continue press and returns
        // before the step is incremented; otherwise the current step's action runs and the step
        // then goes up by one.
        m_isShowingTutorial = false;
        m_tutorialPanel.OnFunction2Event -= OnContinueEvent;
        m_tutorialPanel.OnFunction1Event -= OnSkipEvent;
        if(m_level == 0)
        {
            if(SeenBattleScene == TutorialState.HasTriggered)
            {
                SeenBattleScene = TutorialState.HasViewedTutorial;
                if(m_tutorialNumber == 12){
                    Invoke("ShowTutorialMessage", 0.5f);
                }
                return;
            }
            else if(AnnihilateEnemyTroops == TutorialState.HasTriggered)
            {
                AnnihilateEnemyTroops = TutorialState.HasViewedTutorial;
                return;
            }else{
                switch(m_tutorialNumber)
                {
                    case 1:
                        MoveFocus(CurrentPlayer.Capital.node);
                        break;
                    case 2:
                        // The enemy capital is shown only when fog is off; with fog on, the chain
                        // goes straight to the next message.
                        if(!FogMaker.m_isFogOn){
                            // The enemy team is whichever of 1 and 2 isn't current.
                            int team = CurrentTeam==1 ? 2 : 1;
                            MoveFocus(Players[team].Capital.node);
                        }else{
                            Invoke("ShowTutorialMessage", 0.5f);
                        }
                        break;
                    case 3:
                        // Steps 3 and 4 depend on the current player having at least two troops,
                        // in list order.
                        MoveFocus(CurrentPlayer.Troops[1].node);
                        break;
                    case 4:
                        MoveFocus(CurrentPlayer.Troops[0].node);
                        break;
                    case 5:
                        InGameUI.m_actionPrompt.m_unit = CurrentPlayer.Troops[1];
                        InGameUI.m_actionPrompt.Open();
                        Invoke("ShowTutorialMessage",1.0f);
                        break;
                    case 6:
                        InGameUI.m_actionPrompt.Close();
                        Invoke("ShowTutorialMessage",0.5f);
                        break;
                    case 7:
                        // Step 7 waits for the player to open the action prompt; ActionPromptOpen
                        // then shows the next message.
                        InGameUI.m_actionPrompt.OnOpenCompleteEvent += ActionPromptOpen;
                        break;
                    case 11:
                        // Finishes the turn end that EndTurn held back at step 11.
                        base.EndTurn();
                        break;
                    case 12:
                        Invoke("ShowTutorialMessage", 0.5f);
                        break;
                }
            }
        }else if(m_level == 1){
            switch(m_tutorialNumber)
            {
                case 1:
                    // Level 1 step 1 needs at least four troops in the current player's list.
                    MoveFocus(CurrentPlayer.Troops[3].node);
                    break;
                case 2:
                    MoveFocus(CurrentPlayer.Troops[0].node);
                    break;
                case 3:
                    InGameUI.m_actionPrompt.m_unit = CurrentPlayer.Troops[0];
                    InGameUI.m_actionPrompt.Open();
                    Invoke("ShowTutorialMessage",1.0f);
                    break;
                case 4:
                    InGameUI.m_actionPrompt.Close();
                    // Without fog, level 1 step 4 runs a camera tour of three tiles; with fog, the
                    // message chain simply continues.
                    if(!FogMaker.m_isFogOn)
                    {
                        Mission02Tutorial05part01();
                    }else{
                        Invoke("ShowTutorialMessage", 0.5f);
                    }
                    break;
                case 5:
                    MoveFocus(CurrentPlayer.Capital.node);
                    break;
                case 6:
                    Invoke("ShowTutorialMessage",1.0f);
                    // When the strategy panel is opened, StrategyPanelOpen switches over to the
                    // tech tree.
                    InGameUI.m_strategyPanel.OnOpenCompleteEvent += StrategyPanelOpen;
                    break;
                case 7: 
                    //done elsewhere
                    break;
                case 8: 
                    InGameUI.m_techTreePanel.Close();
                    Invoke("ShowTutorialMessage", 0.5f);
                    break;
            }
        }
        else
        {
            Debug.Log("Campaign Game - No tutorial available!!");
        }

        // The increment comes after the switch, but Invoke calls run later, so each delayed
        // ShowTutorialMessage reads the new step.
        m_tutorialNumber++;
        m_tutorialPanel.OnFunction2Event -= OnContinueEvent;
    }

    public override void ActionPromptDone(){
        base.ActionPromptDone();

        // At level 0 step 10, the next message appears once every troop of the current player has
        // finished its turn.
        if(IsTutorialLevel[m_level] && m_level == 0 && m_tutorialNumber == 10){
            bool allTurnCompleted = true;
            foreach(Troop troop in CurrentPlayer.Troops){
                if(!troop.IsTurnComplete)
                {
                    allTurnCompleted = false;
                    break;
                }
            }

            if(allTurnCompleted)
            {
                Invoke("ShowTutorialMessage", 0.5f);
            }
        }
    }

    /// <summary>
    /// One-shot: it unhooks itself before queueing the message.
    /// </summary>
    void ActionPromptOpen(){
        InGameUI.m_actionPrompt.OnOpenCompleteEvent -= ActionPromptOpen;
        Invoke("ShowTutorialMessage",0.5f);
    }

    void HelpPanelClose(){
        InGameUI.m_helpUI.OnCloseCompleteEvent -= HelpPanelClose;
        Invoke("ShowTutorialMessage", 0.5f);
    }
    void BattleSceneOver()
    {
        // The first battle scene raises the flag and queues the after-battle message. The handler
        // is removed and added again, so it stays subscribed for the annihilation check below.
        if(SeenBattleScene == TutorialState.NotTriggered)
        {
            BattleScene.BattleSceneOverEvent -= BattleSceneOver;
            SeenBattleScene = TutorialState.HasTriggered;
            Invoke("ShowAfterBattleSceneTutorial", 0.5f);
            BattleScene.BattleSceneOverEvent += BattleSceneOver;
        }

        // After any battle scene on the local turn, if the enemy has no troops left, the scene
        // events are dropped and the attack-base message is queued.
        if(CurrentPlayer.IsMe)
        {
            int team = CurrentTeam==1 ? 2 : 1;
            if(Players[team].Troops.Count<=0){
                BattleScene.BattleSceneOverEvent -= BattleSceneOver;
                AnnihilateEnemyTroops = TutorialState.HasTriggered;
                Invoke("ShowAttackEnemyBaseTutorial", 0.5f);
            }
        }
    }

    /// <summary>
    /// First stop of a tour over map tiles 1520, 1069 and 1276. Each stop blocks input, zooms to
    /// 6.5, moves the camera, waits for OnMoveComplete, restores the minimum zoom and then waits
    /// 1.5 seconds before the next stop; the last stop shows a message.
    /// </summary>
    void Mission02Tutorial05part01()
    {

        allowInput = false;
        scaleUnit(6.5f);
        m_gameCamera.MoveToTile(map[1520]);
        m_gameCamera.OnMoveComplete += MoveToPart2AfterZoom;
        SelectTile(map[1520], true);
    }

    void MoveToPart2AfterZoom()
    {
        scaleUnit(m_gameCamera.m_minSize);
        m_gameCamera.OnMoveComplete -= MoveToPart2AfterZoom;
        Invoke("Mission02Tutorial05part02", 1.5f);
    }

    void Mission02Tutorial05part02()
    {
        allowInput = false;
        scaleUnit(6.5f);
        m_gameCamera.MoveToTile(map[1069]);
        m_gameCamera.OnMoveComplete += MoveToPart3AfterZoom;
        SelectTile(map[1069], true);
    }

    void MoveToPart3AfterZoom()
    {
        scaleUnit(m_gameCamera.m_minSize);
        m_gameCamera.OnMoveComplete -= MoveToPart3AfterZoom;
        Invoke("Mission02Tutorial05part03", 1.5f);
    }

    void Mission02Tutorial05part03()
    {
        allowInput = false;
        scaleUnit(6.5f);
        m_gameCamera.MoveToTile(map[1276]);
        m_gameCamera.OnMoveComplete += MoveToPart4AfterZoom;
        SelectTile(map[1276], true);
    }

    void MoveToPart4AfterZoom()
    {
        scaleUnit(m_gameCamera.m_minSize);
        m_gameCamera.OnMoveComplete -= MoveToPart4AfterZoom;
        Invoke("ShowTutorialMessage", 1.5f);
    }

    /// <summary>
    /// One-shot: it closes the strategy panel, opens the tech tree after 0.25 seconds and shows the
    /// next message one second after that.
    /// </summary>
    void StrategyPanelOpen(){
        InGameUI.m_strategyPanel.OnOpenCompleteEvent -= StrategyPanelOpen;
        InGameUI.m_strategyPanel.Close();
        Invoke("DelayResearchTutorial", 0.25f);
    }
    
    void DelayResearchTutorial(){
        InGameUI.m_techTreePanel.Open();
        Invoke("ShowTutorialMessage", 1f);
    }

    void MoveFocus(TileNode p_node){
        // Acts only on the local player's turn; otherwise the camera doesn't move,
        // CameraMoveComplete is never hooked and no further message follows.
        if(CurrentPlayer.IsMe)
        {
            allowInput = false;
            scaleUnit(6.5f);
            m_gameCamera.MoveToTile(p_node);
            m_gameCamera.OnMoveComplete += CameraMoveComplete;
            SelectTile(p_node, true);
        }
    }

    void CameraMoveComplete()
    {
        // Restores the zoom, unhooks itself and shows the next message 1.5 seconds later.
        scaleUnit(m_gameCamera.m_minSize);
        m_gameCamera.OnMoveComplete -= CameraMoveComplete;
        Invoke("ShowTutorialMessage", 1.5f);
    }

    public override void Quit(){
        string label = (CampaignId + 1)+ "_" + (QuestIndex+1);
        // Quit and BackToMainMenu log the same "Quit" action, with the seconds spent in the level.
        Analytics.Instance.LogEvent("Campaign","Quit",label,Convert.ToInt64(Time.timeSinceLevelLoad));
        base.Quit();
    }

    public override void BackToMainMenu(){
        string label = (CampaignId + 1)+ "_" + (QuestIndex+1);
        Analytics.Instance.LogEvent("Campaign","Quit",label,Convert.ToInt64(Time.timeSinceLevelLoad));
        base.BackToMainMenu();
    }
}
