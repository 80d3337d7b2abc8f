/*
 * Sweeps an attack collider over opposing AIs for the length of an action. Each frame it tests
 * every targetable enemy's position against AtkArea, and any unit found inside is hit once per
 * dash. Each hit carries scaled damage, random knockback, an optional state, a push and an
 * optional camera shake. Action only starts the DoDash coroutine, so the sweep keeps running after
 * Action returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameAIAction_Dash : GameAIAction
{
    public Collider2D AtkArea;
    public float EndTimeScale = 1f, DmgScale = 1f;
    /// <summary>
    /// Targets already hit in the running dash. It is cleared when each dash starts, so an enemy
    /// takes at most one hit per dash.
    /// </summary>
    List<GameAI> HitLs = new List<GameAI>();

    public float KonkbackMax, KonkbackMin;
    public Vector3 AddForce;
    public float AttachStateRate;
    public bool isSkill;
    public bool isImpactHit;
    public float shakePower, shakeTime;
    public bool SpecialEfficacy = true;

    public GameUnitState AttachState;
    public float TriggerFactor = 1f;

    public string AddICOnHit = string.Empty;
    protected override void Action(GameAI ai, float time)
    {
        // EndTimeScale stretches or shortens the sweep: action time 1 with EndTimeScale 0.5 sweeps
        // for about half a second.
        StartCoroutine(DoDash(ai, EndTimeScale * time));
    }
    IEnumerator DoDash(GameAI ai, float time)
    {
        HitLs.Clear();
        int plus = 0;
        // Only the first unit hit in a dash gets the big-impact effect, because impact is switched
        // off after that hit is built.
        bool impact = isImpactHit;
        // Time advances by frame delta with one yield per frame, so the overlap test runs once per
        // frame until the dash time has passed.
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            for (int c = 0; c < GameAISystem.AIList.Count; c++)
            {
                GameAI t = GameAISystem.AIList[c];
                if (t == null) continue;
                if (!GameAISystem.CheckTargetable(t)) continue;
                if (HitLs.Contains(t)) continue;
                if (t.Group == ai.Group) continue;
                if (AtkArea.OverlapPoint((Vector2)t.Position))
                {
                    plus++;
                    if (AddICOnHit.Length > 0)
                    {
                        InformationCollectionSystem.Collection(AddICOnHit, 1);
                    }
                    var hit = HitInfo.Get(ai.Unit, t.Unit);
                    hit.damage = ai.Values.TotalDamage * DmgScale * ValueScale;
                    hit.KonkBack = Random.Range(KonkbackMin, KonkbackMax);
                    hit.AttachStateRate = AttachStateRate;
                    hit.AttachState = AttachState;
                    hit.TriggerFactor = TriggerFactor;
                    hit.isSkill = isSkill;
                    hit.Effect_BigImpact = impact;
                    hit.SpecialEfficacy = SpecialEfficacy;

                    impact = false;
                    OnUnitGetHit.Main(hit);
                    HitLs.Add(t);
                    // The push shrinks with resistance: ResistantKonkBack 0.25 leaves 75% of
                    // AddForce, and 1 removes it entirely.
                    Vector3 force = AddForce * (1f - t.Values.ResistantKonkBack);
                    t.pj.AddForce(force, force.magnitude, force.magnitude, 1f);

                    if (shakePower > 0f)
                    {
                        StageCamera.Shake(shakeTime, shakePower);
                    }
                }
            }
            yield return 0;
        }
    }
}
