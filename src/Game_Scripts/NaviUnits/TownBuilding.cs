/*
 * Base for buildings that train troops from CanTrainList and belong to an adjacent capital.
 * CanBeBuilt asks the neighbouring same-team capital to accept the building and checks the
 * builder's tech. Init then records the building in that capital's BuildingsBuilt.
 * FillCreateUnitPanel lists the entries, and DoAction trains the chosen index once CanTrain
 * approves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownBuilding : Building
{
    /// <summary>
    /// Subclasses map panel indices, including the last slots, onto this order, so the order of
    /// entries matters.
    /// </summary>
    public List<Troop> CanTrainList;
    public Tech CorrespondingTech;
    public int TechLevelRequired;

    public override bool HasActions
    {
        get
        {
            return true;
        }
    }

    public override string ActionName
    {
        get { return "Train"; }
    }

    public override void OnEndTurn()
    {
        // Base costs are restored whenever BuffDur is zero or above, overwriting whatever
        // CurGoldCost held.
        if(BuffDur >= 0)
        {
            foreach (Troop p_troop in CanTrainList)
            {
                p_troop.CurGoldCost = p_troop.GoldCost;
            }
        }
        base.OnEndTurn();
    }

    public override bool FillCreateUnitPanel(CreateUnitEntry entry, int index)
    {
        if (Level > 0 && index < CanTrainList.Count)
        {
            entry.Init (CanTrainList [index]);
            return true;
        }

        return false;
    }

    public override void DoAction(int index)
    {
        if (Level > 0 && index < CanTrainList.Count)
        {
            if(CanTrain(CanTrainList[index]))
            {
                // A null result means no free square was found, so nothing is created and only an
                // error is logged.
                if(Train(CanTrainList[index]) == null)
                {
                    Debug.LogError("No open square to create unit");
                }
            }
        }
    }

    protected override void Start()
    {
        Reset();

        foreach (Troop p_troop in CanTrainList)
        {
            p_troop.CurGoldCost = p_troop.GoldCost;
        }

        base.Start ();
    }

    public override void Init(NaviUnit.UnitEventDelegate callback)
    {
        // Only an unattached building looks for a capital, so a building is not added to
        // BuildingsBuilt twice.
        if(AttachedBuilding == null)
        {
            CapitalBuilding capital;
            WithinRange(node, Team, out capital);
            if(capital)
            {
                capital.BuildingsBuilt.Add(this);
                AttachedBuilding = capital;
            }
        }
        base.Init(callback);
    }

    public override void OnStartTurn()
    {
        base.OnStartTurn();
    }

    public override bool CanTrain(UnitType unitType)
    {
        // A type not in CanTrainList is refused here; a listed type must still pass the base
        // checks.
        for (int i = 0, iLen = CanTrainList.Count; i < iLen; i++)
        {
            if (CanTrainList[i].Type == unitType)
            {
                return base.CanTrain(unitType);
            }
        }

        return false;
    }

    public override bool CanTrain(Troop p_troop)
    {
        for (int i = 0, iLen = CanTrainList.Count; i < iLen; i++)
        {
            // Troops are compared by reference, so only the exact Troop objects in the list pass.
            if (CanTrainList[i] == p_troop)
            {
                return base.CanTrain(p_troop);
            }
        }

        return false;
    }

    public override bool CanBeBuilt(PeasantTroop builder)
    {
        // The capital test runs first, so the tech test runs only once the capital has accepted
        // the building.
        if (CapitalCanBuild(builder) && HasTechpointsForBuilding(builder))
        {
            return base.CanBeBuilt(builder);
        }

        return false;
    }

    public virtual bool HasTechpointsForBuilding(PeasantTroop builder)
    {
        // A required level of 0 means no tech is needed. With TechLevelRequired 2, an owner at
        // level 2 qualifies and one at level 1 does not.
        if(TechLevelRequired == 0)
        {
            return true;
        }

        if(builder.Owner.TechTree[(int)CorrespondingTech].level >= TechLevelRequired)
        {
            return true;   
        }

        return false;
    }

    protected virtual bool CapitalCanBuild(PeasantTroop builder)
    {
        CapitalBuilding capital;
        if (WithinRange(builder.node, builder.Team, out capital))
        {
            return capital.PlaceBuilding(this);
        }
        return false;
    }

    public bool WithinRange(TileNode buildingNode, int team, out CapitalBuilding capital)
    {
        TileNode[] nodes = buildingNode.nodeLinks;
        capital = null;

        for (int i = 0; i < nodes.Length; i++)
        {
            if (nodes[i])
            {
                // Takes the first same-team capital among the linked tiles. Null links are
                // skipped, and an enemy capital is passed over, leaving capital null if none
                // qualifies.
                capital = nodes[i].GetUnitInLevel(TileNode.TileType.Building) as CapitalBuilding;
                if (capital && capital.Team == team)
                {
                    return true;
                }
            }
        }

        capital = null;
        return false;
    }

    public override void OnDeath()
    {
        base.OnDeath();
    }

    public override void OnAdded(BattlePlayer player)
    {
        player.TownBuildings.Add(this);
        base.OnAdded(player);
    }
}
