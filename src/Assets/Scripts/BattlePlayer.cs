/*
 * Holds one side's state in a battle: resources, supply, tech levels, scores and the lists of
 * units it owns, plus its binary save format. Awake builds empty unit lists and the tech tree and
 * sets starting resources, and Start loads the faction's hero prefab. AddUnit and RemoveUnit keep
 * AllUnits and the typed lists in step. StartTurn and EndTurn run the per-turn pass over every
 * owned unit, resetting fog around the start-of-turn callbacks. Save and Load write and read the
 * same field order, while saveTech, loadTech, saveSkills and loadSkills copy tech levels and
 * ability flags into SaveSystem slots chosen by Team.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A base for all battle players.
/// </summary>
public class BattlePlayer : MonoBehaviour
{
    /// <summary>
    /// Signature for handlers of OnResourcesIncreased, which StartTurn raises with this player when
    /// a loaded game resumes after player 2's turn.
    /// </summary>
    public delegate void IncreaseResources(BattlePlayer player);
    public static event IncreaseResources OnResourcesIncreased;

    public string Name;
    public int Team;
    public Faction Faction;
	public Color Color;

    public Hero m_hero;

    private int m_gold;
    private int m_wood;
    private int m_mercenaryPoints;
    private int m_maxSupply;
    private int m_supply;
    private int m_availableSupply;
    private int m_techPoints;  // Tech Tree

	public bool hasAbility;
	/// <summary>
	/// Static, so it is shared by every player instance; StartTurn overwrites it with the current
	/// player's unit count each turn.
	/// </summary>
	public static int unitsTurnCount;
    
    // ============================================================
    // Variables
    // ============================================================
    public int MercenaryPoints     { get {return m_mercenaryPoints;}   set { m_mercenaryPoints = Mathf.Clamp(value, 0, 999); Game.Instance.InGameUI.m_topPanel.UpdateMercenaryPoints();}}
	/// <summary>
	/// Each resource setter clamps to 0..999 and then refreshes its top-panel readout, so for
	/// example Gold = 1200 stores 999 and Gold = -5 stores 0.
	/// </summary>
	public int Gold                { get {return m_gold;}              set { m_gold = Mathf.Clamp(value, 0, 999); Game.Instance.InGameUI.m_topPanel.UpdateGold();} }
	public int Wood                { get {return m_wood;}              set { m_wood = Mathf.Clamp(value, 0, 999); Game.Instance.InGameUI.m_topPanel.UpdateLumber();} }
	public int MaxSupply           {get {return m_maxSupply;}           set {m_maxSupply = Mathf.Clamp(value, 0, 999); Game.Instance.InGameUI.m_topPanel.UpdateFood();}}
    public int Supply              {get {return m_supply;}              set {m_supply = Mathf.Clamp(value, 0, 999); Game.Instance.InGameUI.m_topPanel.UpdateFood();}}
    /// <summary>
    /// Computed on every read rather than stored: MaxSupply 10 and Supply 12 give Clamp(-2) = 0,
    /// and MaxSupply 20 and Supply 12 give 8.
    /// </summary>
    public int AvailableSupply     {get { m_availableSupply = Mathf.Clamp(m_maxSupply - m_supply, 0, 999); return m_availableSupply; }}
    /// <summary>
    /// Clamped like the other resources but with no UI refresh.
    /// </summary>
    public int TechPoints          {get {return m_techPoints;}          set {m_techPoints = Mathf.Clamp(value, 0, 999);}}
    

    // ============================================================
    // Tech Tree
    // ============================================================
    [Serializable]
    public class TechEntry
    {
        /// <summary>
        /// The same key is used to look up both the tech's display name and its result name.
        /// </summary>
        public string name; //will be what is called to get the string for both the techname and result name
        /// <summary>
        /// Three entries, one per upgrade level, filled by InitTechEntry.
        /// </summary>
        public string[] descriptions;
     
        public int level { get; set; }
        public int pointsAdded = 0;
        /// <summary>
        /// Current point costs for the tech's upgrades; EndTurn copies initPointReq back into this
        /// every turn, so any change made to it lasts only until the turn ends.
        /// </summary>
        public int[] pointsReq = { 15, 25 };
        public int[] initPointReq = { 15, 25 };

    }

    /// <summary>
    /// Indexed by casting a Tech value to int; InitTechTree allocates seven slots.
    /// </summary>
    public TechEntry[] TechTree               { get; set; }
    // List of all units currently part of this player.
    public List<Unit> AllUnits                { get; set; }
    public List<Building> Buildings           { get; set; }
    public List<Troop> Troops                 { get; set; }
    /// <summary>
    /// Buildings can sit in Buildings and in one of these three lists at once; RemoveUnit clears a
    /// building from each list that holds it.
    /// </summary>
    public List<Building> ResourceBuildings { get; set; }
    public List<Building> ResourceAttachmentBuildings { get; set; }
    public List<Building> TownBuildings       { get; set; }
    public CapitalBuilding Capital            { get; set; }
           
	public bool[] isAbilityUnlock = new bool[4];
    /// <summary>
    /// In offline multiplayer this returns true for every player instance, so each side counts as
    /// local; otherwise it is true only for the player at Profile.currMatchIndex.
    /// </summary>
    public bool IsMe
    {
        get
        {
            // If offline multiplayer, always take the Player 1.
            if (OfflineMultiplayerGame.Instance && (Statics.GetGameType() == GameType.OFFLINE_PLAYER))
            {
                return true;
            }
            return Game.Instance.Players[Profile.currMatchIndex] == this;
        }
    }

    public virtual bool IsAI { get { return false; } }

    /// <summary>
    /// Sum of the three counters; nothing in this class increments them.
    /// </summary>
    public int TotalScore { get { return Kills + Researches + Captures; } }
    public int Kills { get; set; }
    public int Researches { get; set; }
    public int Captures { get; set; }

    public String HealthBarType { get; set; }
    public GameObject BannerType { get; set; }
    // ============================================================
    // Methods
    // ============================================================
    public virtual void Awake()
    {
        // Uses the GameObject name (lowercase name), not the Name field: a non-AI player whose
        // object name contains "2" is removed in Campaign and Championship, where that slot is
        // filled by an AI subclass.
        if (name.Contains("2") && Statics.GetGameType() == GameType.Campaign && !IsAI)
        {
            Destroy(this);
            return;
        }

        if (name.Contains("2") && Statics.GetGameType() == GameType.Championship && !IsAI)
        {
            Destroy(this);
            return;
        }

        // Lists are created here, so AddUnit, RemoveUnit and the turn methods must not run before
        // Awake.
        AllUnits = new List<Unit>();
        Buildings = new List<Building>();
        Troops = new List<Troop>();

        ResourceBuildings = new List<Building>();
        ResourceAttachmentBuildings = new List<Building>();
        TownBuildings = new List<Building>();

        // A human player with no name set falls back to its faction's enum name.
        if (!IsAI && Name == string.Empty)
        {
            Name = Faction.ToString();
        }

        InitTechTree();

        // Goes through the property setters, so each assignment also refreshes the top panel;
        // MercenaryPoints starts at 20.
        Gold = 0;
        Wood = 0;
        MercenaryPoints = 20;
    }

    private void Start()
    {
        // Path follows "Units/Troops/Hero/Hero_<Faction>", so Faction must be set before Start
        // runs.
        m_hero = (Hero)Resources.Load("Units/Troops/Hero/Hero_" + Faction.ToString(), typeof(Hero));
    }

    /// <summary>
    /// Used for debug only
    /// </summary>
    /// <returns></returns>
    public virtual string ShowStats()
    {
        // Builds a multi-line text dump of tech levels and owned units for debugging.
        string result = String.Empty;
        result += "=========================\n";
        result += "========Tech List========\n";
        for (int i = 0; i < TechTree.Length; i++)
        {
            result += TechTree[i].name + " : " + TechTree[i].level + "\n";
        }
        result += "=========================\n";

        // Food, Gold, Wood
        int[] properties = new int[3];
        for (int j = 0; j < 3; j++)
        {
            properties[j] = 0;
        }

        int[] resources = new int[3];
        for (int k = 0; k < 3; k++)
        {
            resources[k] = 0;
        }

        int[] attachments = new int[3];
        for (int l = 0; l < 3; l++)
        {
            attachments[l] = 0;
        }

        int[] troops = new int[9];
        for (int m = 0; m < 9; m++)
        {
            troops[m] = 0;
        }

        result += "========Unit List========\n";
        result += "------Building List------\n";
        if (Buildings.Count > 0)
        {
            result += "======Building List======\n";
            result += "Capital Building: " + Capital + "\n";
            foreach (Building building in Buildings)
            {
                result += building.Name + "\n";
            }
            result += "=========================\n";
        }

        if (Capital != null)
        {
            result += ">>>>Capital  Building<<<<\n";
            result += Capital.Name + "\n";
            // A capital counts as 4, 4 and 7 towards the three totals in properties.
            properties[0] += 4;
            properties[1] += 4;
            properties[2] += 7;
        }

        if (TownBuildings.Count > 0)
        {
            result += ">>>>>Town  Buildings<<<<<\n";
            foreach (Building building in TownBuildings)
            {
                result += building.Name + "\n";
            }
        }

        if (ResourceBuildings.Count > 0)
        {
            result += ">>>Resource  Buildings<<<\n";
            foreach (Building resource in ResourceBuildings)
            {
                result += resource.Name + "\n";
                // Matches buildings by their display Name string; any other name is listed but not
                // counted.
                if (resource.Name == "Gold Mine")
                {
                    resources[0]++;
                    properties[0] += 1;
                }
                else if (resource.Name == "Saw Mill")
                {
                    resources[1]++;
                    properties[1] += 1;
                }
                else if (resource.Name == "Farm")
                {
                    resources[2]++;
                    properties[2] += 1;
                }
            }
        }

        if (ResourceAttachmentBuildings.Count > 0)
        {
            result += ">Resource Attachment Buildings<\n";
            foreach (Building attachment in ResourceAttachmentBuildings)
            {
                result += attachment.Name + "\n";
                if (attachment.Name == "Mine Shaft")
                {
                    attachments[0]++;
                    properties[0] += 1;
                }
                else if (attachment.Name == "Lumber Camp")
                {
                    attachments[1]++;
                    properties[1] += 1;
                }
                else if (attachment.Name == "Field")
                {
                    attachments[2]++;
                    properties[2] += 1;
                }
            }
        }


        if (Troops.Count > 0)
        {
            result += "-------Troop  List-------\n";
            foreach (Troop troop in Troops)
            {
                result += troop.Name + "\n";

                // Type is checked before the name, so a hero is counted in slot 0 whatever its
                // name, and any troop matching none of the names falls into slot 8.
                if (troop.Type == UnitType.Hero)
                {
                    troops[0]++;
                }
                else if (troop.Name == "Peasant")
                {
                    troops[1]++;
                }
                else if (troop.Name == "Swordsman")
                {
                    troops[2]++;
                }
                else if (troop.Name == "Pikeman")
                {
                    troops[3]++;
                }
                else if (troop.Name == "Archer")
                {
                    troops[4]++;
                }
                else if (troop.Name == "Knight")
                {
                    troops[5]++;
                }
                else if (troop.Name == "Catapult")
                {
                    troops[6]++;
                }
                else if (troop.Name == "Trebuchet")
                {
                    troops[7]++;
                }
                else
                {
                    troops[8]++;
                }
            }
        }

        return result;
    }

    public void InitTechTree()
    {
        // Allocates only when null, so calling this again keeps existing entries and their levels
        // and only refreshes their texts.
        if (TechTree == null)
        {
            TechTree = new TechEntry[7];
        }

        // The localized text contains "#", which is replaced with 2, 4 and 6 to make the three
        // level descriptions.
        string descFarming = Localization.Localize("game_label_techTreeFarming");
        InitTechEntry(ref TechTree[(int)Tech.Farming], "Farming", descFarming.Replace("#", "2"), descFarming.Replace("#", "4"), descFarming.Replace("#", "6"));
        string descForestry = Localization.Localize("game_label_techTreeForestry");
        InitTechEntry(ref TechTree[(int)Tech.Forestry], "Forestry", descForestry.Replace("#", "2"), descForestry.Replace("#", "4"), descForestry.Replace("#", "6"));
        string descMining = Localization.Localize("game_label_techTreeMining");
        InitTechEntry(ref TechTree[(int)Tech.Mining], "Mining", descMining.Replace("#", "2"), descMining.Replace("#", "4"), descMining.Replace("#", "6"));
        // The third-level description is faction-specific for England here, for Hapsburgs in
        // Forging and for France in Husbandry.
        InitTechEntry(ref TechTree[(int)Tech.Ballistics], "Ballistics", Localization.Localize("game_label_techTreeBallistics01"), Localization.Localize("game_label_techTreeBallistics02"), (Faction == Faction.England ? Localization.Localize("game_label_techTreeBallistics03England") : Localization.Localize("game_label_techTreeBallistics03")));
        InitTechEntry(ref TechTree[(int)Tech.Forging], "Forging", Localization.Localize("game_label_techTreeForging01"), Localization.Localize("game_label_techTreeForging02"), (Faction == Faction.Hapsburgs ? Localization.Localize("game_label_techTreeForging03Germany") : Localization.Localize("game_label_techTreeForging03")));
        InitTechEntry(ref TechTree[(int)Tech.Husbandry], "Husbandry", Localization.Localize("game_label_techTreeHusbandry01"), Localization.Localize("game_label_techTreeHusbandry02"), (Faction == Faction.France ? Localization.Localize("game_label_techTreeHusbandry03France") : Localization.Localize("game_label_techTreeHusbandry03")));
        InitTechEntry(ref TechTree[(int)Tech.Engineering], "Engineering", Localization.Localize("game_label_techTreeEngineering01"), Localization.Localize("game_label_techTreeEngineering02"), Localization.Localize("game_label_techTreeEngineering03"));
    }

    /// <summary>
    /// Takes the array slot by ref so a missing entry can be created in place; new entries start at
    /// level 1, while existing ones keep their level.
    /// </summary>
    private void InitTechEntry(ref TechEntry tech, string name, string desc1, string desc2, string desc3)
    {
        if (tech == null)
        {
            tech = new TechEntry();
            tech.level = 1;
        }

        tech.name = name;
        tech.descriptions = new string[3];
        tech.descriptions[0] = desc1;
        tech.descriptions[1] = desc2;
        tech.descriptions[2] = desc3;
    }
    
    public void AddUnit(Unit unit)
    {
        // OnAdded runs before the unit is in AllUnits and before Owner and Team are set to this
        // player.
        unit.OnAdded(this);
        AllUnits.Add(unit);
        unit.Owner = this;
        unit.Team = Team;
    }

    public virtual void RemoveUnit(Unit unit)
    {
        // The capital reference is cleared only when the removed unit is this player's current
        // capital.
        if (unit is CapitalBuilding && Capital == unit as CapitalBuilding)
        {
            Capital = null;
        }

        if (unit is Building)
        {
            if (Buildings.Contains(unit as Building))
            {
                Buildings.Remove(unit as Building);
            }

            if (TownBuildings.Contains(unit as Building))
            {
                TownBuildings.Remove(unit as Building);
            }

            if (ResourceBuildings.Contains(unit as Building))
            {
                ResourceBuildings.Remove(unit as Building);
            }

            if (ResourceAttachmentBuildings.Contains(unit as Building))
            {
                ResourceAttachmentBuildings.Remove(unit as Building);
            }
        }
        else if (unit is Troop)
        {
            // Troop and building lists are mutually exclusive here, but AllUnits is always updated
            // below.
            Troops.Remove(unit as Troop);
        }

        AllUnits.Remove(unit);
    }

    public int NumUnitOfType(UnitType type)
    {
        return GetUnitsOfType(type).Count;
    }

    public List<Unit> GetUnitsOfType(UnitType type)
    {
        // Builds a new list on every call by scanning all units, so NumUnitOfType costs a full
        // scan too.
        List<Unit> units = new List<Unit>();
        foreach (Unit unit in AllUnits)
        {
            if (unit.Type == type)
            {
                units.Add(unit);
            }
        }
        return units;
    }

    public virtual void StartTurn()
    {
        // Needs to be before StartTurn callbacks called.
        Game.Instance.unitIterator = Int32.MinValue;
        // Snapshot of the unit count at turn start, stored in the shared static.
        unitsTurnCount = AllUnits.Count;
        // Fog is cleared for this team, each unit's start-of-turn callback runs, and the resulting
        // fog is then saved.
        FogMaker.ResetFog(Team);
        
		foreach (Unit unit in AllUnits) {
			unit.OnStartTurn();
		}

        FogMaker.SaveFogState(Team);

        Game.Instance.InGameUI.m_topPanel.UpdateAll();
        Game.Instance.InGameUI.m_turnPanel.Open();


		// When resuming a saved game, the flag is cleared first so this branch runs once; the save
		// is then applied and the whole turn-start pass repeated with OnStartTurnAfterLoad.
		if(TitleUI.comeFromLoad){
			TitleUI.comeFromLoad = false;
            Game.Instance.loadSavedGame();
			// If player 2 had the last turn in the save, resources are granted and the turn
			// counter advances.
			if(SaveSystem.gameData[0].lastTurnPlayer == 2){
				OnResourcesIncreased(this);
				Game.Instance.NumTurns ++;
			}
			
			Game.Instance.unitIterator = Int32.MinValue;
			unitsTurnCount = AllUnits.Count;
			FogMaker.ResetFog(Team);
        
			foreach (Unit unit in AllUnits) {
				unit.OnStartTurnAfterLoad();
			}

			FogMaker.SaveFogState(Team);
		}
    }

    /// <summary>
    /// Adds 7 tech points through the clamped setter, so 995 becomes 999.
    /// </summary>
    public virtual void EndTurn()
    {
        // Set the amount of tech points you get each turn
        TechPoints = TechPoints  + 7;
        // Restores each tech's upgrade costs to their initial values for the next turn.
        foreach (TechEntry tech in TechTree){
            tech.pointsReq[0] = tech.initPointReq[0];
            tech.pointsReq[1] = tech.initPointReq[1];
        }
        foreach (Unit unit in AllUnits) {
            unit.OnEndTurn();
        }
    }

    public virtual bool MakeMove()
    {
        return false;
    }

	/// <summary>
	/// SaveSystem slots are indexed by Team - 1, so Team 1 uses slot 0 and Team must be at least 1.
	/// </summary>
	public virtual void saveTech(){
		SaveSystem.playerData[Team - 1].techPoints = TechPoints;
		List<int> techTree = new List<int> ();
		for (int i = 0; i < TechTree.Length; i++) {
			techTree.Add(TechTree[i].level);
		}
		SaveSystem.playerData[Team - 1].techTree = techTree;
	}

	/// <summary>
	/// Expects the saved list to have at least as many levels as TechTree has entries.
	/// </summary>
	public virtual void loadTech(){
		TechPoints = SaveSystem.playerData [Team - 1].techPoints;
		
		for (int i = 0; i < TechTree.Length; i++) {
			TechTree[i].level = SaveSystem.playerData[Team - 1].techTree[i];
		}
	}

	public virtual void saveSkills(){
		List<bool> skillList = new List<bool>();
		for (int i = 0; i < isAbilityUnlock.Length; i++) {
			skillList.Add(isAbilityUnlock[i]);
		}
		SaveSystem.playerData [Team - 1].skillList = skillList;
	}
	
	/// <summary>
	/// hasAbility is only set to true here, never reset, so it ends true if any saved flag is true.
	/// </summary>
	public virtual void loadSkills(){
		for (int i = 0; i < isAbilityUnlock.Length; i++) {
			isAbilityUnlock[i] = SaveSystem.playerData [Team - 1].skillList[i];
			if(SaveSystem.playerData [Team - 1].skillList[i])
				hasAbility = true;
		}
	}

    /// <summary>
    /// Order is faction, color as three bytes, team, gold, wood, tech points, one byte per tech
    /// level, a unit count and then each unit's own data; Load must read the same order.
    /// </summary>
    public virtual void Save(BinaryWriter data)
    {
		data.Write((byte)Faction);
        // Each color channel in 0..1 is scaled to a byte, so 0.5 becomes 127.
        data.Write((byte)(Color.r * 255.0f));
        data.Write((byte)(Color.g * 255.0f));
        data.Write((byte)(Color.b * 255.0f));

        data.Write((byte)Team);

        data.Write((Int16)Gold);
        data.Write((Int16)Wood);
        data.Write((Int16)TechPoints);

        foreach(TechEntry tech in TechTree)
        {
            data.Write((byte)tech.level);
        }

        // Counts only non-null units so the count matches the units written by the loop below.
        data.Write((Int16)AllUnits.FindAll(unit => unit != null).Count);

        foreach (Unit unit in AllUnits)
        {
            if (unit)
            {
                unit.Save(data);
            }
        }
    }

    public virtual void Load(BinaryReader data)
    {
        // Faction is read from the stream only if it is still Any; otherwise the stored byte is
        // read and thrown away to keep the stream in step.
        if(Faction == Faction.Any)
        {
            Faction = (Faction)data.ReadByte();
        }
        else
        {
            data.ReadByte();
        }
        
        Color = new Color(data.ReadByte() / 255.0f, data.ReadByte() / 255.0f, data.ReadByte() / 255.0f);
        Team = data.ReadByte();

        // Values pass through the clamped setters, so anything outside 0..999 is clamped.
        Gold = data.ReadInt16();
        Wood = data.ReadInt16();
        TechPoints = data.ReadInt16();

        foreach (TechEntry tech in TechTree)
        {
            tech.level = data.ReadByte();
        }

         Int16 unitCount = data.ReadInt16();
         
         for (int i = 0; i < unitCount; ++i)
         {
             // Each unit record starts with a type byte and a position as three floats, read
             // before the unit's own data.
             UnitType type = (UnitType)data.ReadByte();
             Vector3 point = new Vector3(data.ReadSingle(), data.ReadSingle(), data.ReadSingle());
             
             // If we have peasant and Spanish faction, make it SpainUnit.
             if (Faction == Faction.Spain) {
                // For Spain, saved Peasant and Hermandad units are spawned as SpainUnit.
                if (type == UnitType.Peasant || type == UnitType.Hermandad)
                    type = UnitType.SpainUnit;
             }
            
             // The unit is spawned at its saved point and then reads the rest of its own record.
             Unit unit = Game.Instance.SpawnUnit(this, type, point);
             unit.Load(data);
         }
    }
}
