/*
 * Compares a named AI value with a constant using the chosen operator.
 */
using UnityEngine;

public class GameAICondition_AIValue :GameAICondition {

    public string Key;
    public ValueOperator Operator;
    public float Value;

    public override bool Check(GameAI ai)
    {
        // An operator without a case leaves this false.
        bool flag = false;
        switch (Operator)
        {
            case ValueOperator.Equal:
                // This is exact float equality: a value set to 3 matches Value 3, but 2.9999 does
                // not.
                if (ai.GetValue(Key) == Value)
                {
                    flag = true;
                }
                break;
            case ValueOperator.LessThan:
                if (ai.GetValue(Key) < Value)
                {
                    flag = true;
                }
                break;
            // All comparisons are strict, so a value equal to Value fails both LargerThan and
            // LessThan.
            case ValueOperator.LargerThan:
                if (ai.GetValue(Key) > Value)
                {
                    flag = true;
                }
                break;
        }
        return flag;
    }

    public enum ValueOperator
    {
        LargerThan,
        LessThan,
        Equal,
    }
}
