/*
 * Salvage panel that localizes its refund and confirm labels on open and shows the wood and gold
 * amounts its caller passes in.
 */
using UnityEngine;

public class SalvageInfos : UI
{
    public UILabel goldAmount;
    
    public UILabel woodAmount;

    protected override void OnOpen()
    {
        base.OnOpen();
        
        LocalizeUI("Right/Refund", "game_label_refund");
        LocalizeUI("Right/SalvageConfirm/Confirm", "title_label_confirm");
    }
    
    /// <summary>
    /// Takes wood before gold and shows both with default float formatting.
    /// </summary>
    public void updateAmounts(float wood, float gold)
    {
        woodAmount.text = wood.ToString();
        goldAmount.text = gold.ToString();
    }
}
