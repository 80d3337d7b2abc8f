/*
 * A hit by this unit can create the Explosion at the struck unit's position plus Offset. The
 * explosion deals the unit's buffed TotalDamage times DamageScale, with a KonkBack value taken
 * from its MaxMin and an optional attached state applied at AttachStateRate. After each explosion,
 * CDCount is set to CD and counted down to zero in Update, and no new explosion starts until it
 * reaches zero.
 */
using UnityEngine;

public class GameUnitState_TheChancesOfCreatingExplosion : GameUnitState
{
    public float ExplosionRate = 1;
    public float CD = 1;
    float CDCount = 0;

    public ExplosionBase Explosion;
    public GameUnitState AttachState;

    public Vector2 Offset;
    public float AttachStateRate = 0.1f;

    public float DamageScale = 1;
    public MaxMin KonkBack = new MaxMin();

    public override void OnThisHitSomeone(TargetableObject who, HitInfo hit)
    {
        if (Random.Range(0f, 1f) <= ExplosionRate && CDCount == 0f)
        {
            Explosion.CreateAI(
                Value.Unit,
                who.transform.position + (Vector3)Offset,
                Value.TotalDamage * DamageScale, 
                KonkBack.GetValue(),
                Vector3.zero,
                AttachState,
                AttachStateRate
                );

            CDCount = CD;
        }
    }

    void Update()
    {
        if (CDCount > 0f) { CDCount = Mathf.Max(0f, CDCount - Time.deltaTime); }
    }
}
