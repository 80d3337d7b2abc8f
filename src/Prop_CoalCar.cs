/*
 * Touchable cart pushed right on each input down; it slides with friction and, while moving, hits
 * enemies whose position is inside AttackArea, sparing each hit enemy for 0.4 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Prop_CoalCar : TouchableObject
{
    public Damage Dmg;
    public float Friction;
    public Collider2D AttackArea;
    private Vector3 Force = Vector3.zero;
    public float ForcePower = 10f;
    private List<TargetableObject> CDList = new List<TargetableObject>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Force != Vector3.zero)
        {
            transform.position += Force * Time.deltaTime;
            float value = Friction * Time.deltaTime;
            // Friction lowers speed linearly: Force 10 and Friction 5 stop after 2 s, having
            // traveled about 10.
            if (Force.magnitude > value)
            {
                Force += Force.normalized * -1 * value;
            }
            else
            {
                Force = Vector3.zero;
            }
            HitEnemys();
        }


    }
    void HitEnemys()
    {
        foreach (TargetableObject enemy in Enemys.Units)
        {
            // Enemies in CDList are skipped, so one contact doesn't hit every frame; each
            // coroutine removes its own entry after the delay.
            if (CDList.Contains(enemy))
            {
                continue;
            }
            if (AttackArea.OverlapPoint(enemy.transform.position))
            {
                HitInfo hitter = HitInfo.Get(null, enemy);
                hitter.damage = Dmg;
                hitter.KonkBack = 4f;
                OnUnitGetHit.Main(hitter);
                StartCoroutine(AddCDTarget(enemy, 0.4f));
            }
        }
    }
    IEnumerator AddCDTarget(TargetableObject target, float cdTime)
    {
        CDList.Add(target);
        float count = 0;
        while (count < cdTime)
        {
            yield return 0;
            count += Time.deltaTime;
        }
        CDList.Remove(target);
    }
    public override void OnInputDown()
    {
        // Pushes add up, so a second press while moving doubles the speed.
        Force += Vector3.right * ForcePower;
    }
}
