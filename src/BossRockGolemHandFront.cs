/*
 * The front hand of the rock golem, which does a sweep. It moves to 4 units behind the attacker
 * along its facing at height 3. It then sweeps to 12 units ahead, hitting each living AI within
 * 1.35 units once, and returns to Hand. While the hand is unlinked, UnLinkMove keeps its depth
 * matched to Hand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//巨石傀儡前手
public class BossRockGolemHandFront : BossRockGolemHand {

    void Start()
    {}

    //who 进行战斗的unit
    //time 攻击动作花费时间
    //attackPoint 攻击命中帧在一个攻击动作里的位置 占比
    //target 要攻击的方向    
    // dmg 伤害
    //  kb 击退力度
    public void SetAttack(GameAI who, float time,float attackPoint, Vector3 target,Damage dmg, float kb) {
        StartCoroutine(Attack(who, time ,attackPoint, target,dmg, kb));
    }

    IEnumerator Attack(GameAI who,float time ,float attackPoint,Vector3 target, Damage dmg, float kb)
    {
        Link = false;
        // Example: time 2 and attackPoint 0.5 give a 0.6 s wind-up, a 0.4 s sweep and a 1 s
        // return.
        float moveToTargetTime = time * attackPoint * 0.6f;//攻击动作开始到命中点之间的时间 
        float attackDownTime = time * attackPoint * 0.4f;//命中点到命中点结束的时间
        float endTime = time * (1f - attackPoint);//命中点之后到攻击动作结束的时间 

        // The facing is read once, but the goal points are rebuilt each frame from the attacker's
        // current position, so the sweep follows the attacker as it moves.
        Vector3 dir = who.pj.FaceForward;
        Vector3 startPos = Hand.position;
        for (float i = 0; i<moveToTargetTime; i += Time.deltaTime)
        {
            Vector3 MoveTo = who.transform.position + dir * -4f;
            MoveTo.y = 3;// 在要击打的目标后面一点点的位置 
            transform.position = Vector3.Lerp(startPos, MoveTo, i / moveToTargetTime);
            yield return 0;
        }

        startPos = transform.position;
        // Holds the AIs already hit, so each target takes damage at most once per sweep even
        // though the search repeats every frame.
        List<GameAI> hitLs = new List<GameAI>();
        for (float i = 0; i < attackDownTime; i += Time.deltaTime)
        {
            for (int j = 0; j < GameAISystem.AIList.Count; j++)//每帧搜一遍敌人
            {
                GameAI ai = GameAISystem.AIList[j];//每次更新这一次的对象
                if (ai == null)
                    continue;
                if (ai.isDead)
                    continue;
                if (hitLs.Contains(ai))
                    continue;

                // The check uses Vector2, so depth is ignored and only x and y matter for the 1.35
                // radius.
                if (Vector2.Distance(transform.position, ai.Position) < 1.35f)
                {
                    HitTarget(who, ai, dmg, kb);
                    hitLs.Add(ai);
                }
            }
            Vector3 MoveTo = who.transform.position + dir * 12f;//跟着敌人往前扫
            MoveTo.y = 3;
            transform.position = Vector3.Lerp(startPos, MoveTo, i / attackDownTime);
            yield return 0;
        }
        startPos = transform.position;

        for (float i = 0; i < endTime; i += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(startPos, Hand.position, i / endTime);
            yield return 0;
        }
        Link = true;
    }

    void HitTarget(GameAI who,GameAI target, Damage dmg, float kb)
    {
        // Fills a HitInfo with the damage and knockback, pushes the target upward through its pj,
        // then passes the info to OnUnitGetHit.Main.
        HitInfo info = HitInfo.Get(who.Unit, target.Unit);
        info.damage = dmg;
        info.KonkBack = kb;
        target.pj.AddForce(Vector3.up, 8, 8, 1);
        OnUnitGetHit.Main(info);
    }

    protected override void UnLinkMove()
    {
        // Keeps the x and y that the attack coroutine set but copies Hand's z each frame.
        Vector3 pos = transform.position;
        pos.z = Hand.position.z;
        transform.position = pos;
    }
}
