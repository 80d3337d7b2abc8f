/*
 * Each time the unit kills a target, rolls once against DropRate and, on success, spawns FoodCount
 * food items at the victim's position.
 */
using UnityEngine;

public class GameUnitState_KillDropFood : GameUnitState
{
    public int FoodCount = 1;
    public float DropRate = 0.1f;
    public override void OnThisKillSomeone(TargetableObject who, HitInfo hit)
    {
        if(Random.Range(0f,1f) < DropRate)
        {
            for(int i = 0 ; i < FoodCount ; i++)
            {
                FoodSystem.CreateFood(who.transform.position);
            }
        }
    }
}
