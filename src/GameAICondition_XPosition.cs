/*
 * Compares the AI's x position with a chosen reference point: the ally focus, the stage's left end
 * at 0, or its right end at Game.GameLength.
 */
using UnityEngine;

public class GameAICondition_XPosition : GameAICondition {

    public ValueOperator Operator;
    public Position Pos;

    public override bool Check(GameAI ai)
    {
        bool flag = false;
        float target = 0;
        switch (Pos) {
            case Position.AllyCenter:
                target = Allys.AllyFocus.x;
                break;
            case Position.StageLeft:
                // The stage's left end is taken as x 0.
                target = 0;
                break;
            case Position.StageRight:
                target = Game.GameLength;
                break;
        }

        // Both comparisons are strict, so an AI sitting exactly on the reference x fails either
        // way.
        switch (Operator)
        {
            case ValueOperator.LargerThan:
                if (ai.transform.position.x > target)
                {
                    flag = true;
                }
                break;
            case ValueOperator.LessThan:
                if (ai.transform.position.x < target)
                {
                    flag = true;
                }
                break;
            
        }
        return flag;
        
    }


    public enum Position {
        AllyCenter,
        StageLeft,
        StageRight,
    }

    public enum ValueOperator
    {
        LargerThan,
        LessThan
    }
}
