/*
 * Spawns a field at height 2 that grows in, pulses, shrinks away and then dies, while every frame
 * removing projectiles around it. CreateAI starts two coroutines on the spawned copy. PlayField
 * drives scale and alpha through FadeTime, KeepTime and FadeTime again, stops child particles,
 * waits one second and calls Kill. ClearProjection loops without end, passing the position, the
 * current x scale and the caster's group to AttackProjection.ClearProjection.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 敵の弾を消す効果付きの爆発
/// </summary>
public class ExplosionClearProjectionField : ExplosionBase
{

    public float FieldScale = 5f;
    public float FadeTime = 0.5f;
    public float KeepTime = 5;

    public override GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        // Height is fixed at 2 whatever the caller passes, and this type applies no damage of its
        // own.
        pos.y = 2;
        GameObject g = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
        ExplosionClearProjectionField c = g.GetComponent<ExplosionClearProjectionField>();
        c.StartCoroutine(c.PlayField(who));
        c.StartCoroutine(c.ClearProjection(who));
        return g;
    }

    IEnumerator PlayField(TargetableObject who)
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        // i is clamped to FadeTime, so the loop ends exactly there and port stays below 1; the
        // keep phase then sets full size.
        for (float i = 0; i < FadeTime; i = Mathf.Min(FadeTime, i + Time.deltaTime))
        {
            float port = i / FadeTime;
            this.transform.localScale = Vector3.one * FieldScale * port;
            renderer.color = new Color(1, 1, 1, port);
            yield return 0;
        }
        float wave = 0;
        for (float i = 0; i < KeepTime; i += Time.deltaTime)
        {
            // Sine with a 2-second period and 0.1 amplitude; e.g. at i = 0.5 the scale is
            // FieldScale + 0.1.
            wave = Mathf.Sin(i * Mathf.PI) * 0.1f;
            this.transform.localScale = Vector3.one * (FieldScale+ wave);
            yield return 0;
        }
        for (float i = 0; i < FadeTime; i = Mathf.Min(FadeTime, i + Time.deltaTime))
        {
            float port = 1 - i / FadeTime;
            // Shrinks from the last pulsed size down toward zero.
            this.transform.localScale = Vector3.one * (FieldScale+ wave) * port;
            renderer.color = new Color(1, 1, 1, port);
            yield return 0;
        }
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem item in particles)
        {
            item.Stop();
        }
        // One more second passes after the particles stop before Kill.
        for (float i = 0; i < 1; i += Time.deltaTime)
        {
            yield return 0;
        }
        Kill();
    }

    IEnumerator ClearProjection(TargetableObject who)
    {
        while (true)
        {
            // who must not be null, since its Group is read every frame.
            AttackProjection.ClearProjection(transform.position, transform.localScale.x, who.Group);
            yield return 0;
        }
    }

}
