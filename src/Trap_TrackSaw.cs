/*
 * Each frame, advances the saw to its next sprite and moves SawCollider's transform along local x
 * on a sine path. It records this frame's x change in diff. Attack, every 0.25 seconds, hits AIs
 * overlapping the collider and pushes them 2.5 along the saw's current direction of travel.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;

public class Trap_TrackSaw : Trap {

    public float Range = 5f;
    public float Speed = 1f;
    private int textureIdx = 0;
    public List<Sprite> SawTextures = new List<Sprite>();
    public SpriteRenderer SawRanderer;
    public Collider2D SawCollider;
    public TargetableObject targetableObj;
    private float diff = 0f;
    private float time;
    void Start()
    {
        StartCoroutine(Attack());
    }

    void Update()
    {
        time += Time.deltaTime;
        // Wraps the frame index. With 4 sprites it goes 1, 2, 3, 0, 1 and so on; with 1 sprite it
        // stays 0.
        if (textureIdx >= SawTextures.Count - 1)
        {
            textureIdx = 0;
        }
        else
        {
            textureIdx++;
        }

        SawRanderer.sprite = SawTextures[textureIdx];

        // The amplitude is Range/π and the period is 2π/Speed seconds. With Range 5 and Speed 1, x
        // swings between about ±1.59 over about 6.28 seconds.
        Vector3 moveTo = new Vector3(
            Mathf.Sin(time * Speed) / Mathf.PI * Range,
            0f,
            -0.00001f);

        // diff is taken before the move, so it is this frame's displacement and its sign is the
        // direction of travel.
        diff = moveTo.x - SawCollider.transform.localPosition.x;

        SawCollider.transform.localPosition = moveTo;
    }


    IEnumerator Attack()
    {
        float attackRate = 0f;

        while (true)
        {
            attackRate += Time.deltaTime;

            if (attackRate >= 0.25f)
            {
                attackRate = 0f;
                HitTargets();
            }

            yield return 0;
        }
    }

    private void HitTargets()
    {
        for (int i = 0; i < GameAISystem.AIList.Count; i++)
        {
            GameAI ai = GameAISystem.AIList[i];
            if (ai == null)
            {
                continue;
            }
            if (SawCollider.OverlapPoint(ai.transform.position))
            {
                HitInfo Info;
                Info = HitInfo.Get(targetableObj, ai.Unit);
                Info.damage = this.Dmg;
                Info.AbsoluteKonkBackDir = true;
                // A negative diff gives −2.5 and anything else, zero included, gives +2.5.
                Info.KonkBack = 2.5f * (diff < 0f ? -1f : 1f);
                OnUnitGetHit.Main(Info);
            }
        }
    }


}
