/*
 * Declares a two-value battle result and three enemy rank levels.
 */
using UnityEngine;

public enum BattleWinState{
    Happy,Cry
}

public enum EnemyLevelType
{
    Enemy,
    Boss,
    Legend, 
}
