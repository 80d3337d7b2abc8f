/*
 * Looks for an AI with the given tag within SensorRange of this AI and targets that AI's position
 * when one is found.
 */
using UnityEngine;


    public class GameAISensor_FindAIofTag : GameAISensor{

        public string FindTag;
        
        public override GameAISensorResult GetDetection(GameAI ai)
        {
            var detection = base.GetDetection(ai);
            GameAI find_ai = GameAISystem.FindAIWithTag((Vector3)ai.Position,FindTag,SensorRange);
            if(find_ai != null) {
                // The list was just cleared, so UpdatePosition takes its empty branch and sets
                // TargetPosition to the found AI's own position.
                detection.UpdatePosition(find_ai);
            }
            detection.isFindTarget = (find_ai != null);
            return detection;
        }
    }
