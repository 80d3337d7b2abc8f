/*
 * A damage zone for a lava slime fire trap. While the object is enabled, a coroutine checks every
 * ally that is still alive against this object's 2D collider. It does this about every half second
 * and applies AttachState with Value to each ally whose position is inside.
 */
using UnityEngine;
using System.Collections;

// 熔岩史莱姆火焰陷阱伤害
public class BossLavaSlimeFireRin : MonoBehaviour {
    
    public GameUnitValue Value;
    public GameUnitState AttachState;
    Collider2D Area;

    void OnEnable()
    {
        Area = GetComponent<Collider2D>();
        StartCoroutine(Attack());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Attack()
    {
        while (true)
        {
            foreach (AllyUnit unit in Allys.Units)
            {
                if (unit.isDead)
                    continue;

                if (Area.OverlapPoint(unit.transform.position))
                {
                    AttachState.Attach(unit, Value);
                }
            }
            // Waits about 0.5 seconds of scaled game time by adding up frame deltas. OnDisable
            // stops the loop.
            for(float i = 0; i< 0.5f; i += Time.deltaTime)
            {
                yield return 0;
            }
        }
    }
}
