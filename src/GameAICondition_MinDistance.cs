/*
 * Passes when the sensor target is more than Distance away in 2D, so it is a minimum-distance
 * gate.
 */
using UnityEngine;

public class GameAICondition_MinDistance : GameAICondition {

    public float Distance = 5;

    public override bool Check(GameAI ai)
    {
        float d = Vector2.Distance(ai.Position,Sensor.TargetPosition);
        return (d > Distance);
    }
}
