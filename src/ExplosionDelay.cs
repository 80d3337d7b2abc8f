/*
 * Spawns a marker that, after Dealy seconds, shakes the camera and creates ExplosionObj at its own
 * current position with the original hit arguments. A separate timer calls Kill after LifeTime
 * seconds. Both timers run as coroutines on the spawned copy.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDelay : ExplosionBase {

    public ExplosionBase ExplosionObj;
    public float ShakePower;
    public float ShakeTime;
    public float LifeTime = 1;
    public float Dealy = 1;

    public override GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate)
    {
        GameObject g = base.CreateAI(who, pos, dmg, konkback, AddForce, AttachState, AttachStateRate);
        ExplosionDelay c = g.GetComponent<ExplosionDelay>();
        // The coroutines run on the pooled copy, not on the object this method is called on.
        c.StartCoroutine(c.DelayHandle(who, pos, dmg, konkback, AddForce, AttachState, AttachStateRate));
        c.StartCoroutine(c.LifeHandle());
        return g;
    }

    IEnumerator DelayHandle(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate)
    {
        for (float i = 0; i < Dealy; i += Time.deltaTime)
        {
            yield return 0f;
        }
        StageCamera.Shake(ShakeTime, ShakePower);
        if(ExplosionObj != null)
        {
            // Uses the copy's position at the moment of firing rather than the pos passed to
            // CreateAI, so a copy moved during the delay fires where it stands.
            ExplosionObj.CreateAI(who, this.transform.position, dmg, konkback, AddForce, AttachState, AttachStateRate);
        }

    }

    IEnumerator LifeHandle()
    {
        for (float i = 0; i < LifeTime; i += Time.deltaTime)
        {
            yield return 0f;
        }
        Kill();
    }
}
