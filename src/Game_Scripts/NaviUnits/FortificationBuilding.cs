/// <summary>
/// A town building that offers no actions and trains nothing. Reset empties CanTrainList before the
/// base reset and cost setup run, and CanTrain always refuses.
/// </summary>
public class FortificationBuilding : TownBuilding
{
    public override bool HasActions
    {
        get
        {
            return false;
        }
    }

    protected override void Start()
    {
        Reset();
        base.Start();
    }

    protected override void Reset()
    {
        CanTrainList.Clear();

        base.Reset();
    }
        
    public override bool CanTrain(UnitType unitType)
    {
        return false;
    }
}
