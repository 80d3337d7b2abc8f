/*
 * The back hand of the rock golem, which does a slam. It rises toward a point above the target at
 * height 8, drops onto the target, spawns the explosion there and returns to Hand. Link is false
 * throughout, so the base LateUpdate copies only rotation, and its default UnLinkMove does
 * nothing.
 */
using UnityEngine;
using System.Collections;

// 巨石傀儡后手
public class BossRockGolemHandBack : BossRockGolemHand
{
    void Start()
    {

    }
    //who 进行战斗的unit
    //time 攻击动作花费时间
    //attackPoint 攻击命中帧在一个攻击动作里的位置 占比
    //target 要攻击的区域的中心点
    // dmg 伤害
    //  kb 击退力度
    public void SetAttack(GameAI who, float time, float attackPoint, Vector3 target, Damage dmg, ExplosionBase explosion, float kb)
    {
        StartCoroutine(Attack(who, time, attackPoint, target, dmg, explosion, kb));
    }

    IEnumerator Attack(GameAI who, float time, float attackPoint, Vector3 target, Damage dmg, ExplosionBase explosion, float kb)
    {
        Link = false;
        // The time before the hit is split 85% rise and 15% slam, and the rest of the time is the
        // return. For example, time 2 and attackPoint 0.5 give 0.85 s, 0.15 s and 1 s. If a phase
        // has zero length, its loop is skipped.
        float moveToTargetTime = time * attackPoint * 0.85f;
        float attackDownTime = time * attackPoint * 0.15f;
        float endTime = time * (1f - attackPoint);

        Vector3 startPos = Hand.position;
        for (float i = 0; i < moveToTargetTime; i += Time.deltaTime)
        {
            Vector3 MoveTo = target;
            MoveTo.y = 8;//一开始先往上举着 
            transform.position = Vector3.Lerp(startPos, MoveTo, i / moveToTargetTime);
            yield return 0;
        }

        startPos = transform.position;
        for (float i = 0; i < attackDownTime; i += Time.deltaTime)
        {
            Vector3 MoveTo = target;//然后突然拍下来 
            transform.position = Vector3.Lerp(startPos, MoveTo, i / attackDownTime);
            yield return 0;
        }
        //产生AOE
        explosion.CreateAI(who.Unit, target, dmg, kb, Vector3.zero);
        startPos = transform.position;
        for (float i = 0; i < endTime; i += Time.deltaTime)//最后往回收
        {
            transform.position = Vector3.Lerp(startPos, Hand.position, i / endTime);
            yield return 0;
        }
        Link = true;
    }

}
