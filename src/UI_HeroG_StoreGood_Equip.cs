/*
 * Equipment product that rolls one equipment from GetEquips, using each Rate as its weight, builds
 * an instance with the configured affix count and level, adds it to the player and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Xml.XPath;

/// <summary>
/// 商店商品==裝備
/// </summary>
public class UI_HeroG_StoreGood_Equip : UI_HeroG_StoreGood
{
    [System.Serializable]
    public class GetEquip
    {
        public Data_Equip Equip;
        public float Rate = 1;
    }

    public List<GetEquip> GetEquips = new List<GetEquip>();
    public int FixedAffixCount = 3;
    public int MaxAffixLevel = 3;
    protected override IEnumerator BuySuccess(List<GoodRespond> respondls)
    {
        //撿取
        respondls.Clear();
        WeightDice<Data_Equip> dice = new WeightDice<Data_Equip>();
        foreach (GetEquip i in GetEquips)
        {
            dice.Add(i.Equip, i.Rate);
        }
        // Only one cast of the dice, so a purchase gives exactly one piece of equipment.
        EquipInstance equip = EquipSystem.CreateEquip(dice.Cast(), FixedAffixCount, MaxAffixLevel, true);
        EquipSystem.AddEquip(equip);
        MainData.SaveXml();
        respondls.Add(new GoodRespond(Language.GetText(10119), equip.ItemName, equip.Icon));
        yield return 0;
    }
}
