/*
 * A building placed on a tile whose resource matches BuildableResource; it collects neighbouring
 * same-team attachment buildings and watch towers in Attachments. Init links neighbours that
 * already stand, and CanAddResource with HaveEnoughTechForAddingResource caps how many more may
 * join. The list feeds CanBeAttacked and the cascade in OnDeath. The tile's resource icon is
 * hidden while the building stands and shown again on death or destruction.
 */
using System.Collections.Generic;

public class ResourcesBuilding : Building
{
    public ResourceType BuildableResource;
    /// <summary>
    /// Resource attachments and watch towers both go here, and both count against the tech cap.
    /// </summary>
    public List<Building> Attachments = new List<Building>();

    public override void Init(NaviUnit.UnitEventDelegate callback)
    {
        // Links are made in both directions. This pass does not consult CanAddResource, so
        // standing neighbours join whatever the cap.
        foreach(TileNode tile in node.nodeLinks)
        {
            Building building = tile ? tile.GetUnitInLevel(TileNode.TileType.Building) as Building : null;
            ResourceAttachmentBuilding attachment = building as ResourceAttachmentBuilding;
            WatchTowerBuilding watchTower = building as WatchTowerBuilding;
            if(building && building.Team == Team && Attachments.Contains(building) == false)
            {
                if(attachment || watchTower)
                {
                    building.AttachedBuilding = this;
                    AddAttachment(building);
                }
            }
        }
        base.Init(callback);
    }

    protected override void Start()
    {
        base.Start();
        if (node && node.ResourceIcon)
        {
            node.ResourceIcon.gameObject.SetActive(false);
        }
    }

    protected override void OnDestroy()
    {
        if (node && node.ResourceIcon)
        {
            node.ResourceIcon.gameObject.SetActive(true);
        }
        base.OnDestroy();
    }

    protected override void Reset()
    {
        base.Reset();
    }

    public override void OnDeath()
    {
        base.OnDeath();

        // A copy keeps the loop valid if Attachments changes while attachments die, because a List
        // changed during foreach throws.
        List<Building> attachments = new List<Building> (Attachments);
        foreach(Building attachment in attachments)
        {
            attachment.OnDeath();
            Game.Instance.RemoveUnit(attachment, true);
        }

        if (node.ResourceIcon)
        {
            node.ResourceIcon.gameObject.SetActive (true);
        }
    }

    public int GetTotalResourceGenerationPerTurn()
    {
        return 1;
    }

    public override bool CanBeBuilt(PeasantTroop builder)
    {
        // Only a peasant standing on a tile of the matching resource may build this; then the base
        // rules apply.
        if(builder.node.Resource == BuildableResource)
        {
            return base.CanBeBuilt(builder);
        }

        return false;
    }

    public override bool CanTrain(UnitType unitType)
    {
        return false;
    }

    public bool HaveEnoughTechForAddingResource()
    {
        // The cap is twice the owner's matching tech level, so Forestry level 2 allows 4
        // attachments and a fifth is refused. Any resource other than food, wood or gold leaves
        // the cap at 0.
        int addableResources = 0;
        if(BuildableResource == ResourceType.Food)
        {
            addableResources = Owner.TechTree[(int)Tech.Farming].level * 2;
        }
        else if(BuildableResource == ResourceType.Wood)
        {
            addableResources = Owner.TechTree[(int)Tech.Forestry].level * 2;
        }
        else if(BuildableResource == ResourceType.Gold)
        {
            addableResources = Owner.TechTree[(int)Tech.Mining].level * 2;
        }
        
        if(Attachments.Count >= addableResources)
        {
            return false;
        }

        return true;
    }

    public virtual bool CanAddResource(Building attachment)
    {
        ResourceAttachmentBuilding att = attachment as ResourceAttachmentBuilding;
        // A resource attachment must produce the same resource. Anything else, such as a watch
        // tower, only faces the cap.
        if(att && BuildableResource != att.BuildableResource)
        {
            return false;
        }
        
        return HaveEnoughTechForAddingResource();
    }

    public void AddAttachment(Building attachment)
    {
        Attachments.Add(attachment);
    }

    internal override bool CanBeAttacked()
    {
        // One watch tower among the attachments is enough to make this building unattackable.
        foreach (Building attachment in Attachments)
        {
            if (attachment.Type == UnitType.WatchTower)
            {
                return false;
            }
        }
        return true; 
    }


    public override void AttachedBuildingDestroyed(Building building)
    {
        Attachments.Remove(building);
        base.AttachedBuildingDestroyed(building);
    }

    public override void OnAdded(BattlePlayer player)
    {
        player.ResourceBuildings.Add(this);
        base.OnAdded(player);
    }
}
