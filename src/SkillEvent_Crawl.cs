/*
 * Pulls nearby enemies toward the caster for CrawlTime seconds. Hook collects other-group AIs
 * within Range and spawns a pooled Effect on each. Every frame it moves each target toward the
 * team focus, or toward the caster, and keeps its hook on the target. At the end the hooks go back
 * to the pool. The coroutine runs on this component, so StopAll halts the pull.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_Crawl : SkillEvent
{
    public GameObject Effect;
    public float Range = 16;
    public float CrawlTime = 1;
    public float Power = 8;
    public override void DoEvent(GameUnitValue val,float DamageScale)
    {
        SkillMotion(val);
        StartCoroutine(Hook(val));
    }

    IEnumerator Hook(GameUnitValue val)
    {
        List<GameAI> units = GameAISystem.GetOtherGroupAI(val.Unit.AI, Range);
        // Kept parallel to hooks, so index j pairs a hook with its target.
        List<GameUnitValue> looks = new List<GameUnitValue>();
        List<GameObject> hooks = new List<GameObject>();
        foreach (var enemy in units)
        {
            Vector3 pos = enemy.Unit.transform.position;
            GameObject obj= ObjectPool.Create(Effect, pos);
            hooks.Add(obj);
            looks.Add(enemy.Values);
        }

        for (float i = 0; i < CrawlTime;i += Time.deltaTime)
        {
            for (int j = 0; j < hooks.Count; j++)
            {
                // A destroyed target compares equal to null; its hook stays where it last was
                // until the pull ends.
                if (looks[j] == null)
                    continue;

                Vector3 pos = looks[j].transform.position + Vector3.up *0.5f;
                // The hook sits half a unit above the target at a fixed z of -9.9.
                pos.z = -9.9f;
                hooks[j].transform.position = pos;

                Vector2 dir=Vector2.zero;

                if (val.Team != null)
                {
                    // The direction is normalized, so the pull speed does not depend on distance.
                    dir = (val.Team.Focus - looks[j].transform.position).normalized;
                }
                else
                {
                    dir = (val.transform.position - looks[j].transform.position).normalized;
                }

                // Knockback resistance cuts the pull: 0.25 gives 75% of Power, 1 or more stops it,
                // and negative values clamp to full speed.
                looks[j].transform.Translate((Vector3)dir * Power * Time.deltaTime * Mathf.Clamp(1-looks[j].TotalResistantKonkBack,0,1), Space.World);

                // The hook sprite is flipped when the pull points right.
                if (dir.x > 0)
                {
                    hooks[j].transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    hooks[j].transform.localScale = new Vector3(1, 1, 1);
                }
            }
            yield return 0;
        }

        foreach (GameObject obj in hooks)
        {
            obj.GetComponent<ObjectPoolRecovery>().Kill();
        }
    }

}
