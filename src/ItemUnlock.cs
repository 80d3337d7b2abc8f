/*
 * Serves equipment unlock tables from a scene instance that registers itself as Main in Awake.
 * GetEquip and GetEquipInfo read Main, so that Awake must have run first, while GetProducts finds
 * the instance itself.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ItemUnlock : MonoBehaviour {
    static ItemUnlock Main;
    [Serializable]
    public class UnlockGroup
    {
        public List<Data_Equip> Equips;
    }

    public List<UnlockGroup> Groups;
    public List<Data_Equip> Products;

    void Awake () {
        Main = this;
    }

	public static Data_Equip GetEquip( int BossLevel)
    {
        List<Data_Equip> Equips =   new List<Data_Equip>();
        // Gathers still-locked equips from groups 0 to BossLevel-1, e.g. BossLevel 3 reads groups
        // 0, 1 and 2. Indexes past Groups.Count are skipped, and an empty result returns null.
        for(int i = 0; i < BossLevel;i++)
        {
            if (i >= Main.Groups.Count) continue;
            foreach (Data_Equip Equip in Main.Groups[i].Equips )
            {
                if(Equip.Unlock == false)
                {
                    Equips.Add(Equip);
                }
            }
        }
        if(Equips.Count == 0)
        {
            return null;
        }
        return Equips[UnityEngine.Random.Range(0, Equips.Count)];
    }
    public static List<Data_Equip> GetEquipInfo( int BossLevel)
    {
        List<Data_Equip> Equips = new List<Data_Equip>();
        if(BossLevel == 0) { return Equips; }
        if(Main.Groups.Count > BossLevel-1)
        {

            // Returns the group's own list, so changes made by the caller alter Groups.
            Equips = Main.Groups[BossLevel-1].Equips;
        }
        
        
        return Equips;
    }

    public static List<Data_Equip> GetProducts()
    {
        List<Data_Equip> Equips = new List<Data_Equip>();

        foreach (Data_Equip Equip in FindObjectOfType<ItemUnlock>().Products)
        {
            if (Equip.Unlock == false)
            {
                Equips.Add(Equip);
            }
        }
        return Equips;
    }
}
