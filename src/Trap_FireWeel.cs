/*
 * On the first board press, a wheel fades in, rolls right for DurationTime seconds with a spin
 * matched to its collider radius, and hits AIs inside its circle every 0.1 seconds with knockback
 * 2 and an optional status. It fades out during the final second. Start adds GameUnitValue and
 * TargetableObject components so the wheel can serve as the hit source, and hides the sprite and
 * particles. isPlay is only ever set to true, so the wheel plays once.
 */
using UnityEngine;
using System.Collections;

public class Trap_FireWeel : Trap
{

    public float speed = 1f;
    public float DurationTime = 5f;

    private CircleCollider2D ColliderArea;
    private SpriteRenderer sprite;
    private GameUnitValue val;
    private TargetableObject tObj;

    public GameUnitState AttachState;
    public float AttachStateRate;
    private bool isPlay = false;

    // Use this for initialization
    void Start()
    {
        ColliderArea = GetComponent<CircleCollider2D>();
        sprite = GetComponent<SpriteRenderer>();

        // Carries Dmg on a unit value component added at runtime alongside the TargetableObject
        // below.
        val = gameObject.AddComponent<GameUnitValue>();
        val.UnitDamage = Dmg;

        tObj = gameObject.AddComponent<TargetableObject>();

        // Color.clear has zero alpha, so the wheel stays invisible until FadeIN runs.
        sprite.color = Color.clear;
        foreach (var p in GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = false;
        }
    }

    void OnBoardDown()
    {
        if (!isPlay)
            Play();
    }

    void Play()
    {
        isPlay = true;
        // The three coroutines run in parallel and each times itself against DurationTime.
        StartCoroutine(FadeCtrl());
        StartCoroutine(MoveCtrl());
        StartCoroutine(Attack());
        StageCamera.Shake(0.2f, 0.05f);
    }

    IEnumerator FadeIN()
    {
        for (float i = 0f; i < 1f; )
        {
            sprite.color = new Color(1f, 1f, 1f, i);
            yield return 0;
            i += Time.deltaTime;
        }
    }

    IEnumerator FadeOut()
    {
        for (float i = 0f; i < 1f; )
        {
            sprite.color = new Color(1f, 1f, 1f, 1f - i);
            yield return 0;
            i += Time.deltaTime;
        }
    }

    IEnumerator FadeCtrl()
    {
        StartCoroutine(FadeIN());
        // Starting the one-second fade at DurationTime − 1 makes it end about when motion stops.
        // With 5, the fade runs from 4 to 5 seconds.
        for (float i = 0f; i < DurationTime - 1f; )
        {
            yield return 0;
            i += Time.deltaTime;
        }
        StartCoroutine(FadeOut());
        // Particles stop when the fade begins, one second before the wheel stops rolling.
        foreach (var p in GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = false;
        }
    }

    IEnumerator MoveCtrl()
    {
        foreach(var p in GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = true;
        }
        for (float i = 0f; i < DurationTime; )
        {
            float move = Time.deltaTime * speed;
            transform.Translate(Vector3.right * move, Space.World);
            // Rolling without slipping turns the wheel 360 degrees per circumference travelled.
            // With radius 0.5 the circumference is about 3.14, so a 0.1 step turns it about 11.5
            // degrees.
            float Perimeter = ColliderArea.radius * 2f * Mathf.PI;
            float rota = 360f * (move / Perimeter);
            // Rotating about Vector3.back spins the wheel clockwise in the default view, matching
            // its rightward travel.
            transform.Rotate(Vector3.back * rota);
            yield return 0;
            i += Time.deltaTime;
        }
    }

    IEnumerator Attack()
    {
        float attackRate = 0f;

        for (float i = 0f; i < DurationTime; )
        {
            attackRate += Time.deltaTime;

            if (attackRate >= 0.1f)
            {
                attackRate = 0f;
                HitTargets();
            }

            yield return 0;
            i += Time.deltaTime;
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
            if (ColliderArea.OverlapPoint(ai.transform.position))
            {
                HitInfo Info;
                Info = HitInfo.Get(this.tObj, ai.Unit);
                Info.damage = this.Dmg;
                Info.KonkBack = 2f;
                Info.AttachState = AttachState;
                Info.AttachStateRate = AttachStateRate;
                OnUnitGetHit.Main(Info);
            }
        }
    }
    
}
