/*
 * A village that holds one upgrade at a time, paid for in the owner's wood. Farm and Keep raise
 * the owner's MaxSupply, Lumbermill and Market add wood or gold at turn start, and each upgrade
 * shows its own entry of UpgradeObjects, indexed by the upgrade's value. The village also adds one
 * gold and one wood to its owner each time BattlePlayer.OnResourcesIncreased fires for the owner's
 * team.
 */
using UnityEngine;

public class Village : Building
{
    #region constants

    public const int FarmCostWood = 2;
    public const int MarketCostWood = 3;
    public const int KeepCostWood = 4;
    public const int LumbermillCostWood = 2;

    #endregion

    #region members

    public VillageUpgrade Upgrade { get; set; }
    public GameObject[] UpgradeObjects;

    #endregion

    #region functions

    private void Awake()
    {
        // The handlers are static-event subscriptions, and OnDestroy removes them again.
        BattlePlayer.OnResourcesIncreased += IncreaseGold;
        BattlePlayer.OnResourcesIncreased += IncreaseWood;

        for(int i = 0; i < UpgradeObjects.Length; i++)
        {
            if (UpgradeObjects[i])
            {
                UpgradeObjects[i].SetActive (false);
            }
        }

        // Starting from -1 lets SetUpgrade(None) pass its checks without hiding an object or
        // lowering MaxSupply, leaving Upgrade at None.
        Upgrade = (VillageUpgrade)(-1);
		SetUpgrade(VillageUpgrade.None);
    }

    public void SetUpgrade(VillageUpgrade upgrade)
    {
        // Clearing the upgrade is free and takes back the supply it gave: 1 for a Farm, 2 for a
        // Keep.
        if(upgrade == VillageUpgrade.None)
        {
			if((int)Upgrade >= 0 && UpgradeObjects[(int)Upgrade]){
				UpgradeObjects[(int)Upgrade].SetActive(false);
			}
			if(Upgrade == VillageUpgrade.Farm || Upgrade == VillageUpgrade.Keep){
				Owner.MaxSupply -= Upgrade == VillageUpgrade.Farm ? 1 : 2;
			}
            Upgrade = upgrade;
        }
        else if(Upgrade != upgrade)
        {
            int cost = 0;
            switch(upgrade)
            {
            case VillageUpgrade.Farm:
                cost = FarmCostWood;
                break;
            case VillageUpgrade.Keep:
                cost = KeepCostWood;
                break;
            case VillageUpgrade.Lumbermill:
                cost = LumbermillCostWood;
                break;
            case VillageUpgrade.Market:
                cost = MarketCostWood;
                break;
            }

            // If the owner is short of wood, nothing changes. An upgrade not listed above costs 0.
            if(Owner.Wood >= cost)
            {
                Owner.Wood -= cost;
                // Update the top panel wood count display
                Game.Instance.InGameUI.m_topPanel.UpdateLumber ();

                if((int)Upgrade >= 0 && UpgradeObjects[(int)Upgrade])
                {
                    UpgradeObjects[(int)Upgrade].SetActive(false);
                }
                // The old upgrade's supply is removed before the new one adds its own. Going from
                // Farm to Keep costs 4 wood and nets +1 MaxSupply (-1, then +2).
                Owner.MaxSupply -= Upgrade == VillageUpgrade.Farm ? 1 : Upgrade == VillageUpgrade.Keep ? 2 : 0;

                Upgrade = upgrade;

                if(UpgradeObjects[(int)Upgrade])
                {
                    UpgradeObjects[(int)Upgrade].SetActive(true);
                }

                switch(upgrade)
                {
                case VillageUpgrade.Farm:
                    Name = "Farm Town";
                    Icon = "farm";
                    Owner.MaxSupply += 1;
                    Game.Instance.InGameUI.m_topPanel.UpdateFood ();
                    break;
                case VillageUpgrade.Keep:
                    Name = "Keep";
                    Icon = "keep";
                    Owner.MaxSupply += 2;
                    break;
                case VillageUpgrade.Lumbermill:
                    Name = "Lumber Town";
                    Icon = "lumbermill";
                    break;
                case VillageUpgrade.Market:
                    Name = "Market Town";
                    Icon = "market";
                    break;
                }




            }
        }
    }

    protected override void OnDestroy()
    {
        BattlePlayer.OnResourcesIncreased -= IncreaseGold;
        BattlePlayer.OnResourcesIncreased -= IncreaseWood;
        base.OnDestroy();
    }

    public override void OnStartTurn()
    {
        // Only the local player's villages pay out here: a Lumbermill gives 1 wood and a Market 1
        // gold each turn.
        if (Owner.IsMe)
        {
            switch (Upgrade)
            {
            case VillageUpgrade.Lumbermill:
                Owner.Wood++;
                break;
            case VillageUpgrade.Market:
                Owner.Gold++;
                break;
            }
        }
    }

    public void IncreaseGold(BattlePlayer player)
    {
        if(player.Team == Owner.Team)
        {
            Owner.Gold++;
        }
    }

    public void IncreaseWood(BattlePlayer player)
    {
        if(player.Team == Owner.Team)
        {
            Owner.Wood++;
        }
    }

    #endregion
}
