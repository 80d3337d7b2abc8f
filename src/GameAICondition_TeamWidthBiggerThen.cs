/*
 * Passes when the AllyTeam on the AI's value object reports a TeamWidth strictly greater than
 * Width.
 */
using UnityEngine;

public class GameAICondition_TeamWidthBiggerThen :GameAICondition {
    public float Width = 5;
    public override bool Check(GameAI ai)
    {
       // The AllyTeam component is looked up on the same GameObject as ai.Values.
       if(ai.Values.GetComponent<AllyTeam>().TeamWidth > Width) {
           return true;
       }
       else {
           return false;
       }
    }
}
