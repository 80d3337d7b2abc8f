/*
 * Each HitInfo passed to OnHitInfoHandle gets, with chance KonkBackRate, a KonkBack value drawn
 * between KonkBackMin and KonkBackMax.
 */
using UnityEngine;

public class GameUnitState_KonkBack : GameUnitState {

    public float KonkBackMin = 1f;
    public float KonkBackMax =1f;
    public float KonkBackRate = 0.1f;

    public override void OnHitInfoHandle(HitInfo hit)
    {
        if (Random.Range(0f, 1f) <= KonkBackRate)
        {
            hit.KonkBack = Random.Range(KonkBackMin, KonkBackMax);
        }
    }
}
