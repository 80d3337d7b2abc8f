/*
 * On Awake it collects every store-good component under ShopList, inactive ones included, into a
 * static list. After a successful purchase it finds the first entry whose GoodID matches and sends
 * that entry's mail to the mailbox system.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroG_StoreManager : MonoBehaviour
{
    public Transform ShopList;
    public static List<UI_HeroG_StoreGood> StoreGoodList = new List<UI_HeroG_StoreGood>();

    void Awake()
    {
        StoreGoodList.AddRange( ShopList.GetComponentsInChildren<UI_HeroG_StoreGood>(true));
    }
    public static void OnStoreItemBuySuceess(string itemID)
    {
        foreach (UI_HeroG_StoreGood good in StoreGoodList)
        {
            if (good.GoodID == itemID)
            {
                GetSystemMail(good);
                break;
            }
        }
    }

    private static void GetSystemMail(UI_HeroG_StoreGood item)
    {
        // A good with no mail attached delivers nothing.
        if (item.GetMail != null)
            MailBoxSystem.GetSystemMail(item.GetMail);
    }
}
