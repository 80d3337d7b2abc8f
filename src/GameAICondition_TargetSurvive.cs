/*
 * Passes based on the target's death state: it passes when the target is dead if CheckIsDead is
 * set, and when it is alive otherwise.
 */
using UnityEngine;

public class GameAICondition_TargetSurvive :GameAICondition {

    public GameUnitValue Target;

    public bool CheckIsDead;

    public override bool Check(GameAI ai)
    {
        if(CheckIsDead) {
            return Target.isDead;
        }
        else {
            return !Target.isDead;
        }
        
    }

    public enum ValueOperator
    {
        LargerThan,
        LessThan,
        Equal,
    }
}
