/// <summary>
/// Shows the first two engineer-shop entries whenever Level is above 0, and the third only after
/// the current player's EngineerGuild tech is above 1. Any other index stays hidden.
/// </summary>
public class EngineerShopBuilding : TownBuilding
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

        // && binds tighter than ||, so this reads as Level above 0 with index 0 or 1.
        if(Level > 0 && index == 0 || Level > 0 && index == 1)
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        if (Level > 0 && index == 2 && CanTrainBatteringRam())
        {
            entry.Init(CanTrainList[index]);
            return true;
        }

        return false;
    }

    public bool CanTrainBatteringRam()
    {
        return Game.Instance.CurrentPlayer.TechTree[(int)Tech.EngineerGuild].level > 1;
    }
}
