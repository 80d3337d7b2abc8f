/*
 * Turns a pull-back drag into a jump for every living ally. A static DragKernel lets only one
 * instance own a drag at a time. OnInputStay records the start point and reports the launch vector
 * to JumpSystem. OnInputUp applies that vector to every team in Allys.Teams.
 */
using UnityEngine;

public class JumpDragUnit : TouchableObject {
    static AllyTeam team;

    float jumpTime = 0.8f;

    static JumpDragUnit DragKernel;
    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// The first instance pressed claims the drag; the others ignore input until it is released or
    /// disabled.
    /// </summary>
    public override void OnInputDown()
    {
        if (DragKernel != null)
            return;
        DragKernel = this;
    }

    public override void OnInputUp()
    {
        if (DragKernel!=this)
            return;

        DragKernel = null;

        if (!JumpSystem.isJumpDrag)
            return;
        if (!isActiveAndEnabled)
            return;

        Vector2 dv = GetForce(touchPosition);
        
        // Pulls weaker than 0.2 of full strength cancel the jump.
        if (dv.magnitude < 0.2f)
            return;
        Sound.Play("JumpFly");

        InformationCollectionSystem.Collection("GameJump", 1);

        foreach (var team in Allys.Teams)
        {
            float dashScale = team.Value.Dash;

            foreach (var unit in team.Units)
            {
                if (unit.isDead)
                    continue;
                // Any direction that is not mostly downward launches the unit. A steep downward
                // pull (normalized y at or below -0.75) sends MoveCenter instead.
                if (dv.normalized.y > -0.75f)
                {


                    if (dashScale > 0)
                    {
                        unit.GetComponent<GameAI>().OnForcedEvent("FlyDash", dashScale);
                    }
                    else
                    {
                        unit.GetComponent<GameAI>().OnForcedEvent("Fly");
                    }

                    // At full strength 1, speed is 30, so the force gets 37.5 and 46.875 over 0.8
                    // seconds.
                    var speed = dv.magnitude * 30;
                    unit.GetComponent < Projection>().AddForce(dv, speed / jumpTime, speed / jumpTime / jumpTime, jumpTime);
                }
                else
                {
                    unit.GetComponent<GameAI>().OnForcedEvent("MoveCenter");
                }
            }
        }
        OnJumpEnd.Main();
    }
    public void JumpEnd()
    {
        foreach (var team in Allys.Teams)
        {
            foreach (var unit in team.Units)
            {
                if (unit.isDead)
                    continue;
            }
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
        getTouch = false;
    }
    public override void OnDisable()
    {
        if (DragKernel == this)
            DragKernel = null;

        base.OnDisable();
    }
    // Update is called once per frame
    void Update () {
        // Clearing getTouch on release makes the next drag record a fresh StartPos.
        if (Input.GetMouseButtonUp(0))
            getTouch = false;
	}

    void OnDestroy()
    {
        CancelInvoke();
    }
    bool getTouch;
    static Vector2 StartPos;
    



	public override void OnInputStay()
    {
        if (!JumpSystem.isJumpDrag)
            return;

        if (!getTouch)
        {
            getTouch = true;
            StartPos = touchPosition;
        }

        Vector2 dv = GetForce(touchPosition);
        JumpSystem.SetForce(dv, dv.magnitude);
    }

    /// <summary>
    /// Offset from StartPos measured in screen heights, reversed so that pulling down aims up,
    /// capped at 0.2 and rescaled to 0..1. A pull of 0.1 screen heights gives 0.5, and anything
    /// past 0.2 gives 1.
    /// </summary>
    Vector2 GetForce(Vector2 touch)
    {
        Vector2 p;
        p = touch - StartPos;
        p.x = p.x / Screen.height;
        p.y = p.y / Screen.height;
        p *= -1;
        if (p.magnitude > 0.2f)
        {
            p = p.normalized * 0.2f;
        }

        p /= 0.2f;
        return p;
    }
}
