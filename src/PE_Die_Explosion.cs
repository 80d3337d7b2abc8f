/*
 * Projection event holding explosion settings, with empty handlers for start, hit and die.
 */
using UnityEngine;

public class PE_Die_Explosion : ProjectionEvent
{
    public Explosion ExplosionObj;
    public Vector3 Offset = Vector3.zero;
    public float DamageScale = 1f;





    void OnProjectionDie()
    {

    }
    void OnProjectionHit()
    {

    }
    void OnProjectionStart()
    {

    }

}
