/*
 * Egg product whose reward is several different items drawn at random from EggList; each item is
 * added once to the inventory and listed in the response before the data is saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Xml.XPath;

/// <summary>
/// 商店商品==砸蛋
/// </summary>
public class UI_HeroG_StoreGood_Eggs : UI_HeroG_StoreGood
{
    public Data_Item[] EggList;
    public int EggCount;
    protected override IEnumerator BuySuccess(List<GoodRespond> respondls)
    {
        //撿取
        respondls.Clear();
        // Forced to at least 1 and at most the list size, so an EggCount of 5 with 3 eggs draws 3,
        // and 0 draws 1.
        int count = Mathf.Clamp(EggCount, 1, EggList.Length);
        List<Data_Item> GetEgg = new List<Data_Item>();
        GetEgg = GetEggLs(GetEgg, count);
        foreach (Data_Item i in GetEgg)
        {
            respondls.Add(new GoodRespond(Language.GetText(10113), i.ItemName, i.DisplayIcon));
            ItemSystem.AddItem(i.ID, 1);
        }
        MainData.SaveXml();
        yield return 0;
    }
    /// <summary>
    /// Draws a random entry and redraws on a repeat, recursing until the list holds count distinct
    /// entries.
    /// </summary>
    public List<Data_Item> GetEggLs(List<Data_Item> ls, int count)
    {
        Data_Item i = EggList[Random.Range(0, EggList.Length)];
        if (ls.Contains(i))
        {
            return GetEggLs(ls, count);
        }
        else
        {
            ls.Add(i);
            if (count == ls.Count)
            {
                return ls;
            }
            else
            {
                return GetEggLs(ls, count);
            }
        }
    }
}
