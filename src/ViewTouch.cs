/*
 * Turns raw touches or mouse presses into calls on registered TouchableObject instances. Each
 * LateUpdate hit-tests the Collider2D of every registered object at the pointer, picks one front
 * object among those pressed this frame, and tracks it: it receives OnInputStay until release
 * sends OnInputUp. Touch and mouse keep separate tracking lists, and only the path chosen by
 * isMobile runs. Objects join through Add and leave through Remove. main must be set by Start
 * before WorldPosition or ForciblyDrag is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewTouch : MonoBehaviour
{
    public static ViewTouch main;
    public static List<TouchableObject> TouchObjects = new List<TouchableObject>();

    public static bool isTouchable = true;

    public static bool isDown = false;
    public static bool isUp = false;
    public static Vector3 Position;
    public static Vector3 WorldPosition { get { return ViewInfo.GetWorld(main.GetComponent<Camera>(), Position); } }
    /// <summary>
    /// Seconds, in unscaled time, left in the window during which a second empty press clears the
    /// locked target.
    /// </summary>
    public float CancelTargetDoubleTouchTimeCount = 0;

    public static bool isMobile
    {
        get
        {
            RuntimePlatform platform = Application.platform;
            // Any platform not in this list takes the touch path.
            return !(platform == RuntimePlatform.WindowsWebPlayer || platform == RuntimePlatform.OSXWebPlayer ||
                platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor ||
                platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.WebGLPlayer ||
                platform == RuntimePlatform.OSXPlayer);
        }
    }

    public static void Add(TouchableObject tobj)
    {
        TouchObjects.Add(tobj);
    }

    public static void Remove(TouchableObject tobj)
    {
        TouchObjects.Remove(tobj);
    }

    void Start()
    {
        main = this;
    }

    /// <summary>
    /// Scratch lists are cleared at the start of each update and reused, so no lists are allocated
    /// per frame. touchTargets and mouseTargets persist across frames and hold the objects still
    /// being pressed.
    /// </summary>
    List<touchEvent> ThesameLayer_Touch = new List<touchEvent>();
    List<TouchableObject> ThesameLayer_Mouse = new List<TouchableObject>();

    List<touchEvent> touchTargets = new List<touchEvent>();
    List<touchEvent> touchEventDel = new List<touchEvent>();
    List<touchEvent> HitSort_Touch = new List<touchEvent>();

    List<TouchableObject> mouseTargets = new List<TouchableObject>();
    List<TouchableObject> TouchableObjectDel = new List<TouchableObject>();
    List<TouchableObject> HitSort_Mouse = new List<TouchableObject>();

    void LateUpdate()
    {
        // During a drama this returns before the countdown below, so the double-press window does
        // not run down then.
        if (DramaSystem.isPlayng) { return; }
        if (isTouchable)
        {
            bool hitsuccess = false;
            if (isMobile)
            {
                hitsuccess = UpdateGameColliderTouch();
            }
            else
            {
                hitsuccess = UpdateGameColliderMouse();
            }
            // hitsuccess is true only when a press landed on a touchable object this frame, and a
            // press on a skill is ignored here. For example, two empty clicks 0.3 s apart: the
            // first sets 0.5, the second still sees 0.2 and clears the target.
            if(TargetSystem.LockTarget != null && !hitsuccess && Input.GetMouseButtonDown(0))
            {
                bool skillIsMouseIn = false;
                for (int i = 0; i < SkillSystem.Skills.Count; i++)
                {
                    if (SkillSystem.Skills[i].isMouseIn())
                    {
                        skillIsMouseIn = true;
                        break;
                    }
                }
                if(!skillIsMouseIn)
                {
                    if(CancelTargetDoubleTouchTimeCount > 0)
                    {
                        TargetSystem.ClearTarget();
                    }
                    CancelTargetDoubleTouchTimeCount = 0.5f;
                }
            }
        }
        if (CancelTargetDoubleTouchTimeCount > 0)
        {
            CancelTargetDoubleTouchTimeCount -= Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// 觸控版
    /// </summary>
    bool UpdateGameColliderTouch()
    {
        bool touchSucsses = false;

        touchEventDel.Clear();
        HitSort_Touch.Clear();
        ThesameLayer_Touch.Clear();

        // For each touch, tracked targets of the same finger are updated first, then every
        // registered object is hit-tested at that touch's world point.
        for (int i = 0; i < Input.touches.Length; i++)
        {   //用觸控點偵測是否有觸發遊戲中物件
            Touch test = Input.touches[i];
            //看是否是觸發物件中的點
            for (int j = 0; j < touchTargets.Count; j++)
            {
                touchEvent touchTarget = touchTargets[j];
                if (touchTarget.target == null) { continue; }
                // The finger id links a tracked object to the touch that began on it. Ended or
                // Canceled sends OnInputUp and marks the entry for removal after all touches are
                // handled.
                if (test.fingerId == touchTarget.touchID)
                {   //觸發物件中就對該物件做處裡
                    touchTarget.target.touchPosition = test.position;
                    if (test.phase == TouchPhase.Stationary ||
                        test.phase == TouchPhase.Moved)
                    {   //保持觸控中
                        touchTarget.target.OnInputStay();
                    }
                    else if (test.phase == TouchPhase.Ended ||
                        test.phase == TouchPhase.Canceled)
                    {   //結束觸控
                        touchTarget.target.OnInputUp();
                        touchEventDel.Add(touchTarget);
                    }
                }
            }

            //對所有可觸發物件執行碰撞點判定，丟進待觸發清單
            var pos = GetComponent<Camera>().ScreenToWorldPoint(test.position);
            for (int j = 0; j < TouchObjects.Count; j++)
            {
                TouchableObject t = TouchObjects[j];
                // touchPosition is written on every registered object, whether hit or not.
                t.touchPosition = test.position;
                Collider2D col = t.GetComponent<Collider2D>();
                if (col == null)
                {
                    continue;
                }
                if (col.OverlapPoint(pos))
                {
                    // Only a touch in its Began phase makes a candidate; any overlapping touch
                    // still sends OnInputOver.
                    if (test.phase == TouchPhase.Began)
                    {   //判定碰撞成功的物件丟進待觸發清單中，等待排序
                        touchSucsses = true;
                        HitSort_Touch.Add(new touchEvent(test.fingerId, t));
                    }
                    t.OnInputOver();
                }
            }
        }

        //觸發窗格中最先觸發物件
        if (touchSucsses)
        {
            // Candidates from all fingers compete for one front object. A candidate replaces the
            // current front when its TouchLayer is higher, or otherwise when its z is smaller.
            // Candidates sharing the front's transform are kept in ThesameLayer_Touch, which is
            // cleared whenever the front changes. For example, A (layer 1, z 0) followed by B
            // (layer 2, z 5) makes B the front by layer.
            touchEvent frontObj = HitSort_Touch[0];
            for (int j = 1; j < HitSort_Touch.Count; j++)
            {
                bool change = false;
                //找到同一層的也順便觸發
                if (HitSort_Touch[j].target.transform == frontObj.target.transform)
                {
                    ThesameLayer_Touch.Add(HitSort_Touch[j]);
                }
                else
                if (HitSort_Touch[j].target.TouchLayer > frontObj.target.TouchLayer)
                {   //層級優先
                    change = true;
                }
                else
                if (HitSort_Touch[j].target.transform.position.z <
                    frontObj.target.transform.position.z)
                {   //z軸優先
                    change = true;
                }
                //遍歷特化的最優先對象
                if (change)
                {
                    frontObj = HitSort_Touch[j];
                    ThesameLayer_Touch.Clear();
                }
            }
            frontObj.target.OnInputDown();
            // New entries are added after the per-touch loop, so a pressed object first gets
            // OnInputStay on the next frame, not on its press frame.
            touchTargets.Add(frontObj);
            for (int i = 0; i < ThesameLayer_Touch.Count; i++)
            {
                ThesameLayer_Touch[i].target.OnInputDown();
                touchTargets.Add(ThesameLayer_Touch[i]);
            }
        }

        // Entries are removed only now, so the loop above never shifts touchTargets while indexing
        // into it.
        for (int i = 0; i < touchEventDel.Count; i++)
        {
            touchTargets.Remove(touchEventDel[i]);
        }
        return touchSucsses;
    }

    //滑鼠版
    bool UpdateGameColliderMouse()
    {
        bool touchSucsses = false;

        TouchableObjectDel.Clear();
        HitSort_Mouse.Clear();
        ThesameLayer_Mouse.Clear();

        // Hit-testing runs only while the left button is held, and candidates form only on the
        // frame it goes down.
        if (Input.GetMouseButton(0))
        {   //用滑鼠偵測是否有觸發遊戲中物件
            var pos = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            for (int j = 0; j < TouchObjects.Count; j++)
            {
                TouchableObject t = TouchObjects[j];
                t.touchPosition = Input.mousePosition;
                Collider2D col = t.GetComponent<Collider2D>();
                if (col == null)
                {
                    continue;
                }
                if (col.OverlapPoint(pos))
                {
                    if (Input.GetMouseButtonDown(0))
                    {   //判定碰撞成功的物件丟進待觸發清單中，等待排序
                        touchSucsses = true;
                        HitSort_Mouse.Add(t);
                    }
                    t.OnInputOver();
                }
            }
        }

        // Each tracked object gets OnInputUp on the release frame and OnInputStay otherwise. New
        // presses are added after this loop, so they are not sent OnInputStay on their press
        // frame.
        for (int j = 0; j < mouseTargets.Count; j++)
        {   //看是否是觸發物件中的點
            TouchableObject touchTarget = mouseTargets[j];

            // An entry whose object was destroyed compares equal to null and is skipped, though it
            // stays in the list.
            if (touchTarget == null) { continue; }

            touchTarget.touchPosition = Input.mousePosition;
            //觸發物件中就對該物件做處裡
            if (Input.GetMouseButtonUp(0))
            {   //結束觸控
                touchTarget.OnInputUp();
                TouchableObjectDel.Add(touchTarget);
            }
            else
            {   //保持觸控中
                touchTarget.OnInputStay();
            }
        }

        //觸發窗格中最先觸發物件
        if (touchSucsses)
        {
            TouchableObject frontObj = HitSort_Mouse[0];
            for (int j = 1; j < HitSort_Mouse.Count; j++)
            {
                bool change = false;
                //找到同一層的也順便觸發
                if (HitSort_Mouse[j].transform == frontObj.transform)
                {
                    ThesameLayer_Mouse.Add(HitSort_Mouse[j]);
                }
                if (HitSort_Mouse[j].TouchLayer > frontObj.TouchLayer)
                {   //層級優先
                    change = true;
                }
                else
                if (HitSort_Mouse[j].transform.position.z <
                    frontObj.transform.position.z)
                {   //z軸優先
                    change = true;
                }
                //遍歷特化的最優先對象
                if (change)
                {
                    frontObj = HitSort_Mouse[j];
                    ThesameLayer_Mouse.Clear();
                }
            }
            frontObj.OnInputDown();
            mouseTargets.Add(frontObj);
            for (int i = 0; i < ThesameLayer_Mouse.Count; i++)
            {
                ThesameLayer_Mouse[i].OnInputDown();
                mouseTargets.Add(ThesameLayer_Mouse[i]);
            }
        }

        for (int i = 0; i < TouchableObjectDel.Count; i++)
        {
            mouseTargets.Remove(TouchableObjectDel[i]);
        }
        return touchSucsses;
    }

    /// <summary>強制拖曳指定的觸發物件，用在部分例外的情況</summary>
    public static void ForciblyDrag(TouchableObject obj)
    {   //如果是手機版且觸碰中
        // Ties the object to the first touch's finger id, so it is released when that finger
        // lifts. With no touch and no held button, nothing happens.
        if (isMobile && Input.touchCount > 0)
        {   //將拖曳中的目標丟進清單中
            obj.OnInputDown();
            main.touchTargets.Add(new touchEvent(Input.GetTouch(0).fingerId, obj));
        }
        else if (Input.GetMouseButton(0))
        {   //將拖曳中的目標丟進清單中
            obj.OnInputDown();
            main.mouseTargets.Add(obj);
        }
    }
    /// <summary>描述觸發與對象的資料</summary>
    public class touchEvent
    {
        /// <summary>
        /// Finger id of the touch that began the press; the mouse path does not use this class.
        /// </summary>
        public int touchID;
        public TouchableObject target;

        public touchEvent(int _touchid, TouchableObject _target)
        {
            touchID = _touchid;
            target = _target;
        }
    }
}
