/// <summary>
/// Adds one wood to its owner at each turn start and whenever OnResourcesIncreased fires for its
/// owner's team, subscribing in Start and unsubscribing in OnDestroy.
/// </summary>
public class LumberYardBuilding : ResourceAttachmentBuilding
{	
	protected override void Start ()
	{
		base.Start();
		BattlePlayer.OnResourcesIncreased += this.IncreaseWood;
	}

	protected override void OnDestroy()
	{
		BattlePlayer.OnResourcesIncreased -= this.IncreaseWood;
		base.OnDestroy();
	}

	public override void OnStartTurn()
	{
		Owner.Wood += 1;
		base.OnStartTurn();
	}

    public void IncreaseWood(BattlePlayer player)
    {
        if (player.Team == Owner.Team)
        {
            Owner.Wood += 1;
        }
    }
}
