/*
 * Three-position switch that swings L, C, R, C, L on successive taps and skips locked positions.
 * It sends board-down to the objects in the matching list and board-up to the other lists, and the
 * sprite follows the position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchObject : TouchableObject
{
    public enum SwitchPosition
    {
        L = 0,
        C = 1,
        R = 2
    }
    public Sprite Left;
    public Sprite Center;
    public Sprite Right;
    public bool LockLeft;
    public bool LockCenter;
    public bool LockRight;
    public SwitchPosition SW;
    private SpriteRenderer sprite;
    public List<GameObject> OpenLs_L = new List<GameObject>();
    public List<GameObject> OpenLs_C = new List<GameObject>();
    public List<GameObject> OpenLs_R = new List<GameObject>();
    /// <summary>
    /// Maps L, C and R to -1, 0 and 1; the setter uses only the sign.
    /// </summary>
    public float Value
    {
        get
        {
            if (SW == SwitchPosition.L)
            {
                return -1;
            }
            else
            {
                if (SW == SwitchPosition.R)
                {
                    return 1;
                }
                return 0;
            }
        }
        set
        {
            if (value == 0)
                SW = SwitchPosition.C;
            else if (value < 0)
                SW = SwitchPosition.L;
            else if (value > 0)
                SW = SwitchPosition.R;
        }
    }
    /// <summary>
    /// Direction of travel, kept while passing C so the swing continues; starting at C, the first
    /// tap goes to L.
    /// </summary>
    private float force = -1;
    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        if (SW == SwitchPosition.L)
        {
            sprite.sprite = Left;
        }
        if (SW == SwitchPosition.C)
        {
            sprite.sprite = Center;
        }
        if (SW == SwitchPosition.R)
        {
            sprite.sprite = Right;
        }
        // Applies the starting position to the linked objects.
        UpdateSw();
    }

    bool CheckLock()
    {
        if (LockLeft && SW == SwitchPosition.L)
        {
            return true;
        }
        if (LockCenter && SW == SwitchPosition.C)
        {
            return true;
        }
        if (LockRight && SW == SwitchPosition.R)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves one step, reverses at the ends, and keeps stepping while the landing spot is locked.
    /// For example, from R with C locked, the switch passes C and stops at L. If all three are
    /// locked, it returns before the loop.
    /// </summary>
    public override void OnInputDown()
    {
        if (LockLeft && LockCenter && LockRight)
            return;
        while(true)
        {
            if (Value != 0)
            {
                force = -Value;
            }
            Value += force;
            if (!CheckLock())
                break;
        }
        UpdateSw();
        Sound.Play("Switch");
    }

    private void UpdateSw()
    {
        if (SW == SwitchPosition.L)
        {
            OnLeft();
        }
        if (SW == SwitchPosition.C)
        {
            OnCenter();
        }
        if (SW == SwitchPosition.R)
        {
            OnRight();
        }
    }

    void OnLeft()
    {
        sprite.sprite = Left;
        OpenLs(OpenLs_L);
    }

    void OnCenter()
    {
        sprite.sprite = Center;
        OpenLs(OpenLs_C);
    }

    void OnRight()
    {
        sprite.sprite = Right;
        OpenLs(OpenLs_R);
    }

    /// <summary>
    /// Lists are compared by reference. Every Transform under each listed object gets the message,
    /// with no error if it has no handler. An object placed in two lists gets both messages, in L,
    /// C, R order.
    /// </summary>
    public void OpenLs(List<GameObject> ls)
    {
        foreach (GameObject go in OpenLs_L)
        {
            Debug.Log(go.name);
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
            {
                t.SendMessage((OpenLs_L == ls) ? "OnBoardDown" : "OnBoardUp", SendMessageOptions.DontRequireReceiver);
            }
        }
        foreach (GameObject go in OpenLs_C)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
            {
                t.SendMessage((OpenLs_C == ls) ? "OnBoardDown" : "OnBoardUp", SendMessageOptions.DontRequireReceiver);
            }
        }
        foreach (GameObject go in OpenLs_R)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
            {
                t.SendMessage((OpenLs_R == ls) ? "OnBoardDown" : "OnBoardUp", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
