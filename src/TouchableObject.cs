/*
 * Base for touch-driven objects. It registers with ViewTouch while enabled, gives subclasses
 * virtual input hooks, and attaches a pooled tip particle that can loop as a hint.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider2D))]
public class TouchableObject : MonoBehaviour
{

    private static GameObject _tipEffect;
    /// <summary>
    /// Loaded from Resources once and shared by all instances.
    /// </summary>
    private static GameObject tipEffect
    {
        get
        {
            if (_tipEffect == null)
            {
                _tipEffect = Resources.Load<GameObject>("UI_Gizmo/TouchableTip");
            }
            return _tipEffect;
        }
    }
    private ParticleSystem HitTip;

    public bool isHitTip;

    /*虚函数*/
    public virtual void OnInputUp()
    {
    }

    public virtual void OnInputDown()
    {
    }

    public virtual void OnInputStay()
    {
    }

    public virtual void OnInputOver()
    {
    }

    /*虚函数*/

    void Awake()
    {
        Vector3 pos = transform.position;
        pos.z = -55;
        // The tip spawns at this object's x and y at z -55 and is parented so it follows.
        GameObject tip = ObjectPool.Create(tipEffect, pos);
        tip.transform.parent = transform;
        HitTip = tip.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Replays the particle every 1.5 seconds until StopTip or a CancelInvoke.
    /// </summary>
    protected virtual void PlayTip()
    {
        HitTip.Play();
        Invoke("PlayTip", 1.5f);
    }

    protected virtual void StopTip()
    {
        CancelInvoke("PlayTip");
    }

    public void ForciblyDrag()
    {
        ViewTouch.ForciblyDrag(this);
    }

    [System.NonSerialized]
    public Vector2 touchPosition;
    /// <summary>
    /// Converts the screen-space touchPosition with the ViewTouch.main camera.
    /// </summary>
    public Vector3 touchPositionWorld
    {
        get
        {
            return ViewTouch.main.GetComponent<Camera>().ScreenToWorldPoint(touchPosition);
        }
    }

    public int TouchLayer;

    /// <summary>
    /// Pooled objects go back to their pool; any other object is destroyed.
    /// </summary>
    public virtual void Kill()
    {
        var re = GetComponent<ObjectPoolRecovery>();
        if (re != null)
            re.Kill();
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// Subclasses that override this or OnDisable must call base to keep the ViewTouch
    /// registration. CancelInvoke first stops any tip loop left over from before the object was
    /// disabled.
    /// </summary>
    public virtual void OnEnable()
    {
        CancelInvoke();
        if (isHitTip)
        {
            PlayTip();
        }

        ViewTouch.Add(this);
    }

    public virtual void OnDisable()
    {
        ViewTouch.Remove(this);
    }
}
