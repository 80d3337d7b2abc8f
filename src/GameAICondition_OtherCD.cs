/*
 * Reuses another cooldown condition's check, so both share that condition's timer.
 */
using UnityEngine;

public class GameAICondition_OtherCD :GameAICondition {

    public GameAICondition_CD CDTarget;

    public override bool Check(GameAI ai)
    {
        return CDTarget.Check(ai);
    }
}
