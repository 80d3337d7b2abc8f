/*
 * Targets a flee point at the screen edge at a height of 2 — the left edge when the game is
 * flipped, the right edge otherwise — pulled inward by Side and shifted by Offset. A target is
 * reported only once the AI is within SensorRange of that point.
 */
using UnityEngine;



    public class GameAISensor_FleePosition : GameAISensor{

        public Vector2 Offset = Vector2.zero;
        public float Side = 0;
        private Vector2 GetPosition(GameAI ai)
        {
            Vector2 be_pos = StageCamera.main.transform.position;
            be_pos.y = 2;
            if(Game.isFlip) {
                // Example: camera at x 10, screen 16 wide, Side 1, flipped: 10 - 8 + 1 = 3.
                return be_pos + Vector2.left * (ViewInfo.ScreenWorldSize.x/2f) + Vector2.right * Side;
            }
            else
            return be_pos + Vector2.right * (ViewInfo.ScreenWorldSize.x/2f) + Vector2.left * Side;
        }
        public override GameAISensorResult GetDetection(GameAI ai)
        {
            var g = base.GetDetection(ai);

            g.TargetPosition = GetPosition(ai) + Offset;
            // The test includes equality, so with the default SensorRange of 0, only an exact hit
            // counts as found.
            g.isFindTarget = (Vector2.Distance(g.TargetPosition,ai.Position) <= SensorRange);

            return g;
        }
    }
