/*
 * Drives the stage camera. Each Update, track eases toward a target chosen by game state, Clamp
 * keeps the view inside the stage, and StageScene.Locate flags the layers to be moved. Start
 * stores the static main and disables the component, so nothing moves until SetEnable(true). The
 * other static helpers jump, look at a target or shake, and all but SetEnable and Shake need main
 * to be set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageCamera : MonoBehaviour {

    public static StageCamera main;
    /// <summary>
    /// Looked up with GetComponent on every access.
    /// </summary>
    public static Camera Cam { get { return main.GetComponent<Camera>(); } }
    public StageScene stage;
    /// <summary>
    /// While true, Clamp shifts the vertical band up by 1.
    /// </summary>
    public static bool isTitle = true;

    public Vector3 offset = new Vector3(0, 0, 0);
    private Allys _allys;
    Allys allys { get { if (_allys == null) _allys = FindObjectOfType<Allys>(); return _allys; } }
    /// <summary>
    /// Seconds spent with no look target, counted only while Update runs; LookAt resets it.
    /// </summary>
    public static float NoneLook;

    Transform LookTarget = null;

    void Start()
    {
        main = this;
        SetEnable(false);
    }

    void Update()
    {
        track();
        Clamp();
        if (LookTarget == null)
        {
            NoneLook += Time.deltaTime;
        }
    }
    public static void SetEnable(bool enable)
    {
        if (main != null)
            main.enabled = enable;
    }
    public static void Shake(float time, float scale)
    {
        if (main != null)
            main.StartCoroutine(main.DoShake(time, scale));
    }
    /// <summary>
    /// 藉由當前的畫面高度由新設置鏡頭位置到關卡起點
    /// </summary>
    public static void SetToStart()
    {
        Vector3 pos = main.transform.position;
        if (Game.isFlip)
        {
            // When flipped, the start is the far end, with the right edge at GameLength; the
            // non-flipped start uses y 4.5 instead of 2.
            Vector3 newPost = new Vector3(Game.GameLength - ViewInfo.ScreenWorldSize.x / 2 , 2f, pos.z);
            main.transform.position = newPost;
        }
        else
            main.transform.position = new Vector3(ViewInfo.ScreenWorldSize.x / 2, 4.5f, pos.z);
        // track eases only part of the way and calls Locate; Clamp then pulls the camera inside
        // the bounds.
        main.track();
        main.Clamp();
    }

    void track()
    {
        if (allys.isAllDead)
            return;        
        //如果是逃跑中
        Vector3 target = allys.Focus;
        // While fleeing, the target stays on the allies' focus.
        if (GameFleeProcess.isFlee)
        {
            
        }else if (GameAdvance.isFighting) // 如果目前是戰鬥時
        {
            Vector3 EnemyFocus = GameAdvance.EnemyFocus;
            // An x of 0 is treated as no enemy focus; allies at 10 and enemies at 20 aim at 15.
            if (EnemyFocus.x != 0)
            {
                target = (target + EnemyFocus) / 2;
            }
        }
        else //目前是探索關卡時
        {
            float flip = Game.isFlip ? -1 : 1;
            // While exploring, the camera leads by a quarter screen in the direction of travel: 4
            // units for a 16-wide view, to the left when flipped.
            target += Vector3.right * (ViewInfo.ScreenWorldSize.x / 4) * flip;
        }

        if (LookTarget != null)
        {
            // A look target overrides every state-based target.
            target = LookTarget.position;
        }
        target.z = transform.position.z;
        // Moves deltaTime × 3.5 of the remaining distance, about 6% per frame at 60 fps.
        transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * 3.5f);
        if (stage != null)
        {
            stage.Locate();
        }
    }

    public static void MoveTo(Vector2 Pos)
    {
        // Height is reset to 4.5, and only x comes from Pos.
        main.transform.position = new Vector3(Pos.x , 4.5f , main.transform.position.z);
        main.Clamp();
        if (main.stage)
        {
            main.stage.Locate();
        }
    }

    public static void LookAt(Transform trs)
    {
        main.LookTarget = trs;
        NoneLook = 0;
    }
    public static void ClearLookAt()
    {
        main.LookTarget = null;
    }
    public static void LookAt(Transform trs,float time)
    {
        main.StartCoroutine(main.LookAt_Time(trs, time));
    }
    public static Vector2 GetWolrdPosByViewport(Vector2 port)
    {
        return Cam.ViewportToWorldPoint(port);
    }

    #region private
    IEnumerator LookAt_Time(Transform trs, float time)
    {
        StageCamera.LookAt(trs);
        // Counts scaled time, so the look holds while timeScale is 0.
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            yield return 0;
        }
        StageCamera.ClearLookAt();
    }

    void Clamp()
    {
        Vector2 WorldSize_ortho = ViewInfo.ScreenWorldSize;

        Vector3 pos = transform.position;
        // Keeps the camera half a view from each edge: a stage 40 wide with a 16-wide view allows
        // x from 8 to 32.
        float xmax = stage.size.x - WorldSize_ortho.x / 2;
        float xmin = WorldSize_ortho.x / 2;
        float ymax = stage.size.y - WorldSize_ortho.y / 2;
        float ymin = WorldSize_ortho.y / 2;
        if (isTitle)
        {
            ymax += 1;
            ymin += 1;
        }
        pos.x = Mathf.Clamp(pos.x, xmin, xmax);
        pos.y = Mathf.Clamp(pos.y, ymin, ymax);

        transform.position = pos;
    }
    #endregion
    #region TIMER
    IEnumerator DoShake(float time,float scale)
    {
        // Shrink is capped at 50% of the size.
        scale = Mathf.Min(scale, 0.5f);
        Camera cam = Cam;
        float initSize = 4.5f;
        for (float i = 0; i < time; i += Time.unscaledDeltaTime)
        {
            // Alternates frames between 4.5 and a smaller size whose shrink fades out. For
            // example, scale 0.4 starts at 0.6 × 4.5 = 2.7. Unscaled time lets the shake run
            // during a pause, and the size always ends at 4.5.
            if (initSize != cam.orthographicSize)
            {
                cam.orthographicSize = initSize;//還原
            }
            else
            {
                float val = (1f - ((1f - i / time) * scale));
                cam.orthographicSize = initSize * val;
            }
            yield return 0;
        }
        cam.orthographicSize = initSize;
    }
    #endregion
}
