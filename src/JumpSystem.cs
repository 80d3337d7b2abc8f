/*
 * Drives the jump-aiming display through a single instance that Start registers as Main; every
 * static method goes through Main, so none can run before Start. SetActive shows or hides all
 * child objects and starts a five-second countdown. SetForce points an arrow and an opposite
 * sprite along the drag force and lays out a dotted line of eight dot copies. Update runs the
 * countdown on unscaled time multiplied by JumpTimerScale and calls Cancel at zero. Cancel hides
 * everything and fires OnJumpEnd, and CancelJump also refunds the last mana cost, but only while
 * dragging is allowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpSystem : MonoBehaviour
{
    public SpriteRenderer ArrowObj;
    public SpriteRenderer army;
    public SpriteRenderer Center;
    public Text TimerText;
    public GameObject Drag;
    public GameObject Dot;
    private float Timer = 0f;
    private GameObject[] DotLs = new GameObject[0];
    public static bool isJumping { get { return Main.Drag.activeInHierarchy; } }
    private static JumpSystem Main;
    public static bool isJumpDrag = true;
    public static float JumpTimerScale = 1f;
    /// <summary>
    /// canDrag decides whether CancelJump does anything, and timerScale sets the countdown speed:
    /// 0.5 makes the five-second timer last ten real seconds.
    /// </summary>
    public static void SetTeachingModel(bool canDrag, float timerScale)
    {
        isJumpDrag = canDrag;
        JumpTimerScale = timerScale;
    }
    void Start()
    {
        Main = this;
        SetActive(false);
        // Includes inactive children, so every object under this one ends up on layer 0.
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = 0;
        }
    }

    public static void SetActive(bool active)
    {
        foreach (Transform child in Main.GetComponentsInChildren<Transform>(true))
        {
            // The root's own transform is in the list; it is skipped so this object stays active
            // and its Update keeps running the countdown.
            if (child == Main.transform) continue;
            child.gameObject.SetActive(active);
        }
        // The arrow and the opposite sprite start hidden even when showing; SetForce enables them
        // once the force magnitude passes 0.2.
        SetArrowActive(false);
        if (active == true)
        {
            Main.TimerText.transform.parent.gameObject.SetActive(true);
            // Each show restarts the countdown from 5 seconds.
            Main.Timer = 5;
        }
        else
        {
            Main.TimerText.transform.parent.gameObject.SetActive(false);
        }
        // The first call also creates the dot copies.
        Main.SetLineActive(false);
    }
    public static void Cancel()
    {
        SetActive(false);
        OnJumpEnd.Main();
    }
    public static void SetStart()
    {
    }
    public static void SetForce(Vector2 force, float power)
    {
        // Below a magnitude of 0.2 both sprites are hidden, but the dotted line below is still
        // positioned and shown.
        if (force.magnitude > 0.2f)
        {
            Main.ArrowObj.enabled = Main.army.enabled = true;
        }
        else
        {
            Main.ArrowObj.enabled = Main.army.enabled = false;
        }
        Color color = Color.white;
        // A force whose direction has y at or below -0.75, within about 41 degrees of straight
        // down, draws yellow; any other is tinted from green to red by power.
        if (force.normalized.y > -0.75f)
        {
            color = Color.Lerp(Color.green, Color.red, power);
        }
        else
        {
            color = Color.yellow;
        }
        // Vector2.Angle is unsigned, 0 to 180, so it is negated for downward forces to give a
        // signed z rotation: a force of (0, -1) gives 90, then -90.
        float angle = Vector2.Angle(new Vector2(1, 0), force);
        if (force.y < 0)
        {
            angle *= -1;
        }
        Main.ArrowObj.transform.eulerAngles = new Vector3(0, 0, angle);
        // The arrow and the other sprite sit on opposite sides of the center, each power * 4 away:
        // power 0.5 puts them 2 units out.
        Main.ArrowObj.transform.localPosition = force.normalized * power * 4f;
        Main.army.transform.localPosition = force.normalized * power * -4f;
        Main.SetLineActive(true);
        // The far end of the line is the arrow's world position mirrored through the camera
        // position, and both ends are pinned to z -20.
        Vector3 LineStart = Main.ArrowObj.transform.position;
        Vector3 cameraPos = StageCamera.Cam.transform.position;
        Vector3 diff = cameraPos - LineStart;
        Vector3 LineEnd = cameraPos + diff;
        LineEnd.z = LineStart.z = -20;
        // The ends are passed in swapped order, so the dots run from the mirrored point toward the
        // arrow.
        Main.DrawLineSet(LineEnd, LineStart, color);
    }
    public static void SetArrowActive(bool active)
    {
        Main.army.enabled = Main.ArrowObj.enabled = active;
    }
    public void DoJump()
    {
        OnJumpStart.Main();
    }

    // =============================
    // 虛線系統
    // =============================
    private void SetLineActive(bool active)
    {
        if (DotLs.Length == 0)
        {
            // Built once: eight copies of Dot, parented under the same parent as the template.
            DotLs = new GameObject[8];
            for (int i = 0; i < DotLs.Length; i++)
            {
                DotLs[i] = GameObject.Instantiate(Dot) as GameObject;
                DotLs[i].transform.SetParent(Dot.transform.parent);
            }
        }
        for (int i = 0; i < DotLs.Length; i++)
        {
            DotLs[i].SetActive(active);
        }
    }
    private void DrawLineSet(Vector3 start, Vector3 end, Color color)
    {
        for (int i = 0; i < DotLs.Length; i++)
        {
            // Dots sit at fractions 1/10 through 8/10 of the span, so no dot lands on either end:
            // i 0 gives 0.1 and i 7 gives 0.8.
            float scale = (i + 1f) / (DotLs.Length + 2f);
            DotLs[i].transform.position = Vector3.Lerp(start, end, scale);
            DotLs[i].GetComponent<SpriteRenderer>().color = color;
        }
    }
    public void CancelJump()
    {
        // With dragging turned off, canceling does nothing and no mana is refunded.
        if (!isJumpDrag) return;
        Cancel();
        // Refunds the amount of the most recent successful ManaSystem.Cost.
        ManaSystem.BackMana();
    }
    void Update()
    {
        // A timer at zero means no countdown is running.
        if (Timer <= 0) return;
        if (!TimerText.isActiveAndEnabled) return;
        // Unscaled time keeps the countdown going when Time.timeScale is 0.
        Timer = Mathf.Max(Timer - Time.unscaledDeltaTime * JumpTimerScale, 0);
        // Shown to one decimal: 3.46 becomes "3.5s".
        TimerText.text = Mathf.Round(Timer * 10) / 10f + "s";
        // Timer is clamped at 0, so Cancel fires once and the check at the top of Update returns
        // on every later frame.
        if (Timer <= 0) Cancel();
    }
}
