/*
 * Spawns a configured loot set at this object: item stacks, listed equipment, coins, food, runes,
 * rare runes and optionally a summoned enemy. Each stack count and amount comes from Random.Range
 * with int arguments, which excludes the upper bound unless min equals max. So 0..3 yields 0 to 2,
 * and 1..1 yields exactly 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestDropSub : MonoBehaviour
{
    [System.Serializable]
    public class DropItem
    {
        public Data_Item item;
        public int MinCount = 1;
        public int MaxCount = 1;
    }

    [System.Serializable]
    public class DropEquip
    {
        public Data_Equip equip;
        public int EquipAffixLevel = 0;
        public int EquipAffixCount = 0;
    }

    public EnemyUnit CreateEnemy;
    public int CoinMin = 0;
    public int CoinMax = 0;

    public int FoodMin = 0;
    public int FoodMax = 0;

    public int RuneMin = 0;
    public int RuneMax = 0;

    public int RareRuneMin = 0;
    public int RareRuneMax = 0;

    public float Weigth = 1;
    public List<DropItem> ItemLs = new List<DropItem>();
    public List<DropEquip> EquipLs = new List<DropEquip>();

    public void Drop(Vector3 pos)
    {
        // Local position is zeroed first, and every drop below uses transform.position, which is
        // therefore the parent's origin.
        transform.localPosition = Vector3.zero;
        foreach (var drop in ItemLs)
        {
            // Int Range: MinCount 2, MaxCount 5 gives 2, 3 or 4 copies of the item.
            int Number = Random.Range(drop.MinCount, drop.MaxCount);
            for (int b = 0; b < Number; b++)
            {
                ItemDropSystem.Drop(drop.item, transform.position);
            }
        }

        foreach (var drop in EquipLs)
        {
            // Each equipment entry drops exactly once, with its own affix count and level.
            ItemDropSystem.Drop(drop.equip, drop.EquipAffixCount, drop.EquipAffixLevel, transform.position);
        }

        // The coin total goes to CoinSystem, which scales it and splits it into coin
        // denominations; zero or less spawns nothing.
        int Money = Random.Range(CoinMin, CoinMax);
        if (Money > 0)
        {
            CoinSystem.CreateCoin(transform.position, Money);
        }

        int Food = Random.Range(FoodMin, FoodMax);
        if (Food > 0)
        {
            for (int i = 0; i < Food; i++)
            {
                FoodSystem.CreateFood(transform.position);
            }
        }

        int Rune = Random.Range(RuneMin, RuneMax);
        if (Rune > 0)
        {
            for (int i = 0; i < Rune; i++)
            {
                RuneSystem.CreateRune(transform.position);
            }
        }

        int RareRune = Random.Range(RareRuneMin, RareRuneMax);
        if (RareRune > 0)
        {
            for (int i = 0; i < RareRune; i++)
            {
                RuneSystem.CreateRareRune(transform.position);
            }
        }

        // The enemy is summoned after all loot, as a one-element list at the drop point.
        if (CreateEnemy != null)
        {
            List<TargetableObject> crt = new List<TargetableObject>();
            crt.Add(CreateEnemy);
            Enemys.SummonEnemys(crt, transform.position, true);
        }
    }
}
