/*
 * Passes when GameAISystem reports at least one AI from another group within Distance.
 */
using UnityEngine;

public class GameAICondition_NearEnemy :GameAICondition {
    public float Distance = 5;
    public override bool Check(GameAI ai)
    {
        var list = GameAISystem.GetOtherGroupAI(ai,Distance);
        return list.Count > 0;
    }
}
