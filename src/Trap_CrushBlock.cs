/*
 * Drops the block from MaxY to MinY, holds it there, raises it back and holds again. During the
 * fall and once more at the bottom it hits every AI inside AttackArea with KillTarget set. A run
 * starts from Start when playAwake is set, or from OnBoardDown when none is running. With Loop the
 * run restarts itself and isPlaying stays true, so later board presses are ignored.
 */
using UnityEngine;
using System.Collections;

public class Trap_CrushBlock : Trap
{
    public float MaxY = 7.75f, MinY = 2f;
    public float Motion1_Down = 1f;
    public float Motion2_DownCd = 1f;
    public float Motion3_Up = 1f;
    public float Motion4_UpCd = 1f;

    public bool Loop = false;
    private bool isPlaying = false;
    public bool playAwake = false;

    public Collider2D AttackArea;
    private TargetableObject targetableobj;

    Vector3 pos
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    void Start()
    {
        targetableobj = GetComponent<TargetableObject>();

        if (playAwake)
        {
            StartCoroutine(play());
        }
    }

    void OnBoardDown()
    {
        if (!isPlaying)
        {
            StartCoroutine(play());
        }
    }

	IEnumerator play()
    {
        isPlaying = true;

        for (float i = 0; i < Motion1_Down; )
	    {
		    Vector3 NewPos = pos;
		    // The height is interpolated by elapsed fraction. With Motion1_Down 1 and i 0.5, y =
		    // 7.75 + (2 − 7.75)·0.5 = 4.875.
		    NewPos.y = Mathf.Lerp(MaxY,MinY,i/Motion1_Down);
		    pos = NewPos;
		    yield return 0;
            // Hits are checked after the yield, against the position set for that frame, on every
            // step of the fall.
            HitTargets();
            i += Time.deltaTime;
	    }
	    // The loop exits before the fraction reaches 1, so the bottom is set explicitly and hit
	    // once more there.
	    Vector3 DownPos = pos;
	    DownPos.y = MinY;
	    pos = DownPos;
        HitTargets();
	    for (float i = 0; i < Motion2_DownCd; )
	    {
		    yield return 0;
		    i += Time.deltaTime;
	    }
	    for (float i = 0; i < Motion3_Up; )
	    {
		    Vector3 NewPos = pos;
		    NewPos.y = Mathf.Lerp(MinY,MaxY,i/Motion3_Up);
		    pos = NewPos;
		    yield return 0;
		    i += Time.deltaTime;
	    }
	    Vector3 UpPos = pos;
	    UpPos.y = MaxY;
	    pos = UpPos;
	    for (float i = 0; i < Motion4_UpCd; )
	    {
		    yield return 0;
		    i += Time.deltaTime;
	    }
	    if (Loop)
        {
		    // The next cycle starts as a new coroutine while isPlaying is left true, so
		    // OnBoardDown never stacks a second run.
		    StartCoroutine(play());
	    }
        else
        {
            isPlaying = false;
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
            if (AttackArea.OverlapPoint(ai.transform.position))
            {
                HitInfo Info;
                Info = HitInfo.Get(targetableobj, ai.Unit);
                Info.KillTarget = true;
                Info.damage = this.Dmg;
                OnUnitGetHit.Main(Info);
            }
        }
    }
}
