/// <summary>
/// An add-on building that must stand next to a same-team ResourcesBuilding with the same
/// BuildableResource. WithinRange finds it by scanning the node's links and returns the first match
/// through its out parameter, or null. CanBeBuilt also needs that building's CanAddResource
/// approval before the base empty-tile and terrain check. Init, when not yet attached, registers
/// through AddAttachment and stores the neighbour as AttachedBuilding. OnDeath looks the neighbour
/// up again and reports to its AttachedBuildingDestroyed before base death handling, while OnAdded
/// lists it in the player's ResourceAttachmentBuildings.
/// </summary>
public class ResourceAttachmentBuilding : Building
{
	public ResourceType BuildableResource;

	protected override void Start()
	{
		Reset();
		base.Start();
	}

	protected override void Reset ()
	{
		base.Reset();
	}

	public override void Init(NaviUnit.UnitEventDelegate callback)
	{
        if (AttachedBuilding == null)
        {
            ResourcesBuilding building;
            WithinRange(node, Team, out building);
            if (building)
            {
                building.AddAttachment(this);
                AttachedBuilding = building;
            }
        }
		base.Init(callback);
	}

	public override bool CanTrain(UnitType untiType)
	{
		return false;
	}

	public override bool CanBeBuilt(PeasantTroop builder)
	{
        if (FarmCanBuild(builder))
        {
            return base.CanBeBuilt(builder);
        }
        return false;
	}

    protected virtual bool FarmCanBuild(PeasantTroop builder)
    {
        ResourcesBuilding building;
        if (WithinRange(builder.node, builder.Team, out building))
        {
            return building.CanAddResource(this);
        }
        return false;
    }

	public bool WithinRange(TileNode buildingNode, int team, out ResourcesBuilding building)
	{
	    TileNode[] nodes = buildingNode.nodeLinks;
	    building = null;
		for (int i = 0; i < nodes.Length; i++)
		{
			if (nodes[i] != null)
			{
	            building = nodes[i].GetUnitInLevel(TileNode.TileType.Building) as ResourcesBuilding;
			    if (building && BuildableResource == building.BuildableResource)
			    if (building.Team == team)
			    {
			        return true;
			    }
			}
		}
		building = null;
		return false;
	}
    
	public override void OnAdded(BattlePlayer player)
	{
		player.ResourceAttachmentBuildings.Add(this);
		base.OnAdded(player);
	}

    public override void OnDeath()
    {
        UnityEngine.Debug.Log("destroy");
        ResourcesBuilding resBuilding;
        WithinRange(node, Team, out resBuilding);
        UnityEngine.Debug.Log(resBuilding);
        if (resBuilding)
        {
            UnityEngine.Debug.Log("remove");
            resBuilding.AttachedBuildingDestroyed(this);
        }
        base.OnDeath();
    }
}
