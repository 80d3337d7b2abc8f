/*
 * Every AttackTime seconds, hits each AI inside hitArea with damage and an optional status effect
 * taken from the fields. The loop starts once in Start.
 */
using UnityEngine;
using System.Collections;

public class Trap_SwampMub : Trap
{
    public float AttackTime = 0.25f;

    public Collider2D hitArea;
    public float AttachStateRate = 0f;
    public GameUnitState AttachState = null;
    public TargetableObject targetableObj;
	// Use this for initialization
	void Start () {
        StartCoroutine(Attack());
	}

    IEnumerator Attack()
    {
        // enabled is checked only after each hit. Disabling the component during a wait still lets
        // that hit happen before the loop ends, and enabling it again does not restart the loop.
        while (enabled)
        {
            for (float i = 0f; i < AttackTime; )
            {
                yield return 0;
                i += Time.deltaTime;
            }

            HitTargets();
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
                // targetableObj is passed as the hit's source, as set in the inspector.
                Info = HitInfo.Get(targetableObj, ai.Unit);
                Info.AttachState = this.AttachState;
                Info.AttachStateRate = this.AttachStateRate;
                Info.damage = this.Dmg;
                OnUnitGetHit.Main(Info);
            }
        }
    }
}
