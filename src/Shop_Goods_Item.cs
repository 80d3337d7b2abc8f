/*
 * Shop entry that, on restock, picks a random Data_Item and a random stock count. It shows the
 * item name in yellow above the item's info. Buying charges through the base class, then adds the
 * bought count by item ID.
 */
using UnityEngine;

public class Shop_Goods_Item : Shop_Goods
{
    public Data_Item[] Items;
    Data_Item item;

    public int MinItemCount = 1;
    public int MaxItemCount = 5;

    public Data_Item Item
    {
        get{
            return item;
        }
    }

    public override void ShopInit()
    {
        // Integer Random.Range excludes the max, so 1 and 5 give a stock of 1 to 4; base.ShopInit
        // is not called.
        Count = Random.Range(MinItemCount,MaxItemCount);
        item = Items[Random.Range(0, Items.Length)];
    }

    public override Sprite Icon
    {
        get
        {
            return Item.DisplayIcon;
        }
    }

    public override string Info
    {
        get
        {
            return RichText.Color(Item.ItemName,RichTextColor.yellow) + "\n" + Item.ItemInfo;
        }
    }

    public override void Buy(int count,HeroG_Currency type)
    {
        base.Buy(count, type);
        ItemSystem.AddItem(Item.ID, count);
    }



}
