/*
 * Touchable physics body that hops when pressed and damages the enemies it collides with.
 */
using UnityEngine;

public class AttackWeel : TouchableObject
{
    public Damage damage;
    Rigidbody2D rig;
    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
	
    }

    /// <summary>
    /// Each press adds an impulse of 4 to the right and 4 upward.
    /// </summary>
    public override void OnInputDown()
    {
        rig.AddForce(Vector2.right * 4, ForceMode2D.Impulse);
        rig.AddForce(Vector2.up * 4, ForceMode2D.Impulse);
    }

    public override void OnInputUp()
    {
    }

    public override void OnInputStay()
    {
    }

    /// <summary>
    /// Only EnemyUnit colliders take damage, with knockback 5 and no source. An AllyUnit only gives
    /// the body a small push to the right, and any other collider is ignored.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        var enemy = coll.collider.GetComponent<EnemyUnit>();
        if (enemy == null)
        {
            var ally = coll.collider.GetComponent<AllyUnit>();
            if (ally != null)
                rig.AddForce(Vector2.right * 0.1f, ForceMode2D.Impulse);
            return;
        }

        HitInfo info = HitInfo.Get(null, coll.collider.GetComponent<TargetableObject>());
        info.damage = damage;

        info.KonkBack = 5;
        OnUnitGetHit.Main(info);
    }
}
