/*
 * Filters the bowyer's CanTrainList for the create-unit panel by the current player's Bowyer tech
 * level and faction. Start also writes to the log whether that player is England.
 */
using UnityEngine;

public class BowyerBuilding : TownBuilding
{
    protected override void Start()
    {
        Reset();

        BattlePlayer player = Game.Instance.CurrentPlayer;
        Debug.Log(player.Faction == Faction.England);

        base.Start();
    }

    protected override void Reset()
    {
        base.Reset();
    }

    public override bool FillCreateUnitPanel(CreateUnitEntry entry, int index)
    {
        BattlePlayer player = Game.Instance.CurrentPlayer;

        if (Level > 0 && index == 0)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && index == 1 && player.TechTree[(int)Tech.Bowyer].level > 1)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && index == 2 && player.TechTree[(int)Tech.Bowyer].level > 1)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        // The last slots depend on faction. Swiss see the next-to-last entry at Bowyer tech above
        // 2, and Spain sees the last entry at tech above 1. Other factions never see slots past 2.
        if (Level > 0 && player.Faction == Faction.Swiss &&
            index == CanTrainList.Count - 2 && player.TechTree[(int)Tech.Bowyer].level > 2)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && player.Faction == Faction.Spain &&
            index == CanTrainList.Count - 1 && player.TechTree[(int)Tech.Bowyer].level > 1)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        return false;
    }

    /// <summary>
    /// This holds for any faction once Bowyer tech is above 2.
    /// </summary>
    public bool CanTrainSpecial()
    {
        BattlePlayer player = Game.Instance.CurrentPlayer;

        return player.TechTree[(int)Tech.Bowyer].level > 2;
    }
}
