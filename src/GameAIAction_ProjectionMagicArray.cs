/*
 * Runs a sequence of projection events against the current sensor targets, one after another. For
 * each event it picks a random target and grows a pooled magic-array object at a point offset from
 * that target. When the array reaches full size, it fires a projectile from the array toward the
 * target, then shrinks the array and returns it to the pool. Arrays that are still alive are
 * tracked in a list, so a forced stop or a disable can kill them early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameAIAction_ProjectionMagicArray : GameAIAction {

    /// <summary>
    /// Played in list order; each event finishes (grow, fire, shrink) before the next one starts.
    /// </summary>
    public List<_ProjectionEvent> EventList;
    public bool isTargetSensor = true;
    public float DmgScale = 1;
    /// <summary>
    /// Arrays created by Meteor that have not yet been killed; Meteor removes its own entry before
    /// killing, so the forced-stop loop never kills the same object twice.
    /// </summary>
    private List<GameObject> MagicArrays = new List<GameObject>();

    protected override void Action(GameAI ai, float time)
    {
        // Passes the sensor result held at this moment; Play reads its TargetList again before
        // every event.
        StartCoroutine(Play(ai,Sensor));
    }

    IEnumerator Play(GameAI ai, GameAISensorResult sensor)
    {
        foreach (var i in EventList)
        {
            // An empty target list ends the whole sequence, including any remaining events.
            if (sensor.TargetList.Count == 0) break;
            // The int overload of Random.Range excludes the max, so the index is always valid:
            // with 3 targets it yields 0, 1 or 2.
            int tag  = Random.Range(0,sensor.TargetList.Count);
            yield return StartCoroutine(Meteor(ai,sensor.TargetList[tag].transform.position,i));
        }
    }



    IEnumerator Meteor(GameAI ai,Vector3 target,_ProjectionEvent pe)
    {
        // The target is placed at a fixed height of 2, so the projectile's aim ignores the
        // target's real y.
        target.y = 2;
        Vector3 start = target + (Vector3)pe.TargetOffset;
        // The array's depth is forced to -9.9 whatever the target's z is.
        start.z = -9.9f;

        var magicArray = ObjectPool.Create(pe.MagicArray,start);
        MagicArrays.Add(magicArray);
        magicArray.transform.eulerAngles = Vector3.forward * pe.MagicArrayAng;


        // The scale rises linearly from 0 toward 1: with DelayStart 0.75, it is 0.5 at 0.375 s. If
        // DelayStart is 0 or less, the loop is skipped, so there is no division by zero and the
        // array keeps its pooled scale.
        for (float i = 0; i < pe.DelayStart; i += Time.deltaTime)
        {
            magicArray.transform.localScale = Vector3.one * (i/pe.DelayStart);
            yield return 0;
        }

        // Damage is the AI's TotalDamage times DmgScale; e.g. 40 * 1.5 = 60.
        pe.CreatePj.CreateAI(ai,start,target,ai.Values.TotalDamage*DmgScale,0,Vector3.zero,null,0);



        for (float i = 0; i < pe.DelayEnd; i += Time.deltaTime)
        {
            // This mirrors the grow loop and scales from 1 back toward 0 over DelayEnd.
            magicArray.transform.localScale = Vector3.one * (1f - i/pe.DelayEnd);
            yield return 0;
        }
        MagicArrays.Remove(magicArray);
        magicArray.GetComponent<ObjectPoolRecovery>().Kill();
    }


    /// <summary>
    /// Kills every array that is still alive and empties the list, so arrays are not left in the
    /// scene when the action is cut short.
    /// </summary>
    public override void OnActionForciblyStop()
    {
        foreach (var i in MagicArrays)
        {
            i.GetComponent<ObjectPoolRecovery>().Kill();
        }
        MagicArrays.Clear();
    }

    /// <summary>
    /// The base disable runs first, then any live arrays are cleaned up.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        OnActionForciblyStop();
    }

    [System.Serializable]
    public class _ProjectionEvent
    {
        public GameObject MagicArray;
        public float MagicArrayAng;
        public Vector2 TargetOffset;
        public AttackProjection CreatePj;
        public float DelayStart = 0.75f;
        public float DelayEnd = 0.75f;
    }
}
