/// <summary>
/// Adds one gold to its owner at the start of each turn.
/// </summary>
public class QuarryBuilding : ResourceAttachmentBuilding
{
	public override void OnStartTurn()
	{
		Owner.Gold += 1;
		base.OnStartTurn();
	}
}
