using UnityEngine;
public class GameAIAction_MakeEffect : GameAIAction
{
    public GameObject Effect;
    public bool SensorPos, LinkUnit, Z_attach;
    public bool isGround;
    public Vector3 offset = Vector3.zero;

    /// <summary>
    /// Places an effect at the unit or the sensor target, mirroring the x offset with the facing.
    /// </summary>
    protected override void Action(GameAI ai, float time)
    {
        Vector3 target = Vector3.zero;
        if (SensorPos)
            target = (Vector3)Sensor.TargetPosition;
        else
            target = ai.Position;
        Vector3 off = offset;
        off.x *= ai.pj.FaceForward.x > 0 ? 1 : -1;
        if (Z_attach)
            target.z = ai.transform.position.z;  
        else
            target.z = -9.9f;
        if (isGround) target.y = 2f;

        GameObject fx = ObjectPool.Create(Effect ,target + off);
        if (LinkUnit) fx.transform.SetParent(ai.transform);
    }
 
}
