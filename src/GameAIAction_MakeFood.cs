/*
 * With probability rate, drops a random number of food items at an offset in front of and above
 * the AI.
 */
using UnityEngine;
public class GameAIAction_MakeFood : GameAIAction
{
    public float OffestForward;
    public float OffestUp;
    public float rate = 0.5f;
    public int FoodMin = 1;
    public int FoodMax = 1;

    protected override void Action(GameAI ai, float time)
    {
        if (Random.Range(0f, 1f) < rate)
        {
            Vector3 offset = new Vector3(ai.pj.FaceForward.x * OffestForward , OffestUp, 0);
            // Integer Random.Range excludes FoodMax: FoodMin 1 with FoodMax 3 gives 1 or 2 items,
            // and equal bounds give FoodMin.
            int counter = Random.Range(FoodMin, FoodMax);
            for (int i = 0; i < counter; i++)
            {
                FoodSystem.CreateFood(ai.Position + (Vector2)offset);
            }
        }

    }
}
