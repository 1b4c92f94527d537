using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An AI controlled player.
/// </summary>
public class AIPlayer : BattlePlayer
{
    //! Whether the AI Player is allowed to train units or not
    public bool AICanTrainUnits = true;
    //! If the AI Player has became agressive and is going to charge the enemy
	public bool IsAgressive = false;
    //! The last troop type that was in battle
    public static UnitType lastTroopInBattleType = default(UnitType);
    //! If the AI is ordered to charge the enemy base
    private bool ChargeEnemyBase = false;
    //! The number of units of each kind the AI wants before charging
    private Dictionary<UnitType, int> maxDesiredUnitsBeforeCharging;
    
    /// <summary> Contains references to the last turn of actions of ai. Updated every turn. </summary>
    private Dictionary<Troop, TroopAction> actionsTracker = new Dictionary<Troop, TroopAction>();

    /// <summary>
    /// Structure that will hold the friendly/enemy node and 
    /// the flag that tells the state that the troop is currently
    /// doing. The flag can be used to tell special info for
    /// each different states.
    /// <para>Flags for different states:</para>
    /// <para>-----------------------------</para>
    /// <para>* HEALING ==&gt; Troop's Count</para>
    /// <para>-----------------------------</para>
    /// </summary>
    public struct TroopAction
    {
        //the node that the troop is aiming for
        public TileNode destination;
        //the state that the troop is performing
        public TroopState state;
        //flag that will be used for different states
        public int stateFlag;

        /// <summary>
        /// Constructor that will be used when storing the actions that the
        /// AI player made in his/her/it's turn. There is an optinal parameter
        /// that will indicate if there is a printing of the specific TroopAction made.
        /// </summary>
        /// <param name="dest">target node of the action</param>
        /// <param name="st">the current state that the action was in</param>
        /// <param name="flag">a flag value to contain opt. info</param>
        /// <param name="verbose">printing the action to Console or not</param>
        public TroopAction(TileNode dest, TroopState st, int flag, bool verbose = false)
        {
            // verbose logging reads dest.name, so dest must be non-null when verbose is true.
            destination = dest;
            state = st;
            stateFlag = flag;
            if (verbose)
                Debug.Log("AI - node:" + dest.name + ", state:" + st + ", flag:" + flag);
        }
    }

    /// <summary> Enumeration of all the possible states the AI can be in. </summary>
    public enum TroopState
    {
        healing = 0,
        retreatForHeal,
        reachForMerge,
        mergeDone,
        seekForHelp,
        focusAttack,
        defaultAttack,
        priorityAttack,
        opportunityAttack
    }

    #region Constructor
    public AIPlayer() : base()
    {
        // The keys are the training building types used both as per-building training caps and as
        // charge thresholds. Any building type looked up in ThinkForTraining must be present, or
        // the dictionary indexer throws KeyNotFoundException.
        maxDesiredUnitsBeforeCharging = new Dictionary<UnitType, int>()
		{
			{ UnitType.Blacksmith, 2 },
			{ UnitType.Bowyer, 4 },
			{ UnitType.Engineer, 1 },
			{ UnitType.Stable, 2 },
			{ UnitType.Town, 4 }
		};
    }
    #endregion

    /// <summary> This player is always controlled by the AI. </summary>
    public override bool IsAI
    {
        get { return true; }
    }

    #region Editor Methods
    /// <summary>
    /// Called after the member object is created but before any frames are rendered.
    /// </summary>
    public override void Awake()
    {
		if(name.Contains("2") && Statics.GetGameType() != GameType.Campaign
		   && Statics.GetGameType() != GameType.Campaign && IsAI)
		{
			Destroy(this);
		}
		else
		{
            base.Awake();
		}
    }

    private void OnDestroy() {
        targetNodes.Clear();
        PeasantTasks.Clear();
    }
    #endregion
    #region Turn Methods
    /// <summary>
    /// Called when it is the player's turn.
    /// </summary>
    public override void StartTurn()
    {
        base.StartTurn();

		if (IsAgressive) {
			ChargeEnemyBase = true;
		}
        else {
            TryUpgradeTech(currentTechTask);
        }

        //revert to start of ai turn
        canMove = true;
        
        //wait for things to settle down before taking actions when starting turn
        SendDelay(1.0f);

		int totalUnits = NumUnitOfType(UnitType.Pikeman)
			+ NumUnitOfType(UnitType.PikemanSpecialHapsburgs)
			+ NumUnitOfType(UnitType.PikemanMercenary)
			+ NumUnitOfType(UnitType.HeavyInfantry)
			+ NumUnitOfType(UnitType.LightInfantry)
			+ NumUnitOfType(UnitType.Swordsman);

        int rangedTotalUnits = NumUnitOfType(UnitType.Archer)
            + NumUnitOfType(UnitType.Crossbowman)
            + NumUnitOfType(UnitType.MoorArcherSpecial)
            + NumUnitOfType(UnitType.ArcherSpecialEngland)
            + NumUnitOfType(UnitType.ArcherSpecialMercenary)
            + NumUnitOfType(UnitType.MountedArcher)
            + NumUnitOfType(UnitType.MoorArcherMercenary);

        int siegeTotalUnits = NumUnitOfType(UnitType.Trebuchet)
            + NumUnitOfType(UnitType.BatteringRam)
            + NumUnitOfType(UnitType.Catapult);

        int horseTotalUnits = NumUnitOfType(UnitType.Knight)
            + NumUnitOfType(UnitType.HeavyCavalry)
            + NumUnitOfType(UnitType.LightCavalry)
            + NumUnitOfType(UnitType.KnightSpecialMercenary)
            + NumUnitOfType(UnitType.KnightSpecialFrance);

        // The charge thresholds reuse maxDesiredUnitsBeforeCharging, keyed by the building that
        // trains each group: Blacksmith 2 melee, Bowyer 4 ranged, Engineer 1 siege, Stable 2
        // cavalry. All four must be met at once. Nothing in this file sets ChargeEnemyBase back to
        // false.
        if (totalUnits >= maxDesiredUnitsBeforeCharging[UnitType.Blacksmith]
            && rangedTotalUnits >= maxDesiredUnitsBeforeCharging[UnitType.Bowyer]
            && siegeTotalUnits >= maxDesiredUnitsBeforeCharging[UnitType.Engineer]
            && horseTotalUnits >= maxDesiredUnitsBeforeCharging[UnitType.Stable]
            && !ChargeEnemyBase) {
            ChargeEnemyBase = true;
        }

        // Sorting by name, ignoring case, fixes the order GetAvailableTroop walks each turn.
        // Troops then act in name order rather than in order of creation.
        System.Comparison<Troop> compare = delegate(Troop a, Troop b)
		{
			return string.Compare(a.Name, b.Name, true);
		};

        Troops.Sort(compare);

		MakeMove();
	}
    
    /// <summary>
    /// Each call issues one action: a troop decision, otherwise one training order, otherwise the
    /// end of turn. A true return means another action was queued and the caller may call again.
    /// </summary>
    public override bool MakeMove()
    {
		// canMove is static, so it is shared by every AIPlayer. StartTurn sets it back to true.
		if (!canMove)
			return false;

		//check for any moves remaining
		Troop troop = GetAvailableTroop();
		if (ThinkForTroop(troop))
		{
			Game.Instance.saveAction(this);
			return true;
		}

		if (AICanTrainUnits && ThinkForTraining())
		{
			Game.Instance.saveAction(this);
			return true;
		}

		if (Statics.GetGameType() == GameType.Campaign 
            || Statics.GetGameType() == GameType.Championship)
        {
            Game.Instance.saveAction(this);
            Game.Instance.EndTurn();
        }
        else
        {
            Game.Instance.saveAction(this);
            ((CampaignGame)Game.Instance).EndTurn();
        }

        return false;
    }
    
    /// <summary>
    /// Static: one flag for all AI players.
    /// </summary>
    public static bool canMove = true;
    
    /// <summary>
    /// Removes a troop from this player
    /// </summary>
    /// <param name="unit">The unit to remove</param>
    public override void RemoveUnit(Unit unit)
    {
		// Removing a dead peasant's task frees that task for FindTaskForPeasant and drops the
		// reference from the shared map.
		PeasantTroop peasant = unit as PeasantTroop;
        if (peasant && PeasantTasks.ContainsKey(peasant))
        {
            PeasantTasks.Remove(peasant);
        }

        base.RemoveUnit(unit);
    }
    #endregion
    #region Helper Methods

    /// <summary>
    /// Get's a troop that is not done with it's turn.
    /// This will include any peasants that haven't achieved their goals this turn.
    /// </summary>
    /// <returns>A troop with moves remaining</returns>
    private Troop GetAvailableTroop()
    {
        // Returns the first troop, in the sorted order, that has not finished its turn. Null moves
        // MakeMove on to training.
        for (int i = 0; i < Troops.Count; i++)
        {
            if (!Troops[i].IsTurnComplete)
                return Troops[i];
        }
        
        return null;
    }
    /// <summary>
    /// Actually spawns a troop at this player's capital, and deals with the logic of it
    /// </summary>
    /// <param name="troop"></param>
    /// <returns>save the Action and return if true == Success, oterwise it failed the couunit is out of bounds</returns>
    public bool TrainUnit(Troop troop, Building trainAt)
    {
        GameCommand cmd = new GameCommand();
        cmd.action = GameAction.Train;
        cmd.building = trainAt;
        cmd.AddParameter("troop", troop.name);
        SendCommand(cmd);
        return Game.Instance.Commands.Queue.Count > 0;
    }
    /// <summary>
    /// Generic method to send a command to this player's game
    /// </summary>
    public void SendCommand(GameCommand cmd)
    {
        DynamicLighting.m_moveNow = true;
        cmd.player = this;
        Game.Instance.Commands.Enqueue(cmd);
    }

    /// <summary>
    /// Generic method to wait for the specified amount of time, before deciding to move on
    /// </summary>
    /// <param name="time"></param>
    private void SendDelay(float time)
    {
        GameCommand command = new GameCommand();
        command.action = GameAction.Delay;
        command.AddParameter("time", time);
        SendCommand(command);
    }
    #endregion

    #region Tech Methods
    /// <summary> The index of the current technology the ai is trying to upgrade. </summary>
    private int currentTechTask = 0;
    private void TryUpgradeTech(int taskIndex) {
        switch (taskIndex) {
            case 0:
                UpgradeResourceTech(1);
                break;
            case 1:
            case 3:
                UpgradeHeroSkill(1);
                break;
            case 2:
                UpgradeUnitTech(1);
                break;
            case 4:
                UpgradeEngineeringTech(1);
                break;
            default:
                break;
        }
    }

    /** Keeps track of the number of unlocked abilities. */
    private int numberofUnlockedAbilities = 0;
    /// <summary>
    /// An algorithm to determine which of the resource attachment buildings the AI owns the most of, 
    /// and if it has a tech level lower then the max, upgrades that resource technology.
    /// </summary>
    private void UpgradeResourceTech(int currentLevel) {
        // Every tech method advances currentTechTask by one, mod 5, even when it falls through to
        // another method. So one turn's chain can move the task index several steps. Example:
        // starting at 0, this makes it 1; a fallback to UpgradeHeroSkill makes it 2, which then
        // sends it on to UpgradeUnitTech.
        currentTechTask = (currentTechTask + 1) % 5;
        // currentLevel counts how deep the fallback chain is. TryUpgradeTech starts at 1 and each
        // fallback passes ++currentLevel, so the sixth call in a chain returns here. That stops
        // the Resource, Hero, Unit, Engineering cycle from recursing forever.
        if (currentLevel == 6) {
            //Ensures no possible tech to upgrade, so do nothing.
            Debug.Log("AI - No Possible Tech Upgrade");
            return;
        }

        if (ResourceAttachmentBuildings.Count > 0) {
            Dictionary<Building, int> attachments = new Dictionary<Building, int>();
            // Index i is both the TechTree slot and the resource kind: 0 Mill (farming), 1 SawMill
            // (forestry), 2 GoldMine (mining). A resource whose tech is already at level 3 is
            // skipped, so its buildings are never counted.
            for (int i = 0; i < 3; i++) {
                if (TechTree[i].level < 3) {
                    UnitType type = UnitType.Blacksmith;
                    switch (i) {
                        case 0:
                            type = UnitType.Mill;
                            break;
                        case 1:
                            type = UnitType.SawMill;
                            break;
                        case 2:
                            type = UnitType.GoldMine;
                            break;
                        default:
                            type = UnitType.Mill;
                            break;
                    }
                    // Counts how many resource attachment buildings point at each attached
                    // building. The count is keyed by the attached building, so two mills are
                    // counted separately.
                    foreach (Building b in ResourceAttachmentBuildings) {
                        if (type == b.AttachedBuilding.Type) {
                            if (attachments.ContainsKey(b.AttachedBuilding)) {
                                attachments[b.AttachedBuilding]++;
                            }
                            else {
                                attachments.Add(b.AttachedBuilding, 1);
                            }
                        }
                    }
                }
            }
            int resourceTechToUpgrade = -1;
            Building resourceAttachment = null;
            foreach (KeyValuePair<Building, int> kvp in attachments) {
                // Only an attached building with at least two attachments can be chosen. The
                // highest count wins. On a tie, Mill beats GoldMine and SawMill, and GoldMine
                // beats SawMill.
                if (kvp.Value >= 2) {
                    if (resourceAttachment == null) {
                        resourceAttachment = kvp.Key; 
                    }
                    else {
                        if (attachments[resourceAttachment] < kvp.Value) {
                            resourceAttachment = kvp.Key;
                        }
                        if (attachments[resourceAttachment] == kvp.Value) {
                            switch (resourceAttachment.Type) {
                                case UnitType.GoldMine:
                                    if (kvp.Key.Type == UnitType.Mill) {
                                        resourceAttachment = kvp.Key;
                                    }
                                    break;
                                case UnitType.SawMill:
                                    if (kvp.Key.Type == UnitType.Mill || kvp.Key.Type == UnitType.GoldMine) {
                                        resourceAttachment = kvp.Key;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            
            if (resourceAttachment != null) {
                switch (resourceAttachment.Type) {
                    case UnitType.Mill:
                        resourceTechToUpgrade = 0;
                        break;
                    case UnitType.GoldMine:
                        resourceTechToUpgrade = 2;
                        break;
                    case UnitType.SawMill:
                        resourceTechToUpgrade = 1;
                        break;
                }
            }
           
            if (resourceTechToUpgrade != -1 
                && TechTree[resourceTechToUpgrade].level < 3 
                && TechTree[resourceTechToUpgrade].pointsReq[TechTree[resourceTechToUpgrade].level - 1] <= TechPoints) {
                if (resourceTechToUpgrade == 0) {
                    Debug.Log("AI - Upgrade Farming Tech");
                }
                else if (resourceTechToUpgrade == 1) {
                    Debug.Log("AI - Upgrade Forestry Tech");
                }
                else if (resourceTechToUpgrade == 2) {
                    Debug.Log("AI - Upgrade Mining Tech");
                }
                TechPoints -= TechTree[resourceTechToUpgrade].pointsReq[TechTree[resourceTechToUpgrade].level - 1];
                TechTree[resourceTechToUpgrade].level++;
            }
            else {
                UpgradeHeroSkill(++currentLevel);
            }
        }
        else {
            UpgradeHeroSkill(++currentLevel);
        }
    }

    private void UpgradeHeroSkill(int currentLevel) {
        currentTechTask = (currentTechTask + 1) % 5;
        if (currentLevel == 6) {
            //Ensures no possible tech to upgrade, so do nothing.
            Debug.Log("AI - No Possible Tech Upgrade");
            return;
        }

        //Check if the AI can unlock any of his skills.
        if (TechPoints >= 10 && numberofUnlockedAbilities < 4) {
            for (int i = 0; i < 4; i++) {
                if (!isAbilityUnlock[i]) {
                    Debug.Log("AI - Unlocked Hero Skill " + i);
                    TechPoints -= 10;
                    isAbilityUnlock[i] = true;
                    numberofUnlockedAbilities++;
                    break;
                }
            }
        }
        //If not... go to next priority!
        else if (currentTechTask == 2) {
            UpgradeUnitTech(++currentLevel);
        }
        else if (currentTechTask == 4) {
            UpgradeEngineeringTech(++currentLevel);
        }
    }

    /// <summary>
    /// An algorithm to determine which unit type was in the most recent battle, 
    /// and if appropriate, upgrades that unit technology.
    /// </summary>
    private void UpgradeUnitTech(int currentLevel) {
        currentTechTask = (currentTechTask + 1) % 5;
        if (currentLevel == 6) {
            //Ensures no possible tech to upgrade, so do nothing.
            Debug.Log("AI - No Possible Tech Upgrade");
            return;
        }

        int unitTechToUpgrade = -1;

        if (lastTroopInBattleType != UnitType.Peasant || lastTroopInBattleType != UnitType.Hermandad || lastTroopInBattleType != UnitType.PeasantSpecial) {
            switch (lastTroopInBattleType) {
                case UnitType.Archer:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.Crossbowman:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.MountedArcher:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.MoorArcherSpecial:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.MoorArcherMercenary:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.ArcherSpecialEngland:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.ArcherSpecialMercenary:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.Trebuchet:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.Catapult:
                    unitTechToUpgrade = 3;
                    break;
                case UnitType.BatteringRam:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.Swordsman:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.HeavyInfantry:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.LightInfantry:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.Pikeman:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.PikemanSpecialHapsburgs:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.PikemanMercenary:
                    unitTechToUpgrade = 4;
                    break;
                case UnitType.Knight:
                    unitTechToUpgrade = 5;
                    break;
                case UnitType.HeavyCavalry:
                    unitTechToUpgrade = 5;
                    break;
                case UnitType.LightCavalry:
                    unitTechToUpgrade = 5;
                    break;
                case UnitType.KnightSpecialMercenary:
                    unitTechToUpgrade = 5;
                    break;
                case UnitType.KnightSpecialFrance:
                    unitTechToUpgrade = 5;
                    break;
            }
        }
        
        if (unitTechToUpgrade != -1 
            && TechTree[unitTechToUpgrade].level < 3 
            && TechTree[unitTechToUpgrade].pointsReq[TechTree[unitTechToUpgrade].level - 1] <= TechPoints) {
            if (unitTechToUpgrade == 3) {
                Debug.Log("AI - Upgrade Ballistics Tech");
            }
            else if (unitTechToUpgrade == 4) {
                Debug.Log("AI - Upgrade Smithing Tech");
            }
            else if (unitTechToUpgrade == 5) {
                Debug.Log("AI - Upgrade Husbandry Tech");
            }
            TechPoints -= TechTree[unitTechToUpgrade].pointsReq[TechTree[unitTechToUpgrade].level - 1];
            TechTree[unitTechToUpgrade].level++;
        }
        else if (TechTree[(int)Tech.Forging].level < 3 
                && TechTree[(int)Tech.Forging].pointsReq[TechTree[(int)Tech.Forging].level - 1] <= TechPoints) {
            Debug.Log("AI - Upgrade Smithing Tech");
            TechPoints -= TechTree[(int)Tech.Forging].pointsReq[TechTree[(int)Tech.Forging].level - 1];
            TechTree[(int)Tech.Forging].level++;
        }
        else if (TechTree[(int)Tech.Ballistics].level < 3 
                && TechTree[(int)Tech.Ballistics].pointsReq[TechTree[(int)Tech.Ballistics].level - 1] <= TechPoints) {
            Debug.Log("AI - Upgrade Ballistics Tech");
            TechPoints -= TechTree[(int)Tech.Ballistics].pointsReq[TechTree[(int)Tech.Ballistics].level - 1];
            TechTree[(int)Tech.Ballistics].level++;
        }
        else if (TechTree[(int)Tech.Husbandry].level < 3 
                && TechTree[(int)Tech.Husbandry].pointsReq[TechTree[(int)Tech.Husbandry].level - 1] <= TechPoints) {
            Debug.Log("AI - Upgrade Husbandry Tech");
            TechPoints -= TechTree[(int)Tech.Husbandry].pointsReq[TechTree[(int)Tech.Husbandry].level - 1];
            TechTree[(int)Tech.Husbandry].level++;
        }
        else {
            UpgradeHeroSkill(++currentLevel);
        }
    }

    /// <summary>
    /// An algorithm which attempts to upgrade the engineering tech, 
    /// which upgrades the capital building.
    /// </summary>
    private void UpgradeEngineeringTech(int currentLevel) {
        currentTechTask = (currentTechTask + 1) % 5;
        if (currentLevel == 6) {
            //Ensures no possible tech to upgrade, so do nothing.
            Debug.Log("AI - No Possible Tech Upgrade");
            return;
        }

        // Engineering tech and the capital upgrade go together. Both need the capital below level
        // 3, enough wood for UpgradeCost and enough tech points for the next engineering level.
        if (Capital && Capital.Level < 3) {
            //Check for the requirements of upgrading and that there is enough tech points for the upgrade
            if (Capital.UpgradeCost <= Capital.Owner.Wood
                && TechTree[(int)Tech.Engineering].level < 3 && TechTree[(int)Tech.Engineering].pointsReq[TechTree[(int)Tech.Engineering].level - 1] <= TechPoints) {
                Debug.Log("AI - Upgrade Engineering Tech");
                TechPoints -= TechTree[(int)Tech.Engineering].pointsReq[TechTree[(int)Tech.Engineering].level - 1];
                TechTree[(int)Tech.Engineering].level++;

                Debug.Log("AI - Capital Upgrade");
                Capital.Upgrade();
            }
            else {
                //Apparently there wasn't, so go upgrade resource tech instead.
                UpgradeResourceTech(++currentLevel);
            }
        }
        else {
            //Capital is lost or maxed out, so go upgrade resource tech instead.
            UpgradeResourceTech(++currentLevel);
        }
    }
    #endregion

    #region Train Methods
    /// <summary>
    /// Thinking Sphere for AI player methods to learn and train new units.
    /// <para> Manages the number of troops of a specific type to be trained. </para>
    /// <para> Stops training when the maximum number of units has been reached, 
    /// thus advancing on to building, gathering, sieging, or other AI capabilities. </para>
    /// </summary>
    private bool ThinkForTraining()
    {
        //to add some element of randomness, create a new list and populate it with shuffled list elements of "Capital.CanTrainList" (the full list of trainable units)
        List<Troop> trainOptions = this.Shuffle<Troop>(Capital ? Capital.CanTrainList : new List<Troop>());

        //train units at Capital
        foreach (Troop type in trainOptions)
        {
            // The capital's Type must be a key of maxDesiredUnitsBeforeCharging. Training proceeds
            // while any one of the three peasant kinds is below that cap. The test does not depend
            // on the shuffled troop, so the first trainable option in shuffled order is chosen.
            if (((Capital) && (NumUnitOfType(UnitType.Peasant) < maxDesiredUnitsBeforeCharging[Capital.Type])
                || (Capital) && (NumUnitOfType(UnitType.Hermandad) < maxDesiredUnitsBeforeCharging[Capital.Type])
                || (Capital) && (NumUnitOfType(UnitType.PeasantSpecial) < maxDesiredUnitsBeforeCharging[Capital.Type])))
            {
                if (Capital.CanTrain(type))
                {
                    TrainUnit(type, Capital);
                    // Returns after a single training order, so each MakeMove call queues at most
                    // one new unit.
                    return true;
                }
            }
        }

        //train units at town buildings
        foreach (TownBuilding building in TownBuildings)
        {
            if (building.CanTrainList.Count > 0)
            {
                int totalUnits = 0;
                switch (building.Type)
                {
                    case UnitType.Blacksmith:
                        totalUnits += NumUnitOfType(UnitType.HeavyInfantry);
                        totalUnits += NumUnitOfType(UnitType.LightInfantry);
                        totalUnits += NumUnitOfType(UnitType.Swordsman);
                        totalUnits += NumUnitOfType(UnitType.Pikeman);
                        totalUnits += NumUnitOfType(UnitType.PikemanMercenary);
                        totalUnits += NumUnitOfType(UnitType.PikemanSpecialHapsburgs);
                        break;
                    case UnitType.Bowyer:
                        totalUnits += NumUnitOfType(UnitType.Archer);
                        totalUnits += NumUnitOfType(UnitType.Crossbowman);
                        totalUnits += NumUnitOfType(UnitType.MountedArcher);
                        totalUnits += NumUnitOfType(UnitType.MoorArcherSpecial);
                        totalUnits += NumUnitOfType(UnitType.MoorArcherMercenary);
                        totalUnits += NumUnitOfType(UnitType.ArcherSpecialEngland);
                        totalUnits += NumUnitOfType(UnitType.ArcherSpecialMercenary);
                        break;
                    case UnitType.Engineer:
                        totalUnits += NumUnitOfType(UnitType.Trebuchet);
                        totalUnits += NumUnitOfType(UnitType.Catapult);
                        totalUnits += NumUnitOfType(UnitType.BatteringRam);
                        break;
                    case UnitType.Stable:
                        totalUnits += NumUnitOfType(UnitType.Knight);
                        totalUnits += NumUnitOfType(UnitType.HeavyCavalry);
                        totalUnits += NumUnitOfType(UnitType.LightCavalry);
                        totalUnits += NumUnitOfType(UnitType.KnightSpecialMercenary);
                        totalUnits += NumUnitOfType(UnitType.KnightSpecialFrance);
                        break;
                }

                trainOptions.Clear();
                trainOptions = this.Shuffle<Troop>(building.CanTrainList);

                foreach (Troop troopType in trainOptions)
                {
                    // building.Type must be a key of maxDesiredUnitsBeforeCharging. The cap counts
                    // every unit of the building's group, not just the troop being trained.
                    if (totalUnits < maxDesiredUnitsBeforeCharging[building.Type]
                        && building.CanTrain(troopType))
                    {
                        TrainUnit(troopType, building);
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion

    #region MOVEMENT AND ALGORITHMIC TOOLS
    /// <summary> 
    /// Thinking Sphere for an AI player to move each individual troop.
    /// Has a simple algorithm to decide movement for troop group.
    /// </summary>
    private bool ThinkForTroop(Troop troop)
    {
        if (troop == null)
        {
            return false;
        }

		// Peasant-type troops follow the gather and build logic instead of the combat logic.
		if (troop.Type == UnitType.Peasant || troop.Type == UnitType.Hermandad || troop.Type == UnitType.PeasantSpecial)
        {
            return ThinkForPeasant(troop as PeasantTroop);
        }

        // A short delay is queued before each troop decision so the commands play out one after
        // another.
        SendDelay(0.4f);

		float troopHealthPercent = troop.Health / troop.MaxHealth;
		// Below 30% health, merging is tried before retreating. Otherwise a priority target beats
		// an opportunity target, and moving toward the destination comes last.
		if (troopHealthPercent < 0.30f) {             // healing/retreat criteria is health below 30%
			if (!attemptMerge(troop))			      // should be first choice to even numbers of troops for future battles
				retreatAndHeal(troop);
		}
		else if (!priorityAttack(troop)) {
			if (!opportunityAttack(troop))
				MoveToDest(troop);
		}

		// Always true for a non-null troop, so MakeMove saves the action and does not train in
		// this call.
		return true;
			
    }

    /// <summary>
    /// From given troop node, finds any rational destination and moves troop to that location
    /// All logic is based around moving troop to enemy's capital or near Capital
    /// </summary>
    private TileNode MoveToDest(Troop troop)
    {
        TileNode retTileNode = null;
        TileNode destSelect = troop.node;

        // When charging, the target is the first other player with a nonzero Team. That player's
        // capital comes first, then its hero, then its first unit. Such a player must exist, and
        // it must have units if it has no capital.
        if (ChargeEnemyBase == true)
        {
            BattlePlayer enemy = null;
            
            foreach (BattlePlayer i in Game.Instance.Players) {
                if (i != this && i.Team != 0) {
                    enemy = i;
                    break;
                }
            }

            if (enemy.Capital == null)
            {
                destSelect = (enemy.AllUnits.Find(delegate(Unit hero) { return hero.Type == UnitType.Hero; }) ?? enemy.AllUnits[0]).node;
            }
            else
            {
                destSelect = enemy.Capital.node;
            }
        }
        else
        {
            // Searches rings around the capital, or around the first unit if there is no capital.
            // Ring r is the tiles in range r minus those in range r - 1. Example: meleeIndex 2
            // gives tiles exactly two steps out.
            int meleeIndex = 2;
            while(true)
            {
                List<TileNode> nodesInRange = new List<TileNode>();
                List<TileNode> nodesInCloserRange = new List<TileNode>();
                if(Capital != null)
                {
                	nodesInRange = Capital.node.GetNodesInRange(meleeIndex, TileNode.TileType.LandUnit, Capital.Team, true, false, true);
                	nodesInCloserRange = Capital.node.GetNodesInRange(meleeIndex-1, TileNode.TileType.LandUnit, Capital.Team, true, false, true);
                }
				foreach(TileNode tileOut in nodesInCloserRange)   //remove closer range tiles from nodes in Range
				{
					if(nodesInRange.Contains(tileOut))
						nodesInRange.Remove(tileOut);
				}
				
				// A troop already standing in the ring holds position and ends its turn.
				if (nodesInRange.Contains(troop.node)){
					troop.IsTurnComplete = true;
                	return troop.node;
                }
                nodesInRange.Clear();
				
                //region around capital 
                if(Capital != null)
                {
                	nodesInRange = Capital.node.GetNodesInRange(meleeIndex, TileNode.TileType.LandUnit, Capital.Team, false, false, true);
                	nodesInCloserRange = Capital.node.GetNodesInRange(meleeIndex-1, TileNode.TileType.LandUnit, Capital.Team, false, false, true);
                }
                else
                {
                    if ( AllUnits.Count > 0) {
                        nodesInRange = AllUnits[0].node.GetNodesInRange(meleeIndex, TileNode.TileType.LandUnit, Team, false, false, true);
                        nodesInCloserRange = AllUnits[0].node.GetNodesInRange(meleeIndex - 1, TileNode.TileType.LandUnit, Team, false, false, true);
                    }
                }
                foreach(TileNode tileOut in nodesInCloserRange)   //remove closer range tiles from nodes in Range
                {
                    if(nodesInRange.Contains(tileOut))
                        nodesInRange.Remove(tileOut);
                }

				// An empty ring widens the search by one step.
				if (nodesInRange.Count == 0){
					meleeIndex++;
					continue;
				}
				
				// UnityEngine.Random.Range with int bounds excludes the maximum, so the index is
				// always in 0..Count-1.
				for( destSelect = null; destSelect == null; )
				{
					destSelect = nodesInRange[UnityEngine.Random.Range(0, nodesInRange.Count)];
				}			
				break;
			}
        }
        
        // Staying put ends the troop's moves. MakeMove is then called at once so the next troop
        // acts without waiting for a command.
        if (destSelect != troop.node)
        {
            GetFarthestNodeToMove(troop, destSelect);
            troop.IsTurnComplete = true;
        }
        else
        {
            troop.IsTurnComplete = true;
            troop.MovesLeft = 0;
            MakeMove();
        }
        return retTileNode;
    }

	/// <summary>
    /// Sends a move command to the game, then sets the troop's node to the farthest pathable node along the path.
    /// </summary>
    /// <param name="troop"></param>
    private TileNode GetFarthestNodeToMove(Troop troop, TileNode targetNode)
    {
        List<TileNode> pathable = troop.GetPathableNodes();

        if (pathable == null)
        {
            return null;
        }

        // The path runs from the troop's node to the target. Each path node is checked against the
        // tiles the troop can reach this turn.
        TileNode[] path = MapNav.Instance.GetPath(troop.node, targetNode, TileNode.TileType.LandUnit, troop.Team, true);

        if (path == null)
            return null;
        
        // Starts at the troop's own node. If no path node is reachable, the move command targets
        // where the troop already stands.
        TileNode nextNode = troop.node;
        // Keeps the last path node that is also pathable and stops early at the target. Example:
        // path A, B, C, D with pathable {A, B, C} moves the troop to C.
        foreach (TileNode node in path)
        {
            bool isStop = false;
            foreach (TileNode pathableNode in pathable)
            {
                if (node == pathableNode)
                {
                    if (pathableNode == targetNode)
                    {
                        isStop = true;
                        nextNode = pathableNode;
                    }
                    else
                    {
                        nextNode = pathableNode;
                    }
                    break;
                }
            }
            if (isStop)
            {
                break;
            }
        }

        GameCommand move = new GameCommand();
        move.action = GameAction.Move;
        move.troop = troop;
        move.targetNode = nextNode;
        SendCommand(move);

        // Node bookkeeping is updated at once, before the queued Move runs. Later decisions in
        // this turn then see the troop at its new node.
        troop.prevNode = troop.node;
        troop.node.units.Remove(troop);
        troop.node = nextNode;
        troop.node.units.Add(troop);
        return nextNode;
    }
    
	/// <summary>
	/// Sends command to troop to attack givne target node
	/// </summary>
	private void AttackEnemy(Troop troop, TileNode target)
	{
		GameCommand attack = new GameCommand();
        attack.action = GameAction.Attack;
        attack.troop = troop;
        // A land unit on the tile is preferred over a building. The time parameter is 2 when
        // battles are skipped, 10 for ranged troops and 24 otherwise.
        Troop t = target.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
        if (t) {
            attack.targetUnit = t;
            if( Game.Instance.skipBattles )
            {
            	attack.AddParameter("time", 2);
            }else if (troop.IsRanged) {
            	attack.AddParameter("time", 10);
            }else {
            	attack.AddParameter("time", 24);
            }
        }
        else if (target.GetUnitInLevel(TileNode.TileType.Building)) {
            attack.targetUnit = target.GetUnitInLevel(TileNode.TileType.Building) as Unit;
            if( Game.Instance.skipBattles )
            {
            	attack.AddParameter("time", 2);
            }else if (troop.IsRanged) {
            	attack.AddParameter("time", 10);
            }else {
            	attack.AddParameter("time", 24);
            }
        }
        // The command is sent even when the tile has neither a troop nor a building, and then it
        // carries no target unit.
        SendCommand(attack);
	}

    /// <summary>
    /// Tool to allow injection of "randomness" into ai execution for less predictable plays
    /// Fisher-Yates shuffle
    /// </summary>
    /// <typeparam name="T">Could be any object, so long as both lists are of the same object</typeparam>
    /// <param name="oldList">The original list of objects to shuffle</param>
    /// <returns>A shuffled list of objects (NOTE: The objects themselves are not shuffled, just this list of pointers to them!)</returns>
    private List<T> Shuffle<T>(List<T> oldList)
    {
        // Works on a copy, so the caller's list keeps its order. Lists of 0 or 1 elements come
        // back unchanged.
        List<T> newList = new List<T>(oldList);
        int n = oldList.Count;
        while (n > 1)
        {
            n--;
            // k is drawn from 0..n inclusive, because the int overload of Range excludes n + 1.
            // This keeps every permutation equally likely.
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = newList[k];
            newList[k] = newList[n];
            newList[n] = value;
        }
        return newList;
    }

	/// <summary>
	/// Merges given troop1, t, into target troop, t2. 
	/// <para>When t is merged into t2, t is destroyed, and t2's health point may or may not be capped. </para>
	/// </summary>
	private bool attemptMerge(Troop t) {
		int i;
		// A candidate must be the same team and name, have combined health within t's MaxHealth,
		// have a path to a free neighbour, not be t itself, and not be healing or retreating. This
		// loop finds the first; the next picks the closest by world distance.
		for (i = 0; i < Troops.Count; ++i) {
			if (isMergePossible(t, Troops[i]) && isUnitAccessible(t, Troops[i]) != null 
			    && !t.Equals(Troops[i]) && !isTroopInState(Troops[i], TroopState.healing)
			    && !isTroopInState(Troops[i], TroopState.retreatForHeal)) {
				break;
			}
		}

		if (i < Troops.Count) {  // find the closest troop within merge range and healthy
			float troopDist = UnityEngine.Vector3.Distance(t.node.transform.position, Troops[i].node.transform.position);
			Troop troopDest = Troops[i];

			while (++i < Troops.Count) {
				if (isMergePossible(t, Troops[i]) && isUnitAccessible(t, Troops[i]) != null 
				    &&!t.Equals(Troops[i]) && !isTroopInState(Troops[i], TroopState.healing)
				    && !isTroopInState(Troops[i], TroopState.retreatForHeal)) {
					float temp = UnityEngine.Vector3.Distance(t.node.transform.position, Troops[i].node.transform.position);
					if (temp < troopDist) {
						troopDist = temp;
						troopDest = Troops[i];
					}
				}
			}

			// Merges at once if the partner is already among the friendlies in range. Otherwise t
			// moves toward the partner's nearest free neighbour and checks again after moving.
			if (t.GetAllFriendliesInRange(false).Contains(troopDest.node)) {
				GameCommand cmd = new GameCommand();
				cmd.action = GameAction.Merge;
				cmd.troop = t;
				cmd.targetUnit = troopDest;
				SendCommand(cmd);
				t.IsTurnComplete = true;
				updateTracker(t, t.node, TroopState.mergeDone, 0);
				return true;
			}
			else {
				TileNode mergeTargetNeighbor = getNearestNeighborNode(t, troopDest.node);
                GetFarthestNodeToMove(t, mergeTargetNeighbor);
				t.IsTurnComplete = true;
				if (t.GetAllFriendliesInRange(true).Contains(troopDest.node)) {
					GameCommand cmd = new GameCommand();
					cmd.action = GameAction.Merge;
					cmd.troop = t;
					cmd.targetUnit = troopDest;
					SendCommand(cmd);
					t.IsTurnComplete = true;
					updateTracker(t, mergeTargetNeighbor, TroopState.mergeDone, 0);
					return true;
				}
				t.IsTurnComplete = true;
				updateTracker(t, mergeTargetNeighbor, TroopState.reachForMerge, 0);
				// Returns true even when t only moved toward the partner. The caller then skips
				// retreatAndHeal for this troop.
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Retreat and heal the troop [t]. It retreats the unit to nearest safe node away from enemies, then set the 
	/// troop's 'IsTurnComplete' to true.
	/// </summary>
	private bool retreatAndHeal(Troop t) {
		Building b = t.node.GetUnitInLevel(TileNode.TileType.Building) as Building;
		// A troop standing on its own team's building, with no enemy on or next to it, stays there
		// as healing.
		if (b && b.Team == t.Team && isNodeSafe(t.node)) {  // this Troop is healing behind a building
			SendDelay(0.2f);  // slight time incremtn counter
			t.IsTurnComplete = true;
			updateTracker(t, t.node, TroopState.healing, 0);  // anything goes as destination since it's not used
			return true;
		}
		else {  // retreat logic needs to beout of buildings
			int i;
			// The retreat target is the closest own building whose tile is safe and has no land
			// unit on it. The first loop finds a candidate; the second keeps the nearest.
			for (i = 0; i < Buildings.Count; ++i) {
				if (isNodeSafe(Buildings[i].node) && isNodeFree(Buildings[i].node))
					break;
			}

			if (i < Buildings.Count) {  // find the closest safe building for this troop
				float buildingDist = UnityEngine.Vector3.Distance(t.node.transform.position, Buildings[i].node.transform.position);
				TileNode bdest = Buildings[i].node;
				while (++i < Buildings.Count) {
					if (isNodeSafe(Buildings[i].node) && isNodeFree(Buildings[i].node)) {
						float temp = UnityEngine.Vector3.Distance(t.node.transform.position, Buildings[i].node.transform.position);
						if (temp < buildingDist) {
							buildingDist = temp;
							bdest = Buildings[i].node;
						}
					}
				}
				
				GetFarthestNodeToMove(t, bdest);
				t.IsTurnComplete = true;
				updateTracker(t, bdest, TroopState.retreatForHeal, 0);
				return true;
			}
			else if (priorityAttack(t) || opportunityAttack(t))  // no retreatable building on map
				return true;  // if both of attacks are false, return false to next function call
            else
            {
                MoveToDest(t);  //retreat back to ai's capital area so we can heal and hold off from
                //attacks
            }
            return true;
		}
	}

    /// <summary> Checks if the troop is in the given state. </summary>
    private bool isTroopInState(Troop t, TroopState ts) {
        if (actionsTracker.ContainsKey(t)) {
            if (actionsTracker[t].state == ts)
                return true;
        }

        return false;
    }

	/// <summary>
	/// Checks the node [n] and its links and returns false if an enemy unit is at any of them.
	/// </summary>
	private bool isNodeSafe(TileNode n) {
		// The OR of the two flags checks for a unit on either the land-unit or building layer. Any
		// unit of a different team counts as unsafe.
		Unit u = n.GetUnitInLevel(TileNode.TileType.LandUnit | TileNode.TileType.Building) as Unit;
		if (u && u.Team != this.Team)	// once can have no enemies or ally units on the tile [n]
			return false;

		TileNode[] nLinks = n.nodeLinks;

		foreach (TileNode t in nLinks) {  // neighbors of teh target node [n] must have no enemy units
			if (t)
				u = t.GetUnitInLevel(TileNode.TileType.LandUnit | TileNode.TileType.Building) as Unit;
			if (u && u.Team != this.Team)
				return false;
		}
		return true;
	}

	/// <summary> Check if the given node is free of any land units. </summary>
	private bool isNodeFree(TileNode n) {
		Unit u = n.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		if (u)
			return false;
		return true;
	}

	/// <summary> Update the current state of the given troop. </summary>
	private void updateTracker(Troop t, TileNode dest, TroopState st, int flag, bool verbose=false) {
		TroopAction ta = new TroopAction(dest, st, flag, verbose);
		// One entry per troop, overwritten by its latest action. isTroopInState therefore reflects
		// only the most recent state.
		if (this.actionsTracker.ContainsKey(t))
			this.actionsTracker[t] = ta;
		else
			this.actionsTracker.Add(t, ta);
	}

	/// <summary> Returns the index of the hero troop, otherwise returns -1 if hero is dead. </summary>
	private int getHeroIndex() {
		int i;
		for (i = 0; i < Troops.Count && Troops[i].Type != UnitType.Hero; ++i);

		if (i < Troops.Count && Troops[i].Type == UnitType.Hero)
			return i;
		else
			return -1;
	}

	private TileNode getNearestNeighborNode(Troop t, TileNode target) {
		TileNode[] nLinks = target.nodeLinks;
		int i;
		// Skips null links, links whose mask is exactly Impassible, and links holding a land unit.
		// Returns the closest remaining neighbour by world distance, or null if none is left.
		for (i = 0; i < nLinks.Length && (!nLinks[i] || nLinks[i].tileTypeMask == TileNode.TileType.Impassible || !isNodeFree(nLinks[i])); ++i);

		if (i < nLinks.Length) {  // find the closest free neighbor for this troop
			float neighborDist = UnityEngine.Vector3.Distance(t.node.transform.position, nLinks[i].transform.position);
			TileNode ndest = nLinks[i];
			while (++i < nLinks.Length) {
				if (nLinks[i] && nLinks[i].tileTypeMask != TileNode.TileType.Impassible && isNodeFree(nLinks[i])) {
					float temp = UnityEngine.Vector3.Distance(t.node.transform.position, nLinks[i].transform.position);
					if (temp < neighborDist) {
						neighborDist = temp;
						ndest =  nLinks[i];
					}
				}
			}
			return ndest;
		}

		return null;
	}

    /// <summary>
    /// Check if the given two troops can merge, which can only occur if the two troops are from the same team,
    /// are the same units, and when combined the total health must not exceed the maximum health.
    /// </summary>
    private bool isMergePossible(Troop t1, Troop t2) {
        // Combined health is checked against t1's MaxHealth. Example: 40 + 50 fits a max of 100;
        // 60 + 50 does not.
        if (t1.Team == t2.Team && t1.Name == t2.Name && t1.Health + t2.Health <= t1.MaxHealth)
            return true;

        return false;
    }

	/// <summary>
	/// Returns the array of TileNode's that, when given a single path and goal to reach, returns the next node
	/// that the path troop can move to. 
	/// </summary>
	private TileNode[] isUnitAccessible(Troop t1, Troop t2, bool inOneMove = false) {
        //can  be accessible from node next to t2.node, so get the nearest open node so it printes the correct path
		TileNode near = getNearestNeighborNode(t1, t2.node);
        TileNode[] path = MapNav.Instance.GetPath(t1.node, near, TileNode.TileType.LandUnit, t1.Team, false);
        // With inOneMove false the path is always returned, and it is null when no route exists.
        // With true, the free neighbour must also be reachable this turn.
        if(inOneMove && t1.GetPathableNodes().Contains(near) || !inOneMove)
		    return path;

		return null;
	}

	//NOTE: Inspect the node[TileNode] to check if it's 'Unit' sub-class as a 'Troop', then check its type.
	/// <summary> Prioritized attack according to the target's unit-type given by the troop's priority list. </summary>
	private bool priorityAttack(Troop t) {
		List<TileNode> troopsPosInAttackRange = t.GetAllEnemiesInRange();
		List<TileNode> troopsPosInMoveAttRange = t.GetAllEnemiesInMoveAndAttackRange();
		List<UnitType> unitsInPriority = t.GetPriorityList(t.Type);

		//if have enemy units in attack and/or move range
		if (troopsPosInMoveAttRange.Count > 0) {
			TileNode prioridad = null;
			
			//loop to check for immediate enemy prioridads
			foreach (UnitType priority in unitsInPriority) {
				foreach (TileNode node in troopsPosInMoveAttRange) {
					Unit unit = node.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit; 
					// Every node from GetAllEnemiesInMoveAndAttackRange must hold a land unit or a
					// building, since unit.Type is read without a null check.
					if (unit == null)
						unit = node.GetUnitInLevel(TileNode.TileType.Building) as Unit;

					if (prioridad == null && unit.Type == priority)
						prioridad = unit.node;
				}
			}
			if (prioridad) {
			    updateTracker(t, prioridad, TroopState.priorityAttack, 0);
			    return doMoveAndAttack(t, prioridad, troopsPosInAttackRange, troopsPosInMoveAttRange);
			}
			else
				return false;
		}
		else
			return false;
	}

	/// <summary> Opportunity attack with the given troop t. </summary>
	private bool opportunityAttack(Troop t) {
		List<TileNode> troopsPosInAttackRange = t.GetAllEnemiesInRange();
		List<TileNode> troopsPosInMoveAttRange = t.GetAllEnemiesInMoveAndAttackRange();
		List<UnitType> unitsInPriority = t.GetOpportunityList(t.Type);

		if (troopsPosInMoveAttRange.Count > 0) {
			TileNode opuntunity = null;

			//check for target troops that have health lower than 30% and in range to attack immediately:
			foreach (TileNode t2 in troopsPosInMoveAttRange) {
				Unit t2u = t2.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
				if (t2u == null)
					t2u = t2.GetUnitInLevel(TileNode.TileType.Building) as Unit;

				// First pass: a target below 30% health of one of the listed types is taken before
				// the opportunity list is consulted. Cavalry types and buildings are not in that
				// list.
				if (opuntunity == null && t2u.Health / t2u.MaxHealth < 0.30f
					&& (t2u.Type == UnitType.Peasant || t2u.Type == UnitType.Hermandad || t2u.Type == UnitType.PeasantSpecial
						|| t2u.Type == UnitType.Catapult || t2u.Type == UnitType.Trebuchet || t2u.Type == UnitType.Archer
				        || t2u.Type == UnitType.Crossbowman || t2u.Type == UnitType.MoorArcherSpecial || t2u.Type == UnitType.MoorArcherMercenary
				        || t2u.Type == UnitType.MountedArcher || t2u.Type == UnitType.ArcherSpecialEngland || t2u.Type == UnitType.ArcherSpecialMercenary
				        || t2u.Type == UnitType.HeavyInfantry || t2u.Type == UnitType.LightInfantry || t2u.Type == UnitType.Swordsman
				        || t2u.Type == UnitType.BatteringRam || t2u.Type == UnitType.Pikeman || t2u.Type == UnitType.PikemanSpecialHapsburgs
				        || t2u.Type == UnitType.PikemanMercenary || t2u.Type == UnitType.Hero)) {
					opuntunity = t2u.node;
				}
			}

			//if no unit found checked and selected above, then check for immediate enemy opportunities in the order of the list:
			if (opuntunity == null) {
				foreach (UnitType opp in unitsInPriority) {
					foreach (TileNode t2 in troopsPosInMoveAttRange) {
						Unit t2u = t2.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
						if (t2u == null)
							t2u = t2.GetUnitInLevel(TileNode.TileType.Building) as Unit;

						if (opuntunity == null && t2u.Type == opp) {
							opuntunity = t2u.node;
						}
					}
				}
			}

			if (opuntunity) {
				// The turn is marked complete before doMoveAndAttack. The troop ends its turn even
				// if no attack position is found.
				t.IsTurnComplete = true;
				updateTracker(t, opuntunity, TroopState.opportunityAttack, 0);
                return doMoveAndAttack(t, opuntunity, troopsPosInAttackRange, troopsPosInMoveAttRange);
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Attacks the target right away if it is in attack range, otherwise moves the troop to a
	/// reachable node within attack range of the target and then attacks.
	/// </summary>
	/// <returns>true if the troop attacked the target</returns>
	private bool doMoveAndAttack(Troop t, TileNode target, List<TileNode> rangeAtk, List<TileNode> rangeMveAtk) {
		// The target must be in move-and-attack range. A target already in attack range is
		// attacked without moving.
		if (!rangeMveAtk.Contains(target))
			return false;

		if (rangeAtk.Contains(target)) {
			AttackEnemy(t, target);
			t.IsTurnComplete = true;
			return true;
		}

		// Attack positions are tiles within CurAtkRange of the target that the troop can reach.
		// The last one in list order is used, not the nearest.
		List<TileNode> nodesAroundTarget = target.GetNodesInRange(t.CurAtkRange, TileNode.TileType.LandUnit, t.Team, false, false, true);
		List<TileNode> pathable = t.GetPathableNodes();
		List<TileNode> attackPositions = new List<TileNode>();
		foreach (TileNode node in nodesAroundTarget) {
			if (pathable.Contains(node))
				attackPositions.Add(node);
		}

		if (attackPositions.Count <= 0)
			return false;

		TileNode attackFrom = attackPositions[attackPositions.Count - 1];
		GameCommand move = new GameCommand();
		move.action = GameAction.Move;
		move.troop = t;
		move.targetNode = attackFrom;
		SendCommand(move);

		// Node bookkeeping is updated before the attack is queued, so the queued attack and later
		// decisions see the troop at attackFrom.
		t.prevNode = t.node;
		t.node.units.Remove(t);
		t.node = attackFrom;
		t.node.units.Add(t);

		AttackEnemy(t, target);
		t.IsTurnComplete = true;
		return true;
	}
	#endregion

	#region AUXILIARIES
	/// <summary>
	/// Retrieves the ResourceType matching the PeasantTask that the peasant will be performing
	/// </summary>
	/// <param name="task"></param>
	/// <returns></returns>
	private ResourceType GetMatchingResourceType(PeasantTask task)
	{
		switch (task)
		{
			case PeasantTask.GatherFood:
				return ResourceType.Food;
			case PeasantTask.GatherWood:
				return ResourceType.Wood;
			case PeasantTask.GatherGold:
				return ResourceType.Gold;
			default:
				return ResourceType.None;
		}
	}
	#endregion

	#region Peasant Methods

	#region Instance Variables
	public enum PeasantTask
	{
		GatherFood,
		GatherWood,
		GatherGold,
		BuildTownBuilding
	}

	/// <summary>
	/// Static, so every AI player shares these maps. OnDestroy and RemoveUnit are the places in
	/// this file that remove entries.
	/// </summary>
	public static Dictionary<PeasantTroop, PeasantTask> PeasantTasks = new Dictionary<PeasantTroop, PeasantTask>();		//peasant decides the range for AI resource gathering algorithm
	/// <summary>
	/// The first peasant to claim a target node keeps it until it builds there; later claimants do
	/// not replace it.
	/// </summary>
	public static Dictionary<TileNode, PeasantTroop> targetNodes = new Dictionary<TileNode, PeasantTroop>();				//AI can only go for nodes that it can get, no process for battling for nodes just yet
	#endregion

	private bool ThinkForPeasant(PeasantTroop peasant)
	{
		SendDelay(0.4f);

		float troopHealthPercent = peasant.Health / peasant.MaxHealth;
		if (troopHealthPercent < 0.30f) {             // healing/retreat criteria is health below 30%
			if (!attemptMerge(peasant))			      // should be first choice to even numbers of troops for future battles
				retreatAndHeal(peasant);
		}
		else {
			//attack an opportune target first if there is one in range
			if (opportunityAttack(peasant)) {
				peasant.IsTurnComplete = true;
				return true;
			}

			if (!PeasantTasks.ContainsKey(peasant))
				FindTaskForPeasant(peasant);

			TileNode targetNode = GetPeasantsTargetNode(peasant);

			if (targetNode == null) {
				// Dropping the task makes FindTaskForPeasant choose a new one on this peasant's
				// next decision.
				PeasantTasks.Remove(peasant);	//reassign to another task
				MoveToDest(peasant);				//move somewhere for the turn
				peasant.IsTurnComplete = true;
				MakeMove();
				return true;
			}


			if (!targetNodes.ContainsKey(targetNode))
				targetNodes.Add(targetNode, peasant);

			if (peasant.node != targetNode) {
			    TileNode nextNode = GetFarthestNodeToMove(peasant, targetNode);
                if (nextNode != null)
                {
                    // Arriving exactly on the target leaves the turn open. GetAvailableTroop then
                    // returns this peasant again, and it can build in the same turn.
                    if (nextNode != targetNode)
                    {
                        peasant.IsTurnComplete = true;
                    }
                }
                else
                {
                    peasant.IsTurnComplete = true;
                }
			}
			else {
				if (PeasantCanAccomplishGoal(peasant))
					AccomplishPeasantGoal(peasant);
				else
				{
					peasant.IsTurnComplete = true;
					peasant.MovesLeft = 0;
					MakeMove();
				}
			}
			return true;
		}
		return true;
	}

	private void FindTaskForPeasant(PeasantTroop peasant)
	{
		List<PeasantTask> taskList = new List<PeasantTask>();
		foreach (PeasantTask task in System.Enum.GetValues(typeof(PeasantTask)))
		{
			taskList.Add(task);
		}

		List<PeasantTask> availableTaskList = new List<PeasantTask>(taskList);
		// Each task appears once in the list. Any task already held by some peasant, across all AI
		// players, becomes unavailable.
		foreach (PeasantTask task in PeasantTasks.Values)
		{
			availableTaskList.Remove(task);
		}

		PeasantTask taskFound;
		// Unclaimed tasks are tried in the order food, gold, wood. Building needs fewer than 6
		// town buildings.
		if (availableTaskList.Contains(PeasantTask.GatherFood) && Game.Instance.FindClosestResourceNode(peasant.node, GetMatchingResourceType(PeasantTask.GatherFood), peasant))
			taskFound = PeasantTask.GatherFood;
		else if (availableTaskList.Contains(PeasantTask.GatherGold) && Game.Instance.FindClosestResourceNode(peasant.node, GetMatchingResourceType(PeasantTask.GatherGold), peasant))
			taskFound = PeasantTask.GatherGold;
		else if (availableTaskList.Contains(PeasantTask.GatherWood) && Game.Instance.FindClosestResourceNode(peasant.node, GetMatchingResourceType(PeasantTask.GatherWood), peasant))
			taskFound = PeasantTask.GatherWood;
		else if (availableTaskList.Contains(PeasantTask.BuildTownBuilding) && TownBuildings.Count < 6)
			taskFound = PeasantTask.BuildTownBuilding;
		else
			taskFound = taskList[UnityEngine.Random.Range(0, taskList.Count - 1)];

		PeasantTasks[peasant] = taskFound;
	}

	private TileNode GetPeasantsBaseTargetNode(PeasantTroop peasant)
	{
		// Requires the peasant to have an entry in PeasantTasks; the indexer throws
		// KeyNotFoundException otherwise.
		PeasantTask task = PeasantTasks[peasant];
		TileNode targetNode;

		if (task == PeasantTask.BuildTownBuilding)
		{
			targetNode = Capital ? Capital.node : null;
		}
		else
		{
			targetNode = Game.Instance.FindClosestResourceNode(peasant.node, GetMatchingResourceType(task), peasant);
		}

		return targetNode;
	}

	private TileNode GetPeasantsTargetNode(PeasantTroop peasant)
	{
		TileNode targetNode = GetPeasantsBaseTargetNode(peasant);

		if (targetNode == null)
			return null;

		// if the target node has a building, find an open tile near it
		Building targetNodeHasBuilding = targetNode.GetUnitInLevel(TileNode.TileType.Building) as Building;
		if(targetNodeHasBuilding)
		{
			// When the target tile holds a building, the peasant goes to an open neighbouring tile
			// instead. The result is null if there is none.
			targetNode = GetOpenAttachmentNode((targetNodeHasBuilding), peasant);
		}

		return targetNode;
	}

	private TileNode GetOpenAttachmentNode(Building p_building, PeasantTroop peasant)
	{
		// Returns the first link that is non-null, has the LandUnit bit, has no building, has no
		// land unit other than this peasant, and is Woods or Plains.
		foreach (TileNode node in p_building.node.nodeLinks)
		{
			if (node == null)
				continue;

			if ((node.tileTypeMask & TileNode.TileType.LandUnit) != TileNode.TileType.LandUnit)
				continue;
				
			if (node.GetUnitInLevel(TileNode.TileType.Building))
				continue;

			if (node.GetUnitInLevel(TileNode.TileType.LandUnit) && node != peasant.node)
				continue;

			if (node.Terrain != TileNode.TerrainType.Woods && node.Terrain != TileNode.TerrainType.Plains)
				continue;
			
			return node;
		}

		return null;
	}

	private bool PeasantCanAccomplishGoal(PeasantTroop peasant)
	{
		PeasantTask task = PeasantTasks[peasant];

		if (task == PeasantTask.BuildTownBuilding)
		{
			TownBuilding goal = GetBuildableTownBuildingGoalForPeasant(peasant);
			if (goal != null && peasant.CanBuild(goal))
				return true;
			else {
				// Marks the peasant's turn complete as a side effect whenever the goal cannot be
				// built.
				peasant.IsTurnComplete = true;
				return false;
			}
		}

		switch (task)
		{
		case PeasantTask.GatherFood:
			if (peasant.CanBuild(peasant.FarmLandsBuilding)
				|| peasant.CanBuild(peasant.FarmBuilding))
				return true;
			else {
				peasant.IsTurnComplete = true;
				return false;
			}
		case PeasantTask.GatherWood:
			if (peasant.CanBuild(peasant.SawMillBuilding)
				|| peasant.CanBuild(peasant.LumberYardBuilding))
				return true;
			else {
				peasant.IsTurnComplete = true;
				return false;
			}
		case PeasantTask.GatherGold:
			if (peasant.CanBuild(peasant.MineBuilding)
				|| peasant.CanBuild(peasant.QuarryBuilding))
				return true;
			else {
				peasant.IsTurnComplete = true;
				return false;
			}
		default:
			return false;
		}
	}

	private void AccomplishPeasantGoal(PeasantTroop peasant)
	{
		// The claim on this node is released before building, so another peasant may target it
		// later.
		targetNodes.Remove(peasant.node);

		PeasantTask task = PeasantTasks[peasant];
		GameCommand cmd = new GameCommand();
		cmd.action = GameAction.Build;
		cmd.troop = peasant;

		switch (task)
		{
		case PeasantTask.GatherFood:
			if (peasant.CanBuild(peasant.FarmLandsBuilding))
				cmd.AddParameter("building", peasant.FarmLandsBuilding.name);
			if (peasant.CanBuild(peasant.FarmBuilding))
				cmd.AddParameter("building", peasant.FarmBuilding.name);
			break;
		case PeasantTask.GatherWood:
			if (peasant.CanBuild(peasant.SawMillBuilding))
				cmd.AddParameter("building", peasant.SawMillBuilding.name);
			if (peasant.CanBuild(peasant.LumberYardBuilding))
				cmd.AddParameter("building", peasant.LumberYardBuilding.name);
			break;
		case PeasantTask.GatherGold:
			if (peasant.CanBuild(peasant.MineBuilding))
				cmd.AddParameter("building", peasant.MineBuilding.name);
			if (peasant.CanBuild(peasant.QuarryBuilding))
				cmd.AddParameter("building", peasant.QuarryBuilding.name);
			break;
		case PeasantTask.BuildTownBuilding:
			TownBuilding goal = GetBuildableTownBuildingGoalForPeasant(peasant);
			if (goal != null && peasant.CanBuild(goal))
				cmd.AddParameter("building", goal.name);
			break;
		default:
			Debug.LogWarning("AI - Peasant attempting to build unknown type of resource building.");
			break;
		}

		// With no building chosen, the peasant's moves are zeroed and MakeMove continues with the
		// next troop.
		if (cmd.GetBuilding("building") != null)
			SendCommand(cmd);
		else
		{
			peasant.IsTurnComplete = true;
			peasant.MovesLeft = 0;
			MakeMove();
		}
	}

	private TownBuilding GetBuildableTownBuildingGoalForPeasant(PeasantTroop peasant)
	{
		List<TownBuilding> shuffledGoals = Shuffle<TownBuilding>(peasant.TownBuildings);

		bool hasNoBuildableGoals = true;
		foreach (TownBuilding goal in shuffledGoals)
		{
			bool alreadyOwnsGoalType = false;
			// Skips any goal whose type this player already owns, so each town building type is
			// built at most once by this path.
			foreach (TownBuilding myTownBuilding in this.TownBuildings)
			{
				if (myTownBuilding.Type == goal.Type)
				{
					alreadyOwnsGoalType = true;
					break;
				}
			}
			if(alreadyOwnsGoalType)
				continue;

			// The first unowned type, in shuffled order, whose tech points allow building is
			// returned.
			if (goal.HasTechpointsForBuilding(peasant))
			{
				return goal;
			}
			else
			{
				hasNoBuildableGoals = false;
			}
		}

		return hasNoBuildableGoals && shuffledGoals.Count > 0 ? shuffledGoals[0] : null;
	}
	#endregion

}
