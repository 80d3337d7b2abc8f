/*
 * Spawns Count explosions Delay seconds apart, running on the shared Instance clone. Each
 * explosion is placed at the caster, at a target or at the view centre, plus StartOffset. Camera
 * shake and moving the caster to that point are both optional. Each explosion gets the caster's
 * TotalDamage times the damage scale and a random knockback within the prefab's range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_CreateExplosion : SkillEvent {

    public Explosion ExplosionObj;
    public int Count;

    #region 起始值设定;

    public enum AttackEventStart
    {
        Who,
        Target,
        ViewCenter
    }

    public AttackEventStart StartPosition;
    public Vector2 StartOffset;
    public bool MoveToTarget;
    public float SensorRange = 16;

    public float ShakeTime=1;
    public float ShakePower=0.05f;

    #endregion

    #region 延时弹道设定

    public float Delay = 0.1f;

    #endregion

    public override void DoEvent(GameUnitValue val,float DamageScale)
    {
        SkillMotion(val);
        // The coroutine runs on the Instance clone instead of this component.
        Instance.StartCoroutine(AttackCoroutine(val,DamageScale, Count));
    }
    IEnumerator AttackCoroutine(GameUnitValue val,float DamageScale,int PlayCount)
    {

        for (int i = 0;i< PlayCount; i++)
        {
            CreateExplosion(val, DamageScale);
            // With Delay 0 all explosions spawn in the same frame.
            if (Delay != 0)
            {
                // Waits whole frames until Delay has passed; 0.1 at 60 fps is about 6 frames.
                for (float j = 0; j < Delay; j += Time.deltaTime)
                    yield return 0;
            }
        }

    }

    bool CreateExplosion(GameUnitValue val,float DamageScale)
    {
        TargetableObject who = val.Unit;
        // Nothing spawns when the caster is gone, but the loop keeps counting.
        if (who == null)
            return false;

        List<GameAI> targets = GameAISystem.GetOtherGroupAI(who.AI, SensorRange);

        Vector3 StartPos = Vector3.zero;
        if (StartPosition == AttackEventStart.Who)
            StartPos = val.transform.position;
        else if (StartPosition == AttackEventStart.Target)
        {
            if (targets.Count > 0)
            {
                // A locked target wins over a random pick, but only while some enemy is within
                // SensorRange; the locked target's own distance is not checked.
                if (TargetSystem.LockTarget != null)
                    StartPos = TargetSystem.LockTarget.transform.position;
                else
                    StartPos = targets[Random.Range(0, targets.Count)].Unit.transform.position;
            }
            else
                StartPos = who.transform.position;
        }
        else{
            // Allies use the camera position with y fixed at 2; other groups use the caster's
            // position.
            if (val.Group == "Ally")
            {
                StartPos = StageCamera.main.transform.position;
                StartPos.y = 2;
            }
            else
                StartPos = who.transform.position;
        }

        StartPos += (Vector3)StartOffset;
        if (ShakeTime > 0)
            StageCamera.Shake(ShakeTime, ShakePower);
        if (MoveToTarget)
        {
            // MoveToTarget moves the caster to the spawn point before the explosion is created.
            who.transform.position = StartPos;
        }


        ExplosionObj.CreateAI(who, StartPos, val.TotalDamage * DamageScale, Random.Range(ExplosionObj.KonkBackMin, ExplosionObj.KonkBackMax), Vector3.zero);


        return true;
    }

}
