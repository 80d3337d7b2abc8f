/*
 * Passes when the linked eat action's isEat state matches the wanted one.
 */
using UnityEngine;

public  class GameAICondition_EatState : GameAICondition {

    public bool isEat;
    public GameAIAction_Eat EatAction;
    public override bool Check(GameAI ai)
    {
        if(isEat) {
            return EatAction.isEat;
        }
        else {
            return !EatAction.isEat;
        }
        
    }
}
