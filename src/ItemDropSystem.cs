/*
 * Spawns pooled drop displays for loot near a position. The table overload rolls each item entry
 * against the player's item-find value and each equip entry against equip-find, picks one random
 * result per success, and delays each successful drop by 0.35 s per earlier one. The single-drop
 * overloads spawn one display with no delay.
 */
using UnityEngine;


public class ItemDropSystem : MonoBehaviour
{
    public static DropItemDisplayer Item;
    public DropItemDisplayer itemObj;
    static float IF { get { return PlayerValue.ItemFind; } }
    static float EF { get { return PlayerValue.EquipFind; } }

    void Start()
    {
        // Copies the inspector prefab to the static field on Start; the static Drop methods use it
        // as the pool template.
        Item = itemObj;
    }
	public static void Drop(GameItemDrop drop,Vector3 pos)
    {
        int count = 0;

        for(int i=0;i<drop.Items.Count;i++)
        {
            GameDrop_Item item = drop.Items[i];
            if(item.Check(IF))
            {
                Data_Item dropItem = item.DropItem[Random.Range(0, item.DropItem.Count)];
                // Each drop lands within ±2 units horizontally and 0–1 unit above pos.
                GameObject itemObj = ObjectPool.Create(Item.gameObject, pos + new Vector3(Random.Range(-2F, 2F), Random.Range(0F, 1F), 0));

                // The delay grows with the drops so far, so the third successful drop waits 2*0.35
                // = 0.7 s.
                itemObj.GetComponent<DropItemDisplayer>().Cast(dropItem, count*0.35F);
                count++;
            }
        }
        for (int i = 0; i < drop.Equips.Count; i++)
        {
            GameDrop_Equip item = drop.Equips[i];
            if (item.Check(EF))
            {
                Data_Equip dropItem = item.DropEquip[Random.Range(0, item.DropEquip.Count)];
                GameObject itemObj = ObjectPool.Create(Item.gameObject, pos + new Vector3(Random.Range(-2F, 2F), Random.Range(0F, 1F), 0));

                // The counter carries over from the item loop, so equipment continues the stagger
                // after the items.
                itemObj.GetComponent<DropItemDisplayer>().Cast(dropItem, item.AffixCnt,item.AffixLv, count * 0.35F);
                count++;
            }
        }
    }
    public static void Drop(Data_Item item, Vector3 pos)
    {
        GameObject itemObj = ObjectPool.Create(Item.gameObject, pos + new Vector3(Random.Range(-2F, 2F), Random.Range(0F, 1F), 0));
        itemObj.GetComponent<DropItemDisplayer>().Cast(item,0);
    }
    public static void Drop(Data_Equip equip, int affixCnt,int affixLv, Vector3 pos)
    {
        GameObject itemObj = ObjectPool.Create(Item.gameObject, pos + new Vector3(Random.Range(-2F, 2F), Random.Range(0F, 1F), 0));
        itemObj.GetComponent<DropItemDisplayer>().Cast(equip,affixCnt,affixLv, 0);
    }
}
