/*
 * Base class for map buildings: it picks the visual theme for the current level, shows one tier
 * model per upgrade level, and checks unit training against tile space, supply, gold or mercenary
 * points. Awake hooks changeBuildTheme to the weather event, and Init calls it before SetLevel
 * because SetLevel indexes the TierObjects list that changeBuildTheme fills. Upgrade spends wood
 * from the shared UpgradeCostWood table and advances Level. Train repeats the CanTrain conditions,
 * spawns the troop, charges the owner and sets both the troop and this building turn-complete.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Building : Unit
{
    /// <summary>
    /// Wood cost to upgrade, indexed by the current Level. The array is static, so every Building
    /// shares it, and CapitalBuilding.Awake overwrites its entries for all of them. With these
    /// values a level 1 building pays 10 wood to reach level 2.
    /// </summary>
    public static int[] UpgradeCostWood = new int[]{0,10,50};

    // stats
    public int GoldCost = 1;
    public int WoodCost = 1;
    public int Level = 1;
    public int GarrisonSlots = 0;

    /// <summary>
    /// One root object per level theme. changeBuildTheme keeps the entry at LevelTheme.getTheme()
    /// and destroys the rest, and the kept root's children become TierObjects.
    /// </summary>
    public GameObject[] Themes;
    public GameObject[] ThemesDestroyed;

    public GameObject[] RiggedModels;

    public Building AttachedBuilding;

    /// <summary>
    /// Children of the chosen theme root in hierarchy order. SetLevel shows only the entry at
    /// Level, so child 0 is the level 0 model.
    /// </summary>
    public List<GameObject> TierObjects { get; protected set; }

    public bool HasDamageFx = false;

    public int NumDamageFx = 0;

    public float BaseDefense = 0;

	List<TileNode.TerrainType> BuildableTerrain = new List<TileNode.TerrainType>{TileNode.TerrainType.Plains, 
		TileNode.TerrainType.Woods
	};

	public bool CanGarrison { get { return GarrisonSlots > 0; } }

	public bool HasGarrison { get { return GarrisonedTroops.Count > 0; } }

	public virtual int UpgradeCost { get { return UpgradeCostWood[Level]; } }

	public bool IsDamaged { get { return Health < MaxHealth/2 ? true : false; } }

	/// <summary>
	/// Health is rounded up for display, so 7.2 of 20 shows as 8/20. For Russian an extra line
	/// break is inserted before the defense line.
	/// </summary>
	public override string Description
	{
		get {string mobileSpace = Localization.instance.currentLanguage == "Russian" ? "\n" : string.Empty;
			return "         " + Mathf.CeilToInt(Health) + "/" + MaxHealth + mobileSpace + "\n          " + Defense; }}

	public BuildingState State { get; protected set; }

	/// <summary>
	/// Created in Start, so HasGarrison must not be read before Start has run.
	/// </summary>
	public List<Troop> GarrisonedTroops { get; private set; }
	public List<GameObject> TierObjectsDestroyed { get; protected set; }

    protected virtual void Awake()
    {
        WeatherController.changeBuildTheme += new WeatherController.ChangeThemeAction(this.changeBuildTheme);
    }

    protected virtual void OnDestroy()
    {
        WeatherController.changeBuildTheme -= new WeatherController.ChangeThemeAction(this.changeBuildTheme);
    }

	protected override void Start ()
	{
		GarrisonedTroops = new List<Troop>();
		base.Start();
	}
    public void changeBuildTheme()
    {
        // Every theme is hidden first and the chosen one is reactivated. The others are then
        // destroyed, together with the destroyed-look root at the same index.
        foreach (GameObject theme in Themes)
        {
            theme.SetActive(false);
        }
       
        // The scene must contain a GameObject named LevelTheme that carries a LevelTheme
        // component. Its theme number indexes both Themes and ThemesDestroyed.
        LevelTheme theLevel = GameObject.Find("LevelTheme").GetComponent("LevelTheme") as LevelTheme;
        int theTheme = theLevel.getTheme();
        GameObject aTheme = Themes[theTheme];
        aTheme.SetActive(true);

        for(int i = 0; i < Themes.Length; i++) //killing them is faster than waiting for network obj to get destroyed.
        {
            if(i != theTheme)
            {
                Destroy(Themes[i]);
                if (i < ThemesDestroyed.Length)
                    Destroy(ThemesDestroyed[i]);
            }
        }


        // TierObjects is rebuilt from scratch on each call and every tier starts hidden. SetLevel
        // later shows the one for Level.
        TierObjects = new List<GameObject>();
        foreach (Transform child in aTheme.transform)
        {
            TierObjects.Add(child.gameObject);
        }
		foreach(GameObject go in TierObjects)
		{
			go.SetActive(false);
		}

        foreach (GameObject themeDest in ThemesDestroyed)
        {
            themeDest.SetActive(false);
        }
        // TierObjectsDestroyed stays empty when ThemesDestroyed has no entry for this theme or
        // that entry is null.
        TierObjectsDestroyed = new List<GameObject>();
        if (ThemesDestroyed.Length > theTheme)
        {
            GameObject aTierDestroyed = ThemesDestroyed[theLevel.getTheme()];

            if (aTierDestroyed != null)   { 
				foreach (Transform child in aTierDestroyed.transform)
				{
				    TierObjectsDestroyed.Add(child.gameObject);
				}
			}
        }
    }

    public override void Init(NaviUnit.UnitEventDelegate callback)
    {
        changeBuildTheme();
        base.Init(callback);

        if (!IsSerialized)
        {
            SetLevel(Level, true);
        }
        // BaseDefense records Defense as it stands after base.Init.
        BaseDefense = Defense;
        transform.localScale = Vector3.one * 0.45f;
        transform.Rotate(Vector3.up, UnityEngine.Random.value * 360);
    }

	public virtual void OnBuilt(Unit builder)
	{
        // A freshly built building drops to tier 0. OnStartTurn raises any level 0 building to
        // level 1 at the next turn start.
        SetLevel(0, true);
        transform.localScale = Vector3.one * 0.45f;
    }

	public override void OnDeath()
	{
		// need to destroy attached building
		if (AttachedBuilding) AttachedBuilding.AttachedBuildingDestroyed(this);
		base.OnDeath();
	}
	
    public virtual void AttachedBuildingDestroyed(Building building)
	{}

	public virtual void Upgrade()
	{
        // The cost is read at the current Level before it changes. Under the default table, a
        // level 1 building with 12 wood pays 10 and is left with 2. If wood is short, nothing is
        // spent and the level stays the same, but the refresh below still starts.
        int cost = UpgradeCost;
		if (Owner.Wood >= cost)
		{
			Owner.Wood -= cost;
			Game.Instance.CenterOnUnit(this);
	        SetLevel(Level + 1);
		}
        StartCoroutine(Game.Instance.RefreshUnit(gameObject));
	}

	public virtual void SetLevel(int level, bool force = false)
	{
        // The old tier is hidden before Level changes and the new one is then shown, so only one
        // tier is active. level must be a valid TierObjects index. force is not read here, but
        // subclasses use it.
        if(Level >= 0)
	        TierObjects[Level].SetActive(false);
	    Level = level;
	    TierObjects[Level].SetActive(true);
	}


    public virtual bool CanTrain(UnitType unitType)
    {
        // The troop prefab is loaded from Resources by the unit type's name. Its tileLevel decides
        // which slot on this building's tile must be free.
        string path = "Retired Units/" + unitType.ToString();
        Troop troop = (Troop)Resources.Load(path, typeof(Troop));

        bool ncheck = node.GetUnitInLevel(troop.tileLevel) == null;
        if (!ncheck)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleBlocked"),
            Localization.Localize("game_label_mesDescBlocked"));
            return false;
        }

        // Both shortages are tested together first, so a player lacking both gets one combined
        // message and the single-resource checks below cover the rest. Messages appear only when
        // the current player is not AI.
        if (Owner.AvailableSupply < troop.Supply && Owner.Gold < troop.CurGoldCost)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientResources"),
			                                                Localization.Localize("game_label_mesDescNoResources1") + " " + troop.GoldCost + " " + Localization.Localize("game_label_mesDescNoResources2") + " " + troop.Supply + " " + Localization.Localize("game_label_mesDescNoResources3"));
            return false;
        }

        if (Owner.AvailableSupply < troop.Supply)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientFood"), 
			                                                Localization.Localize("game_label_mesDescInsufficientFood1") + " " + Owner.Supply + " " + Localization.Localize("game_label_mesDescInsufficientFood2") + " " + Owner.MaxSupply + " " + Localization.Localize("game_label_mesDescInsufficientFood3"));
            return false;
        }

        if (Owner.Gold < troop.CurGoldCost)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientGold"), 
			                                                Localization.Localize("game_label_mesDescInsufficientGold1") + " " +  Owner.Gold + " " + Localization.Localize("game_label_mesDescInsufficientGold2") + " " + troop.CurGoldCost);
            return false;
        }

        return (true);
    }

    public virtual bool CanTrain(Troop p_troop)
    {
        bool ncheck = node.GetUnitInLevel(p_troop.tileLevel) == null;
        if (!ncheck)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
            Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleBlocked"),
            Localization.Localize("game_label_mesDescBlocked"));
            return false;
        }

        if (Owner.AvailableSupply < p_troop.Supply && Owner.Gold < p_troop.CurGoldCost)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientResources"),
			                                                Localization.Localize("game_label_mesDescNoResources1") + " " + p_troop.GoldCost + " " + Localization.Localize("game_label_mesDescNoResources2") + " " + p_troop.Supply + " " + Localization.Localize("game_label_mesDescNoResources3"));
            return false;
        }

        if (Owner.AvailableSupply < p_troop.Supply)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientFood"), 
			                                                Localization.Localize("game_label_mesDescInsufficientFood1") + " " + Owner.Supply + " " + Localization.Localize("game_label_mesDescInsufficientFood2") + " " + Owner.MaxSupply + " " + Localization.Localize("game_label_mesDescInsufficientFood3"));
            return false;
        }

        // Troops with a veteranBonus above zero are paid in MercenaryPoints instead of gold, using
        // the same CurGoldCost amount.
        if (p_troop.veteranBonus == 0f && Owner.Gold < p_troop.CurGoldCost)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientGold"), 
			                                                Localization.Localize("game_label_mesDescInsufficientGold1") + " " +  Owner.Gold + " " + Localization.Localize("game_label_mesDescInsufficientGold2") + " " + p_troop.CurGoldCost);
            return false;
        }
        
        if (p_troop.veteranBonus > 0f && Owner.MercenaryPoints < p_troop.CurGoldCost)
        {
			if(!Game.Instance.CurrentPlayer.IsAI)
			Game.Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientMPoints"), 
			                                                Localization.Localize("game_label_mesDescInsufficientMPoints"));
            return false;
        }

        return true;
    }

    public virtual Troop Train(Troop p_troop)
    {
        bool ncheck = node.GetUnitInLevel(p_troop.tileLevel) == null;

        // && binds tighter than ||, so this reads as (gold-paid troop with enough gold) or
        // (veteran troop with enough mercenary points). Each case also needs free supply and an
        // empty tile slot. On any failure null is returned and no message is shown.
        if (p_troop.veteranBonus == 0f && Owner.Gold >= p_troop.CurGoldCost && Owner.AvailableSupply >= p_troop.Supply && ncheck || p_troop.veteranBonus > 0f && Owner.MercenaryPoints >= p_troop.CurGoldCost && Owner.AvailableSupply >= p_troop.Supply && ncheck)
        {
            if (Game.Instance.CurrentPlayer.IsMe)
            {
                AchievementManager.IncrementAchievement(AchievementList.kWarlordID, 1);
                // Send message to broadcast to other players a unit has been trained
                if(OnlineMultiplayerGame.Instance)
                {
                    // The path sent to other players uses the part of the name before the first
                    // underscore, so a troop named A_B gives Units/Troops/A/A_B.
                    string path = "Units/Troops/";
                    string[] split = p_troop.gameObject.name.Split('_');
                    path += split[0] + "/" + p_troop.gameObject.name;

                    OnlineMultiplayerGame.Instance.SendTrainMessage(node.idx, path);
                }
                
            }
			Troop newTroop = Game.Instance.SpawnUnit(Owner, p_troop, node) as Troop;
            
            if (Owner.IsMe)
            {
				string[] delimiter = {"_"};
				string[] split = p_troop.name.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

				Analytics.Instance.LogEvent(new EventHitBuilder()
				                            .SetEventCategory("Unit")
				                            .SetEventAction("Spawned")
				                            .SetEventLabel(
								Owner.Faction.ToString() + "_" + split[0]));
            }

			if (p_troop.veteranBonus == 0f)
			{
			    Owner.Gold -= newTroop.CurGoldCost;
			    Game.Instance.InGameUI.m_topPanel.UpdateGold();
            }
            else
            {
                Owner.MercenaryPoints -= newTroop.CurGoldCost;
                Game.Instance.InGameUI.m_topPanel.UpdateMercenaryPoints();
            }

            newTroop.isBeingBuilded = true;
            newTroop.IsTurnComplete = true;
			IsTurnComplete = true;
			Game.Instance.CenterOnUnit(newTroop);
			Game.Instance.PlaySound(newTroop.SpawnSound);
			Game.Instance.SelectedUnitDeprecated = newTroop;
            // The new troop starts at half health, and each current stat is reset to its base
            // value.
            newTroop.Health = newTroop.MaxHealth/2;
			newTroop.CurAtkDmgMin = newTroop.AttackDamageMin;
			newTroop.CurAtkDmgMax = newTroop.AttackDamageMax;
            newTroop.CurGoldCost = newTroop.GoldCost;
			newTroop.CurAtkRange = newTroop.AttackRange;
			newTroop.CurMaxMove = newTroop.MaxMoves;
			newTroop.CurDefense = newTroop.Defense;
            return newTroop;
        }
        return null;
    }

	public override void OnStartTurn()
	{
        // Level 0 is the under-construction tier set by OnBuilt. At the next turn start it becomes
        // level 1.
        if (Level == 0)
        {
            SetLevel(1);
        }

		base.OnStartTurn();

		// Check idle units on tile
		if (node.GetUnitInLevel(TileNode.TileType.LandUnit) != null)
		{
			// A land unit on this building's tile is healed to full at turn start, and its health
			// bar and troop count are refreshed.
			Troop troop = node.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			troop.Health = troop.MaxHealth;
			troop.HealthBar.UpdateHealthBar();
			troop.UpdateTroopCount();
		}
	}

	public virtual bool CanBeBuilt(PeasantTroop builder)
	{
		Building building = (Building)builder.node.GetUnitInLevel(TileNode.TileType.Building);
        if (building == null && ProperTerrain(builder.node.Terrain))
		{
			return true;
		}
		return false;
	}

	protected bool ProperTerrain(TileNode.TerrainType terrain)
	{
		for (int i = 0, c = BuildableTerrain.Count; i < c; i++)
		{
			if (BuildableTerrain[i] == terrain)
				return true;
		}
		return false;
	}

	internal virtual bool CanBeAttacked()
	{
		return true;
	}

	public override void Save(BinaryWriter data)
	{
		base.Save(data);
		// Level is written as one byte after the base data, so it must stay within 0 to 255. Load
		// reads it back in the same order.
		data.Write((byte)Level);
	}
	
	public override void Load(BinaryReader data)
	{
		base.Load(data);
		int level = data.ReadByte();
		// force makes subclass SetLevel overrides apply their level effects even when Level
		// already equals the loaded value.
		SetLevel(level, true);
	}

	public override void OnAdded(BattlePlayer player)
	{
		player.Buildings.Add(this);
		base.OnAdded(player);
	}

	public TileNode GetOpenAttachmentNode()
	{
		// Returns the first non-null neighbour of this tile that has no building on it, or null
		// when every link is empty or built on.
		foreach (TileNode node in node.nodeLinks)
		{
			if (node != null && node.GetUnitInLevel(TileNode.TileType.Building) == null)
			{
				return node;
			}
		}
		return null;
	}
}
