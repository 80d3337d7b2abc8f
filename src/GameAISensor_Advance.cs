/*
 * Points the AI at its assigned spot in the advance formation and reports a target only while not
 * fighting and not yet within 0.1 of that spot.
 */
using UnityEngine;
public class GameAISensor_Advance :GameAISensor {

    private Vector2 GetPosition(GameAI ai)
    {            
        return  GameAdvance.GetUnitPos(ai.Unit);             
    }

    public override GameAISensorResult GetDetection(GameAI ai)
    {
        var g = base.GetDetection(ai);
        
        g.TargetPosition = GetPosition(ai);
        // During a fight, the sensor never reports a target, so the AI stops moving toward its
        // advance spot.
        g.isFindTarget = (GameAdvance.isFighting)?false:true;

        // Within 0.1 of the spot counts as arrived; the distance is measured from this component's
        // transform.
        if(g.isFindTarget && Vector2.Distance(transform.position,g.TargetPosition) < 0.1f) {
            g.isFindTarget = false;
        }

        return g;
    }
}
