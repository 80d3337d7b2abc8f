/*
 * Shop entry that, on restock, picks one Data_Equip at random and creates an EquipInstance using
 * AffixMaxCount and AffixMaxLv. That instance supplies the shop text. Buying charges through the
 * base class and adds the same instance to the player's equipment.
 */
using UnityEngine;

public class Shop_Goods_Equip : Shop_Goods
{
    public Data_Equip[] Equips;
    Data_Equip equip;
    EquipInstance EquipIns;

    public Data_Equip Equip
    {
        get {
            return equip;
        }
    }

    public override void ShopInit()
    {
        // Sets the stock to 1 before the equip is rolled.
        base.ShopInit();
        // Equips must be non-empty; each entry is equally likely.
        equip = Equips[Random.Range(0, Equips.Length)];
        EquipIns = EquipSystem.CreateEquip(equip, AffixMaxCount, AffixMaxLv, false);
    }



    public int AffixMaxLv;
    public int AffixMaxCount;

    public override Sprite Icon
    {
        get
        {
            return Equip.Icon;
        }
    }

    public override string Info
    {
        get
        {
            return "[" + EquipIns.ItemName + "]\n" + EquipIns.CompleteInformation;
        }
    }

    public override void Buy(int count,HeroG_Currency type)
    {
        base.Buy(count, type);
        EquipSystem.AddEquip(EquipIns);
    }



}
