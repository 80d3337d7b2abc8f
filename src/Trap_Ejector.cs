/*
 * Emits particles for AttackTime seconds while hitting every AI in hitArea every 0.25 seconds,
 * passing damage and an optional AttachState with its rate. A burst starts from Start when
 * AwakePlay is set, or from OnBoardDown. Without Loop, the cooldown cdCnt is set after the burst
 * and counted down in Update. With Loop, bursts repeat CD seconds apart until OnBoardUp stops
 * them.
 */
using UnityEngine;
using System.Collections;

public class Trap_Ejector : Trap
{
    public float AttackTime = 1f;
    public float CD = 3f;
    public ParticleSystem paritcle;
    public Collider2D hitArea;
    public bool AwakePlay = false;
    public bool Loop = false;
    private float cdCnt = 0f;
    private bool isEjecting = false;

    public float AttachStateRate = 0f;
    public GameUnitState AttachState = null;
    public TargetableObject targetableObj; 
	// Use this for initialization
	void Start ()
    {
        paritcle.enableEmission = false;

        if (AwakePlay)
        {
            StartCoroutine(Attack());
        }
	}

    void OnBoardDown()
    {
        // Blocks overlapping bursts and, after a non-looping burst, any new one for CD seconds.
        // With CD 3, a press less than 3 seconds after the burst ends is ignored.
        if (!isEjecting && cdCnt <= 0f)
        {
            StartCoroutine(Attack());
        }
    }

    void OnBoardUp()
    {
        if (Loop)
        {
            // Stopping the coroutines skips the end of Attack, so emission and the flag are reset
            // here by hand.
            StopAllCoroutines();
            paritcle.enableEmission = false;
            isEjecting = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The counter keeps falling below zero. OnBoardDown only tests for at most zero, so that
        // is harmless.
        cdCnt -= Time.deltaTime;
	}

    IEnumerator Attack()
    {
        isEjecting = true;
        float attackRate = 0f;
        paritcle.enableEmission = true;

        for (float i = 0f; i < AttackTime; )
        {
            attackRate += Time.deltaTime;

            // The first hit comes after 0.25 seconds have accumulated, so AttackTime 1 gives about
            // four hits.
            if (attackRate >= 0.25f)
            {
                attackRate = 0f;
                HitTargets();
            }

            yield return 0;
            i += Time.deltaTime;
        }

        paritcle.enableEmission = false;
        isEjecting = false;

        if (Loop)
        {
            for (float i = 0f; i < CD; )
            {
                yield return 0;
                i += Time.deltaTime;
            }
            StartCoroutine(Attack());
        }
        else
        {
            cdCnt = CD;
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
            if (hitArea.OverlapPoint(ai.transform.position))
            {
                HitInfo Info;
                Info = HitInfo.Get(targetableObj, ai.Unit);
                Info.AttachState = this.AttachState;
                Info.AttachStateRate = this.AttachStateRate;
                Info.damage = this.Dmg;
                OnUnitGetHit.Main(Info);
            }
        }
    }
}
