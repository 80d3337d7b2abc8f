/*
 * Passes when the AI's HP fraction is at or below HP, where HP is a 0–1 ratio.
 */
using UnityEngine;

public class GameAICondition_ValueState :GameAICondition {
    public float HP;

    public override bool Check(GameAI ai)
    {
       // Example: 30 of 100 HP gives 0.3, so HP 0.3 passes and HP 0.29 fails.
       if(ai.Values.HpNow/ai.Values.HpMax <= HP) {
            return true;
        }
        else {
            return false;
        }
    }
}
