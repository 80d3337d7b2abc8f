/*
 * Level-unlock product that blocks buying once the pass gift is waiting or the unlock is owned,
 * and changes the button text to match.
 */
using UnityEngine;

/// <summary>
/// 商店商品==遊戲通關
/// </summary>
public class UI_HeroG_StoreGood_GamePass : UI_HeroG_StoreGood
{
    public Data_Item GetItem;
    public HeroG_UnlockPackage PassPackage;

    public override bool Buyable
    {
        get
        {
            if (GiftBoxSystem.HasPassGift(PassPackage.ToString()))
            {
                return false;
            }
            if (MainData.CheckCompetence(PassPackage))
            {
                return false;
            }
            return true;
        }
    }
    public override string BuyBtnMsg
    {
        get
        {
            // The checks come in the same order as in Buyable, so the button text always explains
            // why buying is off.
            if (GiftBoxSystem.HasPassGift(PassPackage.ToString()))
            {
                return Language.GetText("UI_Store_HasBeenSend");
            }
            if (MainData.CheckCompetence(PassPackage))
            {
                return Language.GetText("UI_Store_HasItem");
            }
            return base.BuyBtnMsg;
        }
    }

}
