/*
 * Decides which blacksmith troops appear in the create-unit panel. It goes by each entry's index
 * in CanTrainList, the building's Level and the current player's Blacksmith tech level.
 * FillCreateUnitPanel tests the list's last slots first, which depend on faction, and then the
 * first three slots.
 */
using UnityEngine;

public class BlacksmithBuilding : TownBuilding
{
    protected override void Start()
    {
        Reset();
        base.Start();
    }

    protected override void Reset()
    {
        base.Reset();
    }

    public override bool FillCreateUnitPanel(CreateUnitEntry entry, int index)
    {
        BattlePlayer player = Game.Instance.CurrentPlayer;

        if (player.Faction == Faction.Hapsburgs)
        {
            // For Hapsburgs, the next-to-last entry needs Blacksmith tech above 1 and the last
            // needs tech above 2. With five entries, slots 0 to 4 open at Level above 0, then tech
            // 2, 2, 2 and 3.
            if (Level > 0 && index == CanTrainList.Count - 2 && BuildingIsLevelTwo())
            {
                entry.Init(CanTrainList[index]);
                return true;
            }

            if (Level > 0 && index == CanTrainList.Count - 1 && CanTrainSpecial())
            {
                entry.Init(CanTrainList[index]);
                return true;
            }
        }
        else
        {
            // Other factions get only the last entry, at tech above 1. With five entries, slot 3
            // matches no check and stays hidden.
            if (Level > 0 && index == CanTrainList.Count - 1 && BuildingIsLevelTwo())
            {
                entry.Init(CanTrainList[index]);
                return true;
            }
        }

        if (Level > 0 && index == 0)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && index == 1 && BuildingIsLevelTwo())
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && index == 2 && BuildingIsLevelTwo())
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        return false;
    }

    public bool BuildingIsLevelTwo()
    {
        // This reads the current player's tech level, not the building's own Level.
        return Game.Instance.CurrentPlayer.TechTree[(int)Tech.Blacksmith].level > 1;
    }

    public bool CanTrainSpecial()
    {
        BattlePlayer player = Game.Instance.CurrentPlayer;

        return player.Faction == Faction.Hapsburgs &&
               player.TechTree[(int)Tech.Blacksmith].level > 2;
    }
}
