/*
 * Grabs one nearby enemy and holds it. Action picks a point near the sensor target and eats the
 * first non-boss, unfrozen enemy within Range of it. Eating freezes the victim's time scale, hides
 * its renderers, pins it to this object each LateUpdate and damages it every half second through
 * Hit. The hold ends when EatTime runs out, a QTE value passes 0.75, the component is disabled or
 * the victim dies. Each release path restores the victim's display and time scale and hides the
 * QTE button.
 */
using UnityEngine;
using System.Collections;
public class GameAIAction_Eat : GameAIAction
{
    public float EatTime;
    public float SpacingMin;
    public float SpacingMax;
    public float YoffsetMin;
    public float YoffsetMax;
    public float Power = 0.5f;
    public float Range = 1f;
    public Game_QteButton QteBtn;
    public bool isTargetSensor = true;
    public bool DoFace = true;
    GameAI EatTarget;
    Coroutine eatTimer;

    /// <summary>
    /// True while a victim is held. EatTarget is the one piece of state that the coroutines,
    /// LateUpdate and the release paths all check.
    /// </summary>
    public bool isEat { get { return EatTarget != null; } }
    protected override void Action(GameAI ai, float time)
    {
        Vector3 target = (Vector3)Sensor.TargetPosition;
        if (!isTargetSensor)
        {
            target = ai.transform.position;
        }
        float Spa = Random.Range(SpacingMin, SpacingMax);

        float M_Y = Random.Range(YoffsetMin, YoffsetMax);

        Vector3 dir = ai.transform.position - target;
        Vector3 d = new Vector3(dir.x, 0, 0).normalized;

        if (!isTargetSensor)
        {
            d = ai.pj.FaceForward;
        }

        // Grab point example: target at x 10, AI at x 14, spacing 1 and y offset 0.5 give d = +1
        // and a point at x 11, 0.5 above the target.
        Vector3 hitpoint = target + d * Spa + Vector3.up * M_Y;

        if (DoFace) ai.pj.DoFace(-d);

        for (int c = 0; c < GameAISystem.AIList.Count; c++)
        {
            GameAI t = GameAISystem.AIList[c];

            if (t == null) continue;
            EnemyUnit boss = t.GetComponent<EnemyUnit>();
            if (boss != null && boss.isBoss) continue;
            // A zero time scale marks a unit that is already frozen, so a unit that is already
            // being held is not grabbed again.
            if (t.TimeScale == 0f) continue;

            if (t.Group != ai.Group)
            {
                float D = Vector2.Distance(hitpoint, (Vector2)t.Position);
                if (D <= Range)
                {
                    Eat(ai, t);
                    break;
                }
            }
        }
    }
    void QteEvent(float val)
    {
        // Values at or below 0.75 are ignored. Above that, the victim is released and the EatTime
        // timer is stopped.
        if (val > 0.75f)
        {
            UnEat();
            if (eatTimer != null) StopCoroutine(eatTimer);
            eatTimer = null;
        }
    }
    void Eat(GameAI ai, GameAI target)
    {
        EatTarget = target;
        EatTarget.TimeScale = 0f;
        SetEatDisplay( false);
        StartCoroutine(Hit(ai));
        if (EatTime > 0f)
        {
            eatTimer = StartCoroutine(SetEatTime(EatTime));
        }
        if (QteBtn != null) QteBtn.Display(ai.Position);
    }
    void UnEat()
    {
        if (EatTarget == null) return;
        if (EatTarget.isDead) return;
        SetEatDisplay(true);
        EatTarget.TimeScale = 1f;
        EatTarget = null;
        if (QteBtn != null) QteBtn.Hide();
    }
    void LateUpdate()
    {
        if (EatTarget == null) return;
        EatTarget.transform.position = transform.position;
        // This path does the same resets as UnEat inline. UnEat itself returns without resetting
        // when the target reports isDead.
        if (EatTarget.Unit.isDead)
        {
            SetEatDisplay( true);
            EatTarget.TimeScale = 1f;
            EatTarget = null;
            if (QteBtn != null) QteBtn.Hide();
        }
    }
    IEnumerator SetEatTime(float time)
    {
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            yield return 0;
        }
        if (EatTarget != null && !EatTarget.isDead)
        {
            UnEat();
            // StopAllCoroutines also ends the Hit loop and any other coroutine running on this
            // component.
            StopAllCoroutines();
        }
    }
    IEnumerator Hit(GameAI ai)
    {
        while (EatTarget != null)
        {
            var hit = HitInfo.Get(ai.Unit, EatTarget.Unit);
            // Each tick deals TotalDamage times half of Power. For example, Power 0.5 deals a
            // quarter of TotalDamage every 0.5 seconds for as long as the hold lasts.
            hit.damage = ai.Values.TotalDamage * (0.5f * Power);
            OnUnitGetHit.Main(hit);
            for (float i = 0; i < 0.5f; i += Time.deltaTime)
            {
                yield return 0;
            }
        }
    }
    void OnDestroy()
    {
        // The QTE button object is destroyed along with this component.
        if(QteBtn != null) Destroy(QteBtn.gameObject);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        // Disabling the component releases the victim so it is not left frozen and hidden.
        UnEat();
    }
    void SetEatDisplay( bool display)
    {
        if (EatTarget == null) return;
        if (EatTarget.isDead) return;
        Renderer[] rs =EatTarget.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs) r.enabled = display;
    }
}
