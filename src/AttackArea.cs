/*
 * Spawns copies of a prefab hit zone from ObjectPool. For a set time, each copy checks every frame
 * for units of groups other than the attacker's that stand inside its collider, and sends each
 * such unit one HitInfo plus a knockback push. CreateAI is called on the prefab component and sets
 * up the new copy: it copies the prefab's impact flag and the caller's special-efficacy flag,
 * clears the copy's hit record, and starts Coro on it. Coro can reparent the copy, then calls Hit
 * once per frame until the time runs out, and then calls Kill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackArea : OPObject
{
    /// <summary>
    /// Depth given to every area created, overwriting whatever z the caller passed in pos.
    /// </summary>
    protected static float AttackAreaLayer = -9.9f;

    public Collider2D Area;
    public bool isImpactHit;
    bool SpecialEfficacy;
    public bool SetFace;

    public float AttackCD = 1;
    public float EndDelay = 1;
    public bool isSkill = true;

    /// <summary>
    /// Units already struck by this spawn; a unit present as a key is skipped. Entries are cleared
    /// only in CreateAI, so each unit is hit at most once per spawn.
    /// </summary>
    Dictionary<GameAI, float> HitLs = new Dictionary<GameAI, float>();

    /// <summary>
    /// Overload with no parent, so the area stays where ObjectPool places it.
    /// </summary>
    public AttackArea CreateAI(
        TargetableObject who,
        Vector3 pos,
        Damage dmg,
        float konkback,
        GameUnitState unitState, float unitStateRate, float PlayTime, Vector3 AddForce, Vector3 Face, bool _SpecialEfficacy)
    {
        return CreateAI(who, pos, dmg, konkback, unitState, unitStateRate, PlayTime, AddForce, Face, _SpecialEfficacy, null);
    }

    public AttackArea CreateAI(
        TargetableObject who,
        Vector3 pos,
        Damage dmg,
        float konkback,
        GameUnitState unitState, float unitStateRate, float PlayTime, Vector3 AddForce, Vector3 Face, bool _SpecialEfficacy, Transform parent)
    {
        pos.z = AttackAreaLayer;
        GameObject createObj = ObjectPool.Create(gameObject, pos);
        SetFaceX(createObj, Face);
        AttackArea AtkArea = createObj.GetComponent<AttackArea>();
        // Each spawn is reset here: the impact flag comes from this prefab component and the hit
        // record is emptied, so a recycled instance starts with no earlier hits.
        AtkArea.isImpactHit = isImpactHit;
        AtkArea.SpecialEfficacy = _SpecialEfficacy;
        AtkArea.HitLs.Clear();
        // The coroutine runs on the new instance, not on the prefab, so it belongs to the object
        // it later kills.
        AtkArea.StartCoroutine(AtkArea.Coro(PlayTime, who, pos, dmg, konkback, unitState, unitStateRate, AddForce, parent));
        return AtkArea;
    }

    public void SetParent(Transform trs)
    {
        transform.SetParent(trs);
    }

    /// <summary>
    /// Mirrors the x scale to match the facing when SetFace is on: Face.x &gt; 0 makes it positive,
    /// and zero or negative makes it negative. For example, scale.x 2 with Face.x -1 becomes -2.
    /// </summary>
    protected void SetFaceX(GameObject obj, Vector3 Face)
    {
        if (SetFace)
        {
            Vector3 faceScale = obj.transform.localScale;
            faceScale.x = Mathf.Abs(faceScale.x) * (Face.x > 0 ? 1 : -1);
            obj.transform.localScale = faceScale;
        }
    }

    protected virtual IEnumerator Coro(float time, TargetableObject who, Vector3 pos, Damage dmg, float konkback, GameUnitState unitState, float unitStateRate, Vector3 AddForce, Transform parent)
    {
        if (parent != null)
        {
            transform.SetParent(parent);
        }

        // pass adds up frame deltas. A time of zero or less never calls Hit and kills the area at
        // once.
        for (float pass = 0; pass < time; pass += Time.deltaTime)
        {
            Hit(who, dmg, konkback, unitState, unitStateRate, AddForce);
            yield return 0f;
        }

        Kill();
    }

    protected void Hit(TargetableObject who, Damage dmg, float konkback, GameUnitState unitState, float unitStateRate, Vector3 AddForce)
    {
        // Candidates are every GameAI outside the attacker's own group.
        var GroupList = GameAISystem.GetOtherGroup(who.Group);

        for (int i = 0; i < GroupList.Count; i++)
        {
            GameAI ai = GroupList[i];
            if (HitLs.ContainsKey(ai)) continue;

            // Only the unit's pivot point is tested against the area, not the unit's own collider.
            if (Area.OverlapPoint(ai.transform.position))
            {
                HitLs[ai] = AttackCD;
                HitInfo hit = HitInfo.Get(who, ai.Unit);
                hit.damage = dmg;
                hit.isSkill = isSkill;
                hit.KonkBack = konkback;
                hit.SpecialEfficacy = SpecialEfficacy;
                hit.AttachState = unitState;
                hit.AttachStateRate = unitStateRate;
                hit.Effect_BigImpact = isImpactHit;
                // Cleared after the first unit struck, so only that one hit carries the big-impact
                // effect for the rest of this instance's life.
                isImpactHit = false;
                // Knockback is scaled by 1 minus resistance; for example resistance 0.25 leaves
                // 75%.
                Vector3 force = AddForce.normalized * (1 - ai.Values.ResistantKonkBack) * AddForce.magnitude;
                // The hit is processed before the push, and the force magnitude is passed as both
                // strength arguments.
                OnUnitGetHit.Main(hit);
                ai.pj.AddForce(force, force.magnitude, force.magnitude, 1f);
            }
        }
    }
}
