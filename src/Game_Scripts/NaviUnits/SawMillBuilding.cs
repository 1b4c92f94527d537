/// <summary>
/// Gives the owner one wood at each OnStartTurn. It gives one more wood each time
/// BattlePlayer.OnResourcesIncreased fires for a player on the owner's team.
/// </summary>
public class SawMillBuilding : ResourcesBuilding
{
    protected override void Start()
    {
        base.Start();
        BattlePlayer.OnResourcesIncreased += IncreaseWood;
    }

    protected override void OnDestroy()
    {
        // The event is static, so the handler must be removed here or it would keep being called
        // for this destroyed building.
        BattlePlayer.OnResourcesIncreased -= IncreaseWood;
        base.OnDestroy();
    }

    public override void OnStartTurn()
    {
        Owner.Wood++;
        base.OnStartTurn();
    }

    public void IncreaseWood(BattlePlayer player)
    {
        if(player.Team == Owner.Team)
        {
            Owner.Wood++;
        }
    }

}
