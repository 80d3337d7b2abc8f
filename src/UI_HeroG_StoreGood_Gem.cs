/*
 * Gem product whose reward step only yields a frame and adds nothing to the response list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Xml.XPath;

/// <summary>
/// 購買寶石
/// </summary>
public class UI_HeroG_StoreGood_Gem : UI_HeroG_StoreGood
{
    public int GetGem;
    public string ErrTag = "G01";
    protected override IEnumerator BuySuccess(List<GoodRespond> respondls)
    {
        yield return 0;
    }
}
