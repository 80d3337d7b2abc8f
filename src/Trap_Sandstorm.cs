/*
 * Runs two coroutines from Start that share isPlayStorm. DoSandStorm waits CdTime, turns the storm
 * on for KeepTime with particles playing, turns it off and repeats. PlayStorm wakes every 0.5
 * seconds and, while the storm is on, hits each AI in Area with damage and a fixed-direction
 * knockback of SrormForce.
 */
using UnityEngine;
using System.Collections;

public class Trap_Sandstorm : Trap {
    public float KeepTime = 2f;
    /// <summary>
    /// Passed unchanged as KonkBack, with AbsoluteKonkBackDir set.
    /// </summary>
    public float SrormForce = -2f;
    public float CdTime = 0f;
    private bool isPlayStorm = false;
    public Collider2D Area;
    public ParticleSystem particle;
	// Use this for initialization
	void Start () {
        StartCoroutine(PlayStorm());
        StartCoroutine(DoSandStorm());
	}

    IEnumerator DoSandStorm()
    {
        for (float i = 0f; i < CdTime; i += Time.deltaTime)
        {
            yield return 0;
        }
        particle.Play();
        isPlayStorm = true;
        for (float i = 0f; i < KeepTime; i += Time.deltaTime)
        {
            yield return 0;
        }
        isPlayStorm = false;
        particle.Stop();
        // Each cycle starts as a fresh coroutine. With CdTime 0 the first wait does not yield, so
        // the particles start again in the same frame they stopped.
        StartCoroutine(DoSandStorm());
    }

    IEnumerator PlayStorm()
    {
        while (true)
        {
            for (float i = 0f; i < 0.5f; i += Time.deltaTime)
            {
                yield return 0;
            }

            // Hits fall on the 0.5-second grid of this loop, not on the storm's start, so a short
            // KeepTime can pass with no hit.
            if (isPlayStorm)
            {
                HitTargets();
            }
        }
    }

    void HitTargets()
    {
        for (int i = 0; i < GameAISystem.AIList.Count; i++)
        {
            GameAI ai = GameAISystem.AIList[i];
            if (ai == null)
            {
                continue;
            }
            if (Area.OverlapPoint(ai.transform.position))
            {
                HitInfo Info = HitInfo.Get(GetComponent<TargetableObject>(), ai.Unit);
                Info.AbsoluteKonkBackDir = true;
                Info.KonkBack = SrormForce;
                Info.damage = this.Dmg;
                OnUnitGetHit.Main(Info);
            }
        }
    }
}
