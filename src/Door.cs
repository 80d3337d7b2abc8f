/*
 * Vertically draggable object that damages what it hits while it falls; Update records each
 * frame's movement for that check.
 */
using UnityEngine;

[RequireComponent(typeof(Projection))]
public class Door : TouchableObject
{
    public Damage damage;
    private Projection projection;
    // Use this for initialization
    void Start()
    {
        projection = GetComponent<Projection>(); StartPos = transform.position;
    }

    Vector3 TouchStart;
    Vector3 StartPos;
    Vector3 Last;
    Vector3 DeltaPos;
    // Update is called once per frame
    void Update()
    {
        DeltaPos = transform.position - Last;
        Last = transform.position;
    }

    public override void OnInputDown()
    {
        StartPos = transform.position;
        TouchStart = touchPositionWorld;
    }

    public override void OnInputUp()
    {
        TouchStart = touchPositionWorld;
    }

    /// <summary>
    /// Moves the door by the touch's vertical offset from the press point, clamped at ground
    /// height. Clearing the gravity force keeps it hanging while it is held.
    /// </summary>
    public override void OnInputStay()
    {
        var end = touchPositionWorld - TouchStart;
        var pos = StartPos+ Vector3.up * end.y;
        if (pos.y <= projection.Gravity.Ground)
            pos.y = projection.Gravity.Ground;
        transform.position = pos;
        projection.Gravity.GraviteForce = Vector3.zero;
    }



    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only a downward move in the last frame deals damage; rising or resting contact does
        // nothing.
        if (DeltaPos.y >= 0)
            return;
        HitInfo info = HitInfo.Get(null, coll.collider.GetComponent<TargetableObject>());
        info.damage = damage;
        OnUnitGetHit.Main(info);
    }
}
