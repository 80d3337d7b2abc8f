/*
 * Passes only while defensive mode is on, comparing its progress rate with Rate.
 */
using UnityEngine;

public class GameAICondition_isDefensive :GameAICondition {

    public float Rate;

    public op Op;

    public override bool Check(GameAI ai)
    {
        // Outside defensive mode, every operator fails.
        if(GameDefensiveProcess.isDefensive == false)
            return false;

        if(Op == op.MoreThan) {
            return (GameDefensiveProcess.ProcessRate > Rate);
        }
        else if(Op == op.equal) {
            // This is exact float equality, so the rate must match Rate exactly.
            return (GameDefensiveProcess.ProcessRate == Rate);
        }

        // LessThan is not tested by name; it is whatever is left after the other two.
        return (GameDefensiveProcess.ProcessRate < Rate);
    }

    public enum op {
        MoreThan,
        LessThan,
        equal
    }
}
