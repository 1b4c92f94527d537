/// <summary>
/// Adds one gold to its owner at each turn start and whenever OnResourcesIncreased fires for its
/// owner's team, subscribing in Start and unsubscribing in OnDestroy.
/// </summary>
public class MineBuilding : ResourcesBuilding
{
	protected override void Start ()
	{
		base.Start();
		BattlePlayer.OnResourcesIncreased += this.IncreaseGold;
	}

	protected override void OnDestroy()
	{
		BattlePlayer.OnResourcesIncreased -= this.IncreaseGold;
		base.OnDestroy();
	}

	public override void OnStartTurn()
	{
		Owner.Gold += 1;
		base.OnStartTurn();
	}
    public void IncreaseGold(BattlePlayer player)
    {
        if (player.Team == Owner.Team)
        {
            Owner.Gold += 1;
        }
    }
}
