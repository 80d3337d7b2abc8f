using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A preset list of enemies that Summon() spawns as one team at this object's position.
/// </summary>
public class SummonEnemys : MonoBehaviour
{
    public List<TargetableObject> CreateEnemys = new List<TargetableObject>();
    public bool DropItem = false;

    public EnemyTeam Summon()
    {
        return Enemys.SummonEnemys(CreateEnemys, transform.position, DropItem);
    }
}
