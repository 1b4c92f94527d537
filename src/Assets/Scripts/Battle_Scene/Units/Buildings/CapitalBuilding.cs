/*
 * A capital that trains units from CanTrainList and adds four gold and four wood to its owner at
 * each turn start and on every OnResourcesIncreased event for the owner's team. Init adopts
 * same-team TownBuildings on adjacent tiles. Their deaths come back through
 * AttachedBuildingDestroyed, which removes them from BuildingsBuilt, and the capital can be
 * attacked only once that list is empty. OnAdded makes it the player's Capital when its object
 * name contains the player's faction.
 */
using UnityEngine;
using System.Collections.Generic;

public class CapitalBuilding : Building
{
    public CapitalLevel CapitalState;
    
    public List<TownBuilding> BuildingsBuilt = new List<TownBuilding>();
    public List<Troop> CanTrainList = new List<Troop>();

    public override bool HasActions
    {
        get
        {
            return true;
        }
    }

    public override string ActionName
    {
        get
        {
            return "Train";
        }
    }

    public override int UpgradeCost
    {
        get
        {
            return Building.UpgradeCostWood[Level];
        }
    }

    protected override void Awake()
    {
        BattlePlayer.OnResourcesIncreased += this.IncreaseGold;
        BattlePlayer.OnResourcesIncreased += this.IncreaseWood;

        // These writes change the static table that every Building reads, not only this capital.
        // After any capital wakes, a level 1 building costs 15 wood to upgrade instead of 10.
        Building.UpgradeCostWood[0] = 1;
        Building.UpgradeCostWood[1] = 15;
        Building.UpgradeCostWood[2] = 30;

           
        base.Awake();
    }

    protected override void OnDestroy()
    {
        BattlePlayer.OnResourcesIncreased -= this.IncreaseGold;
        BattlePlayer.OnResourcesIncreased -= this.IncreaseWood;
        base.OnDestroy();
    }
	
    protected override void Start()
	{
        foreach(Troop troop in CanTrainList)
            troop.CurGoldCost = troop.GoldCost;
		base.Start();
	}

    public override void OnEndTurn()
    {
        // Prices are reset whenever BuffDur is zero or more at the end of the turn, undoing any
        // changed CurGoldCost on the trainable troops.
        if(BuffDur >= 0) //reset all prize descrim on end of buff duration
        {
            foreach(Troop troop in CanTrainList)
                troop.CurGoldCost = troop.GoldCost;
        }
        base.OnEndTurn();
    }

	public override bool FillCreateUnitPanel(CreateUnitEntry entry, int index)
	{
        // A Spanish owner with Engineering above level 1 also gets the last CanTrainList entry,
        // whatever its index. Otherwise only indices 0 to 5 are offered, and nothing at Level 0.
        // With seven entries, index 6 appears only in the Spanish case.
        if (Level > 0 && Owner.Faction == Faction.Spain && Owner.TechTree[(int)Tech.Engineering].level > 1 && index == CanTrainList.Count - 1)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }
        if(Level > 0 && index == 0)
        {
            entry.Init(CanTrainList[0]);
            return true;
        }
        else if(Level > 0 && index == 1)
        {
            entry.Init(CanTrainList[1]);
            return true;
        }
        else if(Level > 0 && index == 2)
        {
            entry.Init(CanTrainList[2]);
            return true;
        }
        else if(Level > 0 && index == 3)
        {
            entry.Init(CanTrainList[3]);
            return true;
        }
        else if (Level > 0 && index == 4)
        {
            entry.Init(CanTrainList[4]);
            return true;
        }
        else if (Level > 0 && index == 5)
        {
            entry.Init(CanTrainList[5]);
            return true;
        }
		return false;
	}

    public override void DoAction(int index)
    {
        // Uses the same index rules as FillCreateUnitPanel. Train runs only after CanTrain passes,
        // and CanTrain also tells a human player why a request is refused.
        if (Level > 0 && Owner.Faction == Faction.Spain && Owner.TechTree[(int)Tech.Engineering].level > 1 && index == CanTrainList.Count - 1)
        {
            if (CanTrain(CanTrainList[index]))
            {
                Train(CanTrainList[index]);
            }
            return;
        }
        if (Level > 0 && index == 0 && CanTrain(CanTrainList[index]))
        {
            Train(CanTrainList[0]);
        }
        if (Level > 0 && index == 1 && CanTrain(CanTrainList[index]))
        {
            Train(CanTrainList[1]);
        }
        if (Level > 0 && index == 2 && CanTrain(CanTrainList[index]))
        {
            Train(CanTrainList[2]);
        }
        if (Level > 0 && index == 3 && CanTrain(CanTrainList[index]))
        {
            Train(CanTrainList[3]);
        }
        if (Level > 0 && index == 4 && CanTrain(CanTrainList[index]))
        {
            Train(CanTrainList[4]);
        }
        if (Level > 0 && index == 5 && CanTrain(CanTrainList[index]))
        {
            Train(CanTrainList[5]);
        }
    }

    public override void Upgrade()
    {
        base.Upgrade(); 
    }

    public void UpdateActions()
    {}
    public bool PlaceBuilding(TownBuilding building)
    {
        return true;
    }

	public override void Init(NaviUnit.UnitEventDelegate callback)
	{
        // Same-team neighbours are attached once, since the Contains check stops a repeated Init
        // from adding duplicates. Setting AttachedBuilding makes their OnDeath report back here.
        foreach (TileNode node in node.nodeLinks)
        {
            TownBuilding building = node ? node.GetUnitInLevel(TileNode.TileType.Building) as TownBuilding : null;
            if (building && building.Team == Team && !BuildingsBuilt.Contains(building))
            {
                building.AttachedBuilding = this;
                BuildingsBuilt.Add(building);
            }
        }
		base.Init(callback);
	}

    public override void OnStartTurn()
    {
        base.OnStartTurn();
        Owner.Gold += 4;
        Owner.Wood += 4;
        UpdateActions();
    }

    protected override void Reset()
    {
        base.Reset();
    }

    protected override void OnMovementComplete()
	{
		base.OnMovementComplete();
		UpdateActions();
	}

    public override void SetLevel(int level, bool force = false)
    {
        base.SetLevel(level, force);
        // The bonuses are added, not set, so each call with level 2 or 3 raises Health and
        // MaxHealth by another 20. A full 40-health capital reaching level 2 becomes 60 of 60.
        if (level == 2)
        {
            Name = "Keep";
			Health += 20;
			MaxHealth += 20;
            GarrisonSlots = 1;
        }
        else if (level == 3)
        {
            Name = "Castle";
			Health += 20;
			MaxHealth += 20;
			GarrisonSlots = 2;
        }
    }

    public void IncreaseGold(BattlePlayer player)
    {
        if (player.Team == Owner.Team)
        {
            Owner.Gold += 4;
        }
    }

    public void IncreaseWood(BattlePlayer player)
    {
        if (player.Team == Owner.Team)
        {
            Owner.Wood += 4;
        }
    }

    public override void OnAdded (BattlePlayer player)
	{
		base.OnAdded (player);
		// capital detection
		if (name.Contains(player.Faction.ToString()))
		{
			// The match is on the GameObject name containing the faction's enum name, and the
			// capital also grants seven extra MaxSupply.
			player.Capital       = this;
            player.MaxSupply += 7;

		}
	}

    internal override bool CanBeAttacked()
    {
        return BuildingsBuilt.Count <= 0;
    }


    public override void AttachedBuildingDestroyed (Building building)
	{
		// Only TownBuildings are tracked, so other building types are ignored here.
		TownBuilding aTownBuilding = building as TownBuilding;
		if (aTownBuilding)
		{
			BuildingsBuilt.Remove(aTownBuilding);
		}

		base.AttachedBuildingDestroyed (building);
	}

    public override void OnDeath()
    {
        base.OnDeath();
    }
}
