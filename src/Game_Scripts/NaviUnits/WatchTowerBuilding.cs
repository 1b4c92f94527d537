/*
 * A town building with no actions that may stand next to a capital or next to a same-team
 * resources building with room left. Init attaches the tower to that resources building. There it
 * counts against the attachment cap and keeps the building from being attacked.
 */
using UnityEngine;

public class WatchTowerBuilding : TownBuilding
{
    public override bool HasActions
    {
        get
        {
            return false;
        }
    }
    public override string ActionName
    {
        get
        {
            return string.Empty;
        }
    }

    protected override void Start()
    {
        Reset();
        base.Start ();
    }

    protected override void Reset()
    {
        // The list is emptied before base.Reset, so the cost setup in TownBuilding.Start has
        // nothing to loop over.
        CanTrainList.Clear();

        base.Reset ();
    }

    public override void Init(NaviUnit.UnitEventDelegate callback)
    {
        if (AttachedBuilding == null)
        {
            ResourcesBuilding resource = FindAdjacentResourcesBuilding(node, Team);
            if (resource)
            {
                resource.AddAttachment(this);
                AttachedBuilding = resource;
            }
        }
        base.Init(callback);
    }

    public override bool CanTrain(UnitType unitType)
    {
        return false;
    }

    public override bool CanBeBuilt(PeasantTroop builder)
    {
        if(HasTechpointsForBuilding(builder) == false)
        {
            return false;
        }

        // The usual capital rules are tried first; failing those, an adjacent resources building
        // with room is enough. Tech is required in every case.
        if(base.CanBeBuilt(builder))
        {
            return true;
        }

        if(FindAdjacentResourcesBuilding(builder.node, builder.Team))
        {
            return true;
        }

        return false;
    }

    public override void OnDeath()
    {
        base.OnDeath();
    }

    public ResourcesBuilding FindAdjacentResourcesBuilding(TileNode buildingNode, int team)
    {
        TileNode[] nodes = buildingNode.nodeLinks;

        for (int i = 0; i < nodes.Length; i++)
        {
            if (nodes[i])
            {
                ResourcesBuilding resource = nodes[i].GetUnitInLevel(TileNode.TileType.Building) as ResourcesBuilding;
                // For a tower, CanAddResource only checks the tech cap, since a tower is not a
                // resource attachment.
                if (resource && resource.Team == team && resource.CanAddResource(this))
                {
                    return resource;
                }
            }
        }

        return null;
    }
}
