/// <summary>
/// Adds one MaxSupply to its owner the first time it is set to level 1, using a flag so this
/// happens once, and removes it on death only if it was added.
/// </summary>
public class FarmBuilding : ResourcesBuilding
{
    bool mAddedSupply = false;

    public override void SetLevel(int level, bool force = false)
    {
        if (Level != level || force)
        {
            if (level == 1 && !mAddedSupply)
            {
                mAddedSupply = true;
                Owner.MaxSupply++;
            }
        }
        base.SetLevel(level, force);
    }

    public override void OnDeath()
    {
        if (mAddedSupply)
        {
            Owner.MaxSupply--;
        }
        base.OnDeath();
    }
}
