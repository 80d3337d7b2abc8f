/*
 * Changes a named AI value by turning the chosen operator into a symbol string and passing it to
 * the AI's SetValue.
 */
using UnityEngine;

public class GameAIAction_SetAIValue : GameAIAction {

    public string Key;
    public Operator_ Operator; 
    public float Value;

    protected override void Action(GameAI ai, float time)
    {
        // Set has no case, so it keeps this default of "=" and assigns Value outright.
        string op = "=";
        switch(Operator) {
            case Operator_.Plus:
                op = "+";
                break;
            case Operator_.Reduce:
                op = "-";
                break;

        }

        ai.SetValue(Key,Value,op);
    }

    public enum Operator_ {
        Plus,
        Reduce,
        Set
    }
}
