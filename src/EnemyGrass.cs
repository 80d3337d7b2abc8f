/*
 * A trap that reacts to an ally entering its trigger. It plays its Move animation, summons once
 * per motion while Count is above zero, waits out the animation, returns to Idle, and calls
 * StopTip once the count is spent. isPlayMove keeps motions from overlapping. KillByObj replaces
 * the trap with its death effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EnemyGrass : Trap
{
    public Animator ani;
    bool isPlayMove;

    public SummonEnemys Summons;
    public GameObject DieEffect;
    public int Count = 1;

    void OnTriggerEnter2D(Collider2D tar)
    {
        var unit = tar.GetComponent<AllyUnit>();

        if (unit == null) return;

        // Entries while a motion is playing are ignored.
        if (!isPlayMove) StartCoroutine(PlayMotion());
    }

    public void KillByObj()
    {
        GameObject createObj = (GameObject)GameObject.Instantiate(DieEffect, transform.position, DieEffect.transform.rotation);
        createObj.SetActive(true);
        GameObject.Destroy(gameObject);
    }

    IEnumerator PlayMotion()
    {
        isPlayMove = true;
        ani.CrossFade("Move", 0.1f);
        // The summon happens at the start of the motion, before the wait.
        if (Count > 0)
        {
            Summons.Summon();
            Count--;
        }
        // Waits for the length of the state crossfaded to, read a frame later when it has begun.
        yield return 0;
        AnimatorStateInfo state = ani.IsInTransition(0) ? ani.GetNextAnimatorStateInfo(0) : ani.GetCurrentAnimatorStateInfo(0);
        for (float i = 0; i < state.length; i += Time.deltaTime) yield return 0;

        ani.CrossFade("Idle", 0.1f);
        isPlayMove = false;

        // After the last summon, StopTip runs once the final motion ends.
        if (Count <= 0)
        {
            StopTip();
        }
    }
}
