/*
 * Runs death rewards for an enemy while a game has started. In order, it fires the
 * all-enemies-dead hook, rolls a 20% rune, rolls food using the killer's TotalFoodDrop, drops
 * coins and loot, and counts the kill in statistics. Summoned targets give no rune, food, coins or
 * loot. The loot component is looked up on the unit, then on the stage, then on the group object.
 */
using UnityEngine;

public class OnEnemyDie
{
    public static void Main(HitInfo hit)
    {
        if (!Game.isGameStart) return;

        // Fires whenever the remaining count is zero or less, checked before this enemy's drops.
        if (Enemys.Count <= 0) OnAllEnemyDie.Main();

        // Float Range includes 1, so <= 0.2 gives about a 20% chance.
        if (Random.Range(0f, 1f) <= 0.2f && !hit.Target.isSummon)
        {
            RuneSystem.CreateRune(hit.Target.transform.position);
        }

        // Food needs a known killer and a target outside the Ally group; TotalFoodDrop 0.3 means a
        // 30% chance.
        if (hit.Who != null && hit.Target.Group != "Ally" && !hit.Target.isSummon)
        {
            if (Random.Range(0f, 1f) <= hit.Who.Value.TotalFoodDrop)
            {
                FoodSystem.CreateFood(hit.Target.transform.position);
            }
        }

        ItemDrop(hit.Target);

        // Exact type match, so subclasses of EnemyUnit are not counted here.
        if (hit.Target.Group != "Ally" && hit.Target.GetType() == typeof(EnemyUnit))
        {
            EnemyUnit enemy = ((EnemyUnit)hit.Target);
            if (enemy.isBoss)
                InformationCollectionSystem.Collection("KillBoss", 1);
            else
                InformationCollectionSystem.Collection("KillEnemy", 1);
        }

    }

    static void ItemDrop(TargetableObject t)
    {
        if (t.isSummon) return;
        // Int Range(0, 7) gives a base of 0 to 6 coins before GoldFind.
        CoinSystem.CreateCoin(t.transform.position, Random.Range(0, 7));
        // Bosses look for GameItemDrop_Boss; all other targets look for GameItemDrop_Enemy.
        bool isBoss = t.GetType() == typeof(EnemyUnit) && ((EnemyUnit)t).isBoss;
        if (isBoss)
        {
            // The first component found among unit, stage and group drops; the rest are not used.
            GameItemDrop_Boss Drop = t.GetComponent<GameItemDrop_Boss>();
            if (Drop != null)
            {
                Drop.Drop(t.transform.position);
            }
            else
            {
                Drop = Game.main.Stage.GetComponent<GameItemDrop_Boss>();
                if (Drop != null)
                {
                    Drop.Drop(t.transform.position);
                }
                else
                {
                    Drop = Game.main.Group.GetComponent<GameItemDrop_Boss>();
                    if (Drop != null)
                    {
                        Drop.Drop(t.transform.position);
                    }
                }
            }
        }
        else
        {
            GameItemDrop_Enemy Drop = t.GetComponent<GameItemDrop_Enemy>();
            if (Drop != null)
            {
                Drop.Drop(t.transform.position);
            }
            else
            {
                Drop = Game.main.Stage.GetComponent<GameItemDrop_Enemy>();
                if (Drop != null)
                {
                    Drop.Drop(t.transform.position);
                }
                else
                {
                    Drop = Game.main.Group.GetComponent<GameItemDrop_Enemy>();
                    if (Drop != null)
                    {
                        Drop.Drop(t.transform.position);
                    }
                }
            }
        }
    }
}
