/*
 * Adds one MaxSupply to its owner the first time it is set to level 1, using a flag so it is added
 * once, and removes one on every death without checking that flag.
 */
using UnityEngine;
public class FarmLandsBuilding : ResourceAttachmentBuilding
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
        if (Owner == null)
        {
            Debug.Log("Owner Null");
        }
        Owner.MaxSupply--;
        base.OnDeath();
    }
}
