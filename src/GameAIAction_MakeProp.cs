/*
 * With probability rate, adds a prop in front of the AI through PropSystem. If the prop carries a
 * Projection, it is thrown with a force chosen per axis between ForceMin and ForceMax.
 */
using UnityEngine;

public class GameAIAction_MakeProp : GameAIAction
{
    public DmgableObj Prop;
    public float OffestForward;
    public float OffestUp;
    public Vector2 ForceMin;
    public Vector2 ForceMax;
    public float rate = 1f;
    protected override void Action(GameAI ai, float time)
    {

        if (Random.Range(0f, 1f) < rate)
        {
            Vector3 offset = new Vector3(ai.pj.FaceForward.x * OffestForward, OffestUp, 0);
            GameObject obj = PropSystem.AddObject(Prop.gameObject, ai.Position + (Vector2)offset, true);

            Projection proj = obj.GetComponent<Projection>();
            if (proj != null)
            {
                // Each axis is drawn separately, so ForceMin (1, 2) and ForceMax (3, 4) can give
                // (2.5, 2.1). The force's magnitude is passed alongside it.
                Vector2 force = new Vector2(Random.Range(ForceMin.x, ForceMax.x), Random.Range(ForceMin.y, ForceMax.y));
                proj.AddForce(force, force.magnitude, force.magnitude, 1f);
            }
        }

    }
}
