/*
 * Works like SkillEvent_CreateExplosion but spawns an ExplosionDelay prefab, Count times, Delay
 * seconds apart, on the Instance clone. The start is This (team focus or caster), Target (a random
 * enemy within FindEnemyRange, otherwise focus or caster) or ViewCenter. A random x offset and a
 * fixed z are then applied. Knockback comes from this component's own range, and AttachState with
 * AttachStateRate is passed along with the damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_CreateExplosionDelay : SkillEvent
{

    public ExplosionDelay ExplosionObj;
    public int Count;

    #region 起始值设定;

    public enum EventStart
    {
        This,
        Target,
        ViewCenter,
    }

    public EventStart StartPosition;
    public float FindEnemyRange = 16;

    public float KonkBackMin;
    public float KonkBackMax;
    public float XoffsetMin;
    public float XoffsetMax;

    public GameUnitState AttachState;
    public float AttachStateRate;
    #endregion

    #region 延时弹道设定

    public float Delay=0.1f;

    #endregion

    public override void DoEvent(GameUnitValue val, float DamageScale)
    {
        SkillMotion(val);
        Instance.StartCoroutine(AttackCoroutine(DamageScale, val));
    }

    IEnumerator AttackCoroutine(float DamageScale,GameUnitValue val)
    {

        // Count is read on every pass; 0 spawns nothing.
        for (int i = 0; i < Count; i++)
        {
            CreateExplosion(DamageScale, val);
            if (Delay != 0)
            {
                for (float j = 0; j < Delay; j += Time.deltaTime)
                    yield return 0;
            }
        }
    }

    bool CreateExplosion(float DamageScale, GameUnitValue val)
    {
        TargetableObject who = val.Unit;
        if (who == null)
            return false;

        List<GameAI> targets = GameAISystem.GetOtherGroupAI(who.AI, FindEnemyRange);

        Vector3 StartPos = Vector3.zero;
        // When the team exists, its focus is preferred over the caster's own position.
        if (StartPosition == EventStart.This)
            if(val.Team!=null)
                StartPos = val.Team.Focus;
            else
                StartPos = val.transform.position;
        else if (StartPosition == EventStart.Target)
        {
            if (targets.Count > 0)
            {
                // The pick is random among enemies in range; the locked target is not consulted
                // here.
                StartPos = targets[Random.Range(0, targets.Count)].Unit.transform.position;
            }
            else if (val.Team != null)
                StartPos = val.Team.Focus;
            else
                StartPos = who.transform.position;
        }
        else
        {
            if (val.Group == "Ally")
            {
                StartPos = StageCamera.main.transform.position;
                StartPos.y = 2;
            }
            else
                StartPos = who.transform.position;
        }

        // XoffsetMin -1 and XoffsetMax 1 shift x by up to one unit either way; z is pinned to
        // -9.9.
        StartPos.x += Random.Range(XoffsetMin, XoffsetMax);
        StartPos.z = -9.9f;

        // Knockback is drawn from KonkBackMin to KonkBackMax, and the state and its rate are
        // handed to CreateAI.
        ExplosionObj.CreateAI(val.Unit, StartPos, val.TotalDamage * DamageScale, Random.Range(KonkBackMin, KonkBackMax), Vector3.zero, AttachState, AttachStateRate);

        return true;
    }

}
