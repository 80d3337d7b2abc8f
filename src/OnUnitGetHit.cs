/*
 * The main damage pipeline for one HitInfo, skipped during animations or before the game starts.
 * If the attacker has special efficacy, its states adjust the hit first. The target's states then
 * react and target.OnHit applies the hit. Next come counter hooks on the target's states and
 * affixes, then attacker hooks, each with kill hooks when the target is now dead. Last are the
 * enemy HP display, hurt sound, AI notification, visual effect and Recover.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnUnitGetHit
{
    public static List<HitInfo> Hits = new List<HitInfo>();

    static void Effect(Transform target, HitInfo hit)
    {
        GameEffect.Create("Hit", target.position + Vector3.up * 0.5f);

        if (hit.Effect_BigImpact)
        {
            BulletTime.SetHitSlow();
            Effect_Shine.HitShime(new Color(1, 1, 1, 0.1f));
        }
    }

    public static void Main(HitInfo hit)
    {
        if (Game.isAnimationPlaying) return;
        if (!Game.isGameStart) return;

        TargetableObject target = hit.Target;
        if (target == null) return;

        GameUnitState[] States = target.States;

        GameUnitState[] hitStates = null;
        GameUnitValue unitValue = target.Value;

        // Tagged before any state handler runs, so handlers can see the Skill label.
        if (hit.isSkill) hit.AddTag(AttributeLabels.Skill);

        if (hit.Who != null)
        {
            hitStates = hit.Who.States;

            // Attacker states may change the hit before the target reacts to it.
            if (hit.SpecialEfficacy)
            {
                for (int i = 0; i < hitStates.Length; i++)
                {
                    hitStates[i].OnHitInfoHandle(hit);
                }
            }
        }

        // A target that is already dead ends processing here, before every later step.
        if (target != null && !target.isDead)
        {
            for (int i = 0; i < States.Length; i++)
            {
                States[i].OnGetHitHandle(hit);
            }
            target.OnHit(hit);
        }
        else return;

        if (hit.Who != null)
        {
            if (hit.CanBeCounter)
            {
                for (int i = 0; i < States.Length; i++)
                {
                    States[i].OnSomeonHitThis(hit.Who, hit);
                    // isDead is read after OnHit, so it reflects this hit; the kill hook runs on
                    // each state for which it is true.
                    if (unitValue.isDead) States[i].OnSomeoneKillThis(hit.Who, hit);
                }
                for (int i = 0; i < hit.Target.AffixList.Count; i++)
                {
                    hit.Target.AffixList[i].OnSomeoneHitThis(hit);
                }
            }

            // Attacker-side hooks need SpecialEfficacy, the same flag as the first attacker pass.
            if (hit.SpecialEfficacy)
            {
                for (int i = 0; i < hitStates.Length; i++)
                {
                    hitStates[i].OnThisHitSomeone(hit.Target, hit);
                    if (unitValue.isDead) hitStates[i].OnThisKillSomeone(hit.Target, hit);
                }
                for (int i = 0; i < hit.Who.AffixList.Count; i++)
                {
                    hit.Who.AffixList[i].OnThisHitSomeone(hit);
                }
            }
        }

        // Exact type check, so only plain EnemyUnit targets update the HP display.
        if (target.GetType() == typeof(EnemyUnit))
        {
            GameMonsterHpDisplaySys.OnEnemyGetHit((EnemyUnit)target);
        }

        target.SendMessage("Sound_Hurt", SendMessageOptions.DontRequireReceiver);
        GameAI TargetAI = target.GetComponent<GameAI>();

        TargetAI.OnGetHit(hit);

        // The hit effect, and for big impacts the slow-down and flash, appear only when
        // isHitTarget is set.
        if (hit.isHitTarget)
            Effect(target.transform, hit);

        // Recover is the final step, so every reader above runs first; AttackArea takes a new
        // HitInfo from HitInfo.Get for each unit.
        HitInfo.Recover(hit);
    }
}
