/*
 * Shows the first stables entry once Level is above 0, and the last entry only to France with
 * Stables tech above 2.
 */
using UnityEngine;

public class StablesBuilding : TownBuilding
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
        // With a one-entry list, a failed special check falls through to the index 0 test, so the
        // single entry still shows.
        if (Level > 0 && index == CanTrainList.Count - 1
            && CanTrainSpecial())
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && index == 0)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        return false;
    }

    public bool CanTrainSpecial()
    {
        BattlePlayer player = Game.Instance.CurrentPlayer;

        return player.Faction == Faction.France &&
               player.TechTree[(int)Tech.Stables].level > 2;
    }
}
