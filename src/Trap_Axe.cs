/*
 * Swings this object back and forth along a sine curve and, every 0.1 seconds, damages each AI
 * whose position lies inside ColliderArea. Update turns the shared time counter into a z rotation.
 * The counter advances every frame while isPlay is set, or by exactly one unit in OnceAxe when
 * Once is set and OnBoardDown arrives. The Attack loop starts in Start and runs whether or not the
 * axe moves.
 */
using UnityEngine;
using System.Collections;

 

public class Trap_Axe : Trap
{

    public float AxeAng = 75f;
    public float CycleTime = 1f;
    public float time;

    private Vector3 ang = Vector3.zero;

    public bool Once = true;
    public bool isPlay = false;
    private bool OncePlaying = false;

    public Collider2D ColliderArea;

    private void OnBoardDown()
    {
        if (Once)
        {
            if (!OncePlaying)
            {
                base.StartCoroutine(OnceAxe());
            }
        }
        else
        {
            isPlay = true;
        }

    }

    // Use this for initialization
    void Start()
    {
        base.StartCoroutine(Attack());
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlay)
            time += Time.deltaTime / CycleTime;
        // One unit of time is one half swing. Time 0 gives sin(-π/2)·75 = -75 degrees, 0.5 gives
        // 0, and 1 gives +75.
        ang.z = Mathf.Sin((time - 0.5f) * Mathf.PI) * AxeAng;
        transform.eulerAngles = ang;
    }

    IEnumerator OnceAxe()
    {
        OncePlaying = true;
        // Snapping to a whole number puts the axe at an extreme before it moves: -AxeAng for even
        // values, +AxeAng for odd ones.
        time = Mathf.Round(time);
        for (float i = 0f; i < 1f; )
        {
            time += Time.deltaTime / CycleTime;
            yield return 0;
            i += Time.deltaTime / CycleTime;
        }
        // The summed deltaTime overshoots one unit slightly, so rounding parks the axe exactly at
        // the opposite extreme.
        time = Mathf.Round(time);
        OncePlaying = false;
    }


    IEnumerator Attack()
    {
        float attackRate = 0f;

        while (true)
        {
            attackRate += Time.deltaTime;

            if (attackRate >= 0.1f)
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
            if (ColliderArea.OverlapPoint(ai.transform.position))
            {
                HitInfo Info;
                Info = HitInfo.Get(null, ai.Unit);
                Info.damage = this.Dmg;
                Info.KonkBack = 0.5f;
                OnUnitGetHit.Main(Info);
            }
        }
    }


}
