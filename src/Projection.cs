/*
 * Moves an object by adding up per-frame offsets from a list of DynamicBehavior steps (gravity, a
 * timed move toward a target with an optional arc, and decaying forces), then clamps it to a
 * ground height, fades it and ends its life. OnEnable rebuilds the list around the shared Gravity
 * and Target instances. Update runs every step against the same starting position, applies the
 * summed offset through DoMove and drops steps that report isEnd. ProjectionCollision checks the
 * distance from an owner transform to a target list and sends hit messages and damage, and
 * ProjectionEvent gives sibling components cached access to the Projection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Projection : OPObject
{
    public bool FaceLeft = false;
    public bool FaceAngle = false;
    public float LifeTime;
    /// <summary>
    /// Seconds since enable; OnDisable resets it to zero.
    /// </summary>
    private float LifeTimeCount;
    public float FadeOut;
    protected SpriteRenderer sprite;
    public bool DeleteComponent = false;


    /// <summary>
    /// Remaining shake time; above zero means the shake coroutine is running.
    /// </summary>
    private float HitShakeTime = 0;

    private Rigidbody2D rig;


    public bool OnGround = false;
    /// <summary>
    /// Active steps in run order; DelDynamicEvent is a scratch list that CancelForce uses to
    /// collect the entries it removes.
    /// </summary>
    private List<DynamicBehavior> DynamicEvent = new List<DynamicBehavior>();
    private List<DynamicBehavior> DelDynamicEvent = new List<DynamicBehavior>();
    private DynamicTarget Target = new DynamicTarget();
    public DynamicGravity Gravity = new DynamicGravity();

    /// <summary>
    /// -1 means not yet read: the first OnEnable stores the sprite's alpha and later enables
    /// restore it after a fade.
    /// </summary>
    protected float initAlpha = -1f;

    public bool GroundClearForce = true;

    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        if (rig != null)
        {
            // Kinematic, so physics does not move the body and all motion comes from Update.
            rig.isKinematic = true;
        }
    }

    public void Move(Vector3 target, float jump, float time)
    {
        // Any positive jump value turns on the arc; its size is ignored.
        Move(target, jump > 0, time, false);
    }
    public void Move(Vector3 target, bool jump, float time, bool doface)
    {
        Move(target, jump, time, doface, false);
    }
    public void Move(Vector3 target, bool jump, float time, bool doface, bool CoverUpForce)
    {
        // The floor keeps later divisions by time away from zero.
        time = Mathf.Max(time, 0.0001f);
        if (doface)
        {
            DoFace(target - transform.position);
        }
        // The transform is bound first because DynamicTarget.Move reads its current position.
        Target.SetTransform(transform);
        Target.Move(target, 0, time);
        // The jump force is added only while gravity's vertical velocity is not negative.
        if (Gravity.GraviteForce.y >= 0)
        {
            if (jump)
            {
                float offset = -Gravity.GraviteForce.y;
                // Upward speed cancels the current vertical velocity and half of gravity's pull
                // over the move: Gravity.y -10, time 1 and velocity 0 give speed 5 for 1 s, rising
                // 5 while gravity pulls about 5 down, so the object ends near its start height.
                offset += Gravity.Gravity.y * time * -0.5f;
                AddForce(Vector3.up, offset, 0, time);
            }
        }
    }
    /// <summary>
    /// Unlike Move, the arc here comes from DynamicTarget's own sine curve with height jump, and no
    /// force is added.
    /// </summary>
    public void Move_Pj(Vector3 target, float jump, float time, bool doface)
    {
        time = Mathf.Max(time, 0.0001f);
        if (doface)
        {
            DoFace(target - transform.position);
        }
        Target.SetTransform(transform);
        Target.Move(target, jump, time);
    }

    public void HitShake()
    {
        // Coroutines cannot start on an inactive object.
        if (!isActiveAndEnabled) return;
        if (HitShakeTime <= 0)
        {
            HitShakeTime = 0.2f;
            StartCoroutine(PlayHitShake());
        }
        else
        {
            // A call during a running shake only extends it to 0.2 s instead of starting a second
            // coroutine.
            HitShakeTime = 0.2f;
        }

    }
    /// <summary>
    /// Alternates a 0.075 step left and right every 0.04 s, about five steps for 0.2 s; DoMove
    /// applies each step once and clears it, so the object stays within one step of its path.
    /// </summary>
    IEnumerator PlayHitShake()
    {
        float move = 0.075f;
        while (HitShakeTime > 0)
        {
            move *= -1f;
            shake = Vector3.left * move;
            yield return new WaitForSeconds(0.04f);
            HitShakeTime -= 0.04f;
        }
        HitShakeTime = 0;
        shake = Vector3.zero;
    }

    public void CancelForce()
    {
        // Stops the target move, zeroes gravity velocity and removes DynamicForce entries; Gravity
        // and Target stay in the list.
        Target.Clear();
        DelDynamicEvent.Clear();
        Gravity.ClearForce();
        foreach (DynamicBehavior dynamic in DynamicEvent)
        {
            // Exact type match, so subclasses of DynamicForce are kept.
            if (dynamic.GetType() == typeof(DynamicForce))
            {
                DelDynamicEvent.Add(dynamic);
            }
        }
        foreach (DynamicBehavior dynamic in DelDynamicEvent)
        {
            DynamicEvent.Remove(dynamic);
        }
    }
    public void AddForce(Vector3 force, float speed, float resistance)
    {
        AddForce(force, speed, resistance, 1);
    }
    public void AddForce(Vector3 force, float speed, float resistance, float time)
    {
        // DynamicBehavior treats a LifeTime of 0 as endless, so the floor keeps every added force
        // finite.
        time = Mathf.Max(time, 0.0001f);
        DynamicForce f = new DynamicForce(force, speed, resistance);
        f.LifeTime = time;
        AddDynamic(f);
    }
    /// <summary>
    /// Scratch list shared by ClearTargets and Update; Update empties it at the start of each
    /// frame.
    /// </summary>
    List<DynamicBehavior> del = new List<DynamicBehavior>();
    /// <summary>
    /// Removes every DynamicTarget entry, including Target itself, so later Move calls have no
    /// effect until OnEnable adds it back.
    /// </summary>
    public void ClearTargets()
    {
        del.Clear();
        for (int i = 0; i < DynamicEvent.Count; i++)
        {
            DynamicBehavior dynamic = DynamicEvent[i];
            if (dynamic.GetType() == typeof(DynamicTarget))
            {
                del.Add(dynamic);
            }
        }
        for (int i = 0; i < del.Count; i++)
        {
            DynamicEvent.Remove(del[i]);
        }
    }

    public void DoFace(Vector3 diff)
    {
        Vector3 scale = transform.localScale;
        // Starts from a positive x scale and flips it when the wanted direction is opposite the
        // sprite's natural facing; a diff with x 0 leaves the scale unchanged.
        scale.x = Mathf.Abs(scale.x);
        if (diff.x > 0)
        {
            if (FaceLeft)
            {
                scale.x = scale.x * -1;
            }
            transform.localScale = scale;
        }
        else if (diff.x < 0)
        {
            if (!FaceLeft)
            {
                scale.x = scale.x * -1;
            }
            transform.localScale = scale;
        }
    }
    /// <summary>
    /// World direction the object faces, from the sign of x scale and FaceLeft; an x scale of 0
    /// gives zero.
    /// </summary>
    public Vector3 FaceForward
    {
        get
        {
            if (transform.localScale.x > 0)
            {
                if (FaceLeft)
                {
                    return Vector3.left;
                }
                else
                {
                    return Vector3.right;
                }
            }
            else if (transform.localScale.x < 0)
            {
                if (FaceLeft)
                {
                    return Vector3.right;
                }
                else
                {
                    return Vector3.left;
                }
            }
            return Vector3.zero;
        }
    }

    public void SetDamage(Damage dmg)
    {

    }
    protected virtual void OnEnable()
    {
        // Clearing first keeps a re-enabled object from holding Gravity and Target twice.
        if (DynamicEvent.Count > 0)
        {
            DynamicEvent.Clear();
        }
        AddDynamic(Gravity);
        AddDynamic(Target);
        sprite = GetComponentInChildren<SpriteRenderer>();
        // With FaceAngle the sprite stays hidden until DoFaceAngle gets a non-zero movement and
        // sets the rotation.
        if (FaceAngle && sprite != null) sprite.enabled = false;

        if (sprite != null)
        {
            if (initAlpha < 0)
            {
                initAlpha = sprite.color.a;
            }
            else
            {
                Color c = sprite.color;
                c.a = initAlpha;
                sprite.color = c;
            }
        }

        // Reaches every component on this object with that method, such as ProjectionEvent
        // subclasses.
        SendMessage("OnProjectionStart", SendMessageOptions.DontRequireReceiver);
    }

	Vector3 shake = Vector3.zero;
    public void LookAt2D(Vector3 target)
    {
        Vector3 diff = target - transform.position;
        diff.Normalize();
        float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        // The -90 turns the sprite's up axis toward the target: a target straight to the right
        // gives 0, then -90.
        transform.rotation = Quaternion.Euler(0, 0, rot_z - 90);
    }
    protected virtual void Update()
    {
        if (del.Count > 0)
        {
            del.Clear();
        }
        Vector3 CurrentPos = transform.position;
        // Every step gets the same starting position and the offsets are summed, so no step sees
        // another's movement in the same frame.
        float DaltaTime = Time.deltaTime;
        Vector3 CurrentOffset = Vector3.zero;
        for (int i = 0; i < DynamicEvent.Count; i++)
        {
            DynamicBehavior dynamic = DynamicEvent[i];
            Vector3 offset = dynamic.DoDynamic(DaltaTime, CurrentPos);
            if (offset != Vector3.zero)
            {
                CurrentOffset += offset;
            }

            if (dynamic.isEnd)
            {
                del.Add(dynamic);
            }
        }

        DoMove(CurrentOffset, CurrentPos);

        // Removal waits until after the loop so indices don't shift during it.
        for (int i = 0; i < del.Count; i++)
        {
            DynamicEvent.Remove(del[i]);
        }


        if (FaceAngle)
        {
            DoFaceAngle(CurrentOffset);
        }

        FadeOutUpdate();

        DoLifeTime(DaltaTime);
    }
    private void DoMove(Vector3 offset, Vector3 currentPos)
    {
        // Any upward offset lifts the object off the ground.
        if (OnGround && offset.y > 0)
        {
            OnGround = false;
        }

        if (shake != Vector3.zero)
        {
            offset += shake;
            shake = Vector3.zero;
        }
        // Ground clamp: at y 2.5 with offset -1 and Ground 2, the offset becomes -0.5 and OnGround
        // is set.
        if (currentPos.y + offset.y < Gravity.Ground)
        {
            offset.y = Gravity.Ground - currentPos.y;
            if (!OnGround && offset.y < 0)
            {
                OnGround = true;
            }
        }
        if (offset != Vector3.zero)
        {
            transform.Translate(offset, Space.World);
        }
    }
    protected virtual void FadeOutUpdate()
    {
        if (sprite != null)
        {
            if (FadeOut > 0 && LifeTime > 0)
            {
                if (LifeTimeCount >= FadeOut)
                {
                    // FadeOut is the time the fade starts, not its length: LifeTime 2, FadeOut 1.5
                    // and a count of 1.75 give alpha initAlpha * 0.5.
                    float totalTime = LifeTime - FadeOut;
                    totalTime = Mathf.Max(totalTime, 0.0001f);
                    float currrent = LifeTimeCount - FadeOut;
                    Color c = sprite.color;
                    c.a = initAlpha * (1 - (currrent / totalTime));
                    sprite.color = c;
                }
            }
        }
    }
    protected virtual void DoLifeTime(float DaltaTime)
    {
        // A LifeTime of 0 means the object never expires.
        if (LifeTime != 0)
        {
            LifeTimeCount += DaltaTime;
            if (LifeTimeCount >= LifeTime)
            {

                SendMessage("OnProjectionDie", SendMessageOptions.DontRequireReceiver);
                if (DeleteComponent)
                {
                    // Removes only this component and leaves the GameObject.
                    Destroy(this);
                }
                else
                {
                    Kill();
                }
            }
        }
    }
    protected virtual void OnDisable()
    {
        // Reset so the object starts fresh on its next enable.
        LifeTimeCount = 0;
        shake = Vector3.zero;
    }
    public void SetTargets(List<Transform> targets)
    {
    }
    public void DoFaceAngle(Vector3 diff)
    {
        if (diff.magnitude == 0 || !isActiveAndEnabled)
        {
            return;
        }
        if (sprite != null) sprite.enabled = true;
        Vector3 rotate = transform.eulerAngles;
        // Points the forward axis along the movement, then reads its x Euler angle to get a 2D z
        // rotation: moving straight right gives x 0 and z 450, the same as 90, while straight left
        // gives -90.
        transform.forward = diff.normalized;
        if (diff.x > 0)
        {
            rotate.z = 450 - transform.eulerAngles.x;
        }
        else
        {
            rotate.z = transform.eulerAngles.x - 90;
        }
        transform.eulerAngles = rotate;
    }
    private void AddDynamic(DynamicBehavior dyn)
    {
        // Every step is bound to this transform before it is run.
        dyn.SetTransform(transform);
        DynamicEvent.Add(dyn);
    }

}


/// <summary>
/// Timed step: it waits StartTime, then calls Update each frame until its active time passes
/// LifeTime (0 means forever); after that isEnd is true and it returns zero.
/// </summary>
public class DynamicBehavior
{
    protected Transform transform;
    public float StartTime;
    public float LifeTime;
    private float TimeCount;
    private bool _isStart;
    private bool _isEnd;
    public bool isEnd { get { return _isEnd; } }
    public bool isStart { get { return _isStart; } }
    public void SetTransform(Transform trs)
    {
        transform = trs;
    }
    public Vector3 DoDynamic(float daltaTime, Vector3 CurrentPos)
    {
        Vector3 offset = Vector3.zero;
        if (_isEnd) return offset;
        TimeCount += daltaTime;
        if (!_isStart)
        {
            if (TimeCount > StartTime)
            {
                _isStart = true;
                // Overshoot carries into active time: StartTime 0.5 crossed at 0.52 leaves 0.02;
                // the frame that crosses returns no offset.
                TimeCount -= StartTime;
            }
        }
        else
        {
            if (TimeCount <= LifeTime || LifeTime == 0)
            {
                offset = Update(daltaTime, CurrentPos);
            }
            else
            {
                _isEnd = true;
            }
        }
        return offset;
    }
    protected virtual Vector3 Update(float daltaTime, Vector3 CurrentPos)
    {
        return Vector3.zero;
    }
}
[System.Serializable]
public class DynamicForce : DynamicBehavior
{
    public Vector3 Force;
    public float ForceSpeed;
    public float ForceResistance;
    public bool ForceSpeedNegative;
    public DynamicForce()
    {

    }
    public DynamicForce(Vector3 force, float speed, float resistance)
    {
        Force = force;
        ForceSpeed = speed;
        ForceResistance = resistance;
    }
    /// <summary>
    /// Moves ForceSpeed units per second along the normalized Force while speed falls by
    /// ForceResistance per second and stops at 0 unless ForceSpeedNegative is set: speed 10 with
    /// resistance 20 stops after 0.5 s, having moved about 2.5.
    /// </summary>
    protected override Vector3 Update(float daltaTime, Vector3 CurrentPos)
    {
        Force = Force.normalized;
        Vector3 offset = Force * ForceSpeed * daltaTime;
        ForceSpeed -= ForceResistance * daltaTime;
        if (!ForceSpeedNegative && ForceSpeed < 0) ForceSpeed = 0;
        return offset;
    }
}
[System.Serializable]
public class DynamicGravity : DynamicBehavior
{
    public Vector3 Gravity;
    [System.NonSerialized]
    public Vector3 GraviteForce;
    public float Resiliency;
    /// <summary>
    /// Floor height, which Projection.DoMove also clamps to.
    /// </summary>
    public float Ground = 2;
    public DynamicGravity()
    {

    }
    public DynamicGravity(Vector3 gravity)
    {
        Gravity = gravity;
    }
    public void ClearForce()
    {
        GraviteForce = Vector3.zero;
    }
    protected override Vector3 Update(float daltaTime, Vector3 CurrentPos)
    {
        // Velocity grows by Gravity * dt and the offset uses the new velocity.
        GraviteForce += Gravity * daltaTime;
        Vector3 offset = GraviteForce * daltaTime;
        if (CurrentPos.y + offset.y <= Ground)
        {
            // On reaching Ground the vertical velocity reverses, scaled by Resiliency (0 stops, 1
            // bounces at full speed), and the offset lands exactly on Ground.
            GraviteForce.y = -GraviteForce.y * Resiliency;
            offset.y = -(CurrentPos.y - Ground);
        }
        return offset;
    }
}
[System.Serializable]
public class DynamicTarget : DynamicBehavior
{
    private float TargetJump;
    private float TargetTime;
    private float _TimeCount;
    private bool TargetisStart;
    private Vector3 offset;

    private float lastJump = 0;
    private float Ycount = 0;
    protected override Vector3 Update(float daltaTime, Vector3 CurrentPos)
    {
        // Gives nothing until Move starts it and after the target is reached.
        if (!TargetisStart) return Vector3.zero;
        float lastTime = _TimeCount;
        // Clamped so the final step ends exactly on TargetTime and the equality check below can
        // match.
        _TimeCount = Mathf.Min(_TimeCount + daltaTime, TargetTime);
        // scale runs from 0 to 1 over TargetTime.
        float scale = _TimeCount / TargetTime;
        Vector3 OffsetTotal = offset * (_TimeCount - lastTime) / TargetTime;
        // Arc height is TargetJump * sin(pi * scale), applied as the change since the last frame:
        // TargetTime 1 and jump 2 put the object 2 above the straight path at 0.5 s.
        float jump = Mathf.Sin(scale * Mathf.PI);
        Ycount += jump - lastJump;
        OffsetTotal += TargetJump * (jump - lastJump) * Vector3.up;
        lastJump = jump;
        // On the last step the Ycount correction is added to the horizontal share and the move
        // ends.
        if (_TimeCount == TargetTime)
        {
            OffsetTotal += Vector3.up * Ycount;
            TargetisStart = false;
        }
        return OffsetTotal;
    }
    public void Clear()
    {
        TargetisStart = false;
    }
    /// <summary>
    /// The offset to the target is fixed from the position at call time, so SetTransform must come
    /// first.
    /// </summary>
    public void Move(Vector3 target, float jump, float time)
    {
        TargetisStart = true;
        _TimeCount = 0;
        TargetJump = jump;
        TargetTime = Mathf.Max(time, 0.0001f);
        offset = target - transform.position;
        lastJump = 0;
        Ycount = 0;
    }
}
[System.Serializable]
public class ProjectionCollision
{
    private Transform transform;
    public bool CollisionDestroy;
    public bool CollisionTargetsOnlyHit;
    public bool CollisionOnlyHit;
    public float CollisionCoolDown = 0;
    public float CollisionRange = 1f;
    public Damage damage;
    public bool isHitDamage = true;
    public float KonkBackTime;
    public float KonkBack;
    public bool isSkill;
    private float CollisionCoolDownCount;

    public List<Transform> CollisionTargets = new List<Transform>();
    public void SetTransform(Transform trs)
    {
        transform = trs;
    }
    public void SetTargets(List<Transform> tgs)
    {
        // Copies the list, so later changes to tgs don't affect the targets.
        CollisionTargets.Clear();
        foreach (Transform t in tgs)
        {
            CollisionTargets.Add(t);
        }
    }
    public bool DoCollision()
    {
        bool isCol = false;

        // With no targets the cooldown doesn't advance.
        if (CollisionTargets.Count == 0)
        {
            return false;
        }
        if (CollisionCoolDown > 0)
        {
            // CollisionCoolDown 0.5 lets checks through once per 0.5 s, with the leftover time
            // carried forward.
            CollisionCoolDownCount += Time.deltaTime;
            if (CollisionCoolDownCount < CollisionCoolDown)
            {
                return false;
            }
            CollisionCoolDownCount -= CollisionCoolDown;
        }
        // Removals are collected and done after the loop, since a List cannot change during its
        // own foreach.
        List<Transform> delTarget = new List<Transform>();
        foreach (Transform trs in CollisionTargets)
        {
            if (trs == null)
            {
                continue;
            }
            Vector3 WorldPos = transform.position;
            // Distance is measured in the XY plane only.
            WorldPos.z = 0;
            Vector3 TargetPos = (trs).position;
            TargetPos.z = 0;
            if (Vector2.Distance(WorldPos, TargetPos) < CollisionRange)
            {
                isCol = true;
                CollisionHit(trs);
                // Destroy on contact stops at the first hit, using ObjectPoolRecovery.Kill when
                // present and Destroy otherwise.
                if (CollisionDestroy)
                {
                    transform.SendMessage("OnProjectionDie", SendMessageOptions.DontRequireReceiver);
                    ObjectPoolRecovery recovery = transform.GetComponent<ObjectPoolRecovery>();
                    if (recovery != null)
                    {
                        recovery.Kill();
                    }
                    else
                    {
                        GameObject.Destroy(transform.gameObject);
                    }
                    break;
                }
                else
                {
                    // TargetsOnlyHit drops each target once it is hit; OnlyHit drops all targets
                    // after the first hit, so the collision lands once.
                    if (CollisionTargetsOnlyHit)
                    {
                        delTarget.Add(trs);
                    }
                    if (CollisionOnlyHit)
                    {
                        foreach (Transform t in CollisionTargets)
                        {
                            delTarget.Add(t);
                        }
                        break;
                    }
                }
            }
        }
        foreach (Transform tgr in delTarget)
        {
            CollisionTargets.Remove(tgr);
        }
        return isCol;
    }
    public void SetDamage(Damage dmg)
    {
        damage = dmg;
    }
    private void CollisionHit(Transform hitTarget)
    {
        transform.SendMessage("OnProjectionHit", SendMessageOptions.DontRequireReceiver);
        // OnProjectionHit is sent even when no damage is applied.
        if (!isHitDamage) return;
        HitInfo hit = HitInfo.Get(null, hitTarget.GetComponent<TargetableObject>());
        hit.KonkBack = KonkBack;
        hit.isSkill = isSkill;
        // A null damage leaves whatever damage the HitInfo already holds.
        if (damage != null)
        {
            hit.damage = damage;
        }
        OnUnitGetHit.Main(hit);
    }
}

/// <summary>
/// Base for components that react to projection messages; RequireComponent guarantees a Projection,
/// fetched once and cached.
/// </summary>
[RequireComponent(typeof(Projection))]
public class ProjectionEvent : MonoBehaviour
{
    private Projection _projection;
    public Projection projection
    {
        get
        {
            if (_projection == null)
            {
                _projection = GetComponent<Projection>();
            }
            return _projection;
        }
    }
}
