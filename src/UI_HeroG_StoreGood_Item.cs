/*
 * Item product that lists and adds every configured item with its count, then saves once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Xml.XPath;

/// <summary>
/// 商店商品==道具
/// </summary>
public class UI_HeroG_StoreGood_Item : UI_HeroG_StoreGood
{
    [System.Serializable]
    public class GetItem
    {
        public Data_Item Item;
        public int Count = 1;
    }

    public List<GetItem> GetItems = new List<GetItem>();

    protected override IEnumerator BuySuccess(List<GoodRespond> respondls)
    {
        respondls.Clear();
        foreach (GetItem i in GetItems)
        {
            // A count of 3 shows as "Name x 3", while a count of 1 shows only the name.
            string countInfo = i.Count > 1 ? " x " + i.Count : string.Empty;
            respondls.Add(new GoodRespond(Language.GetText(10113), i.Item.ItemName + countInfo, i.Item.DisplayIcon));

            ItemSystem.AddItem(i.Item.ID, i.Count);
        }
        MainData.SaveXml();
        yield return 0;
    }
}
