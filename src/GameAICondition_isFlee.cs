/*
 * Passes while the global flee flag is set.
 */
using UnityEngine;

public class GameAICondition_isFlee : GameAICondition {

    public override bool Check(GameAI ai)
    {
        return GameFleeProcess.isFlee;
    }
}
