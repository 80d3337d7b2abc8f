/*
 * A home-screen guide character that follows the camera and talks about nearby buildings. While
 * enabled, CheckState loops forever and on each pass picks one action and waits for it: back away
 * left during a drama or beginner guide, talk about a focused building it did not just talk about,
 * walk toward that building, walk toward the camera, or idle for a second. LateUpdate keeps it
 * within a margin of the view and hides its renderers during a drama once it is off screen.
 * Tapping it skips the current line or plays the next line of a cycling list, with a half-second
 * cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeGuide : TouchableObject
{
    [System.Serializable]
    public class GuideBuild
    {
        public string BuildName;
        public Transform Build;
        public List<int> Talks;
    }
    public Animator Ani;
    public Projection pj;
    public Camera cam;
    public List<GuideBuild> Builds;
    public List<int> TalkLs;
    int currentTalk;
    public float MoveTime = 0.5F;
    public float MoveStepPort = 0.9F;
    public float MoveSpeed = 4;
    /// <summary>
    /// Each building line lasts this long, and its bubble is given 0.25 s less.
    /// </summary>
    float MaxTalkTime = 3.5F;
    bool isHide;
    float talkTime;
    bool isTalkStart;
    Home home { get { return Home.main; } }
    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(CheckState());
        // Clearing the last-talked building lets the guide talk about the same building again
        // after it is re-enabled.
        pevTalk = null;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        Ani.Stop();
    }
    IEnumerator CheckState()
    {
        while (true)
        {
            Vector2 camPos = cam.transform.position;
            GuideBuild FocusBuild = null;
            foreach (GuideBuild b in Builds)
            {
                // Only horizontal distance counts; the first building within 1 unit of the
                // camera's x becomes the focus.
                float buildDis = Mathf.Abs(camPos.x - b.Build.position.x);
                if (buildDis < 1)
                {
                    FocusBuild = b;
                    break;
                }
            }
            if(DramaSystem.isPlayng||UI_BeginnerGuide.isPlayBeginnerGuide)
            {
                // Targets a point 25 units left of the camera; each MoveTo covers only one step,
                // so repeated passes keep it moving away.
                yield return StartCoroutine(MoveTo(camPos + Vector2.left * 25));
            }
            else if (FocusBuild != null && FocusBuild != pevTalk && Vector2.Distance(base.transform.position, FocusBuild.Build.position) < 3 && home.isTouchable)
            {
                // Talks only when it is within 3 units of the focused building, that building
                // differs from the last one talked about, and home accepts touches.
                yield return StartCoroutine(Talk(FocusBuild));
            }
            else  if(FocusBuild!=null&&Vector2.Distance(base.transform.position, FocusBuild.Build.position) > 3)
            {
                // Beyond 3 units it steps toward the building; at exactly 3 units this branch is
                // skipped and the camera-distance check is used.
                yield return StartCoroutine(MoveTo(FocusBuild.Build.position));
            }
            else if (Vector2.Distance(base.transform.position, camPos) > 6)
            {
                yield return StartCoroutine(MoveTo(camPos));
            }
            else
                yield return StartCoroutine(Idle());
        }
    }
    GuideBuild pevTalk;
    GameTalkBubbleSub currentTalkSub;
    bool TaklCd;
    IEnumerator Talk(GuideBuild build)
    {
        // Recorded before the lines play so that CheckState does not start the same building
        // again.
        pevTalk = build;
        foreach (int schidx in build.Talks)
        {
            isTalkStart = true;
            Motion("attack", 0.5F);
            ClearTalk();
            Vector3 viewport = cam.WorldToViewportPoint(transform.position) + Vector3.up * 0.4F;
            currentTalkSub = GameTalkBubble.Play(Language.GetText(schidx), 250, transform.position + Vector3.up, viewport, MaxTalkTime - 0.25F, this.transform);
            talkTime = 0;
            while (talkTime < MaxTalkTime)
            {
                yield return 0;
                // If home stops accepting touches, the current line ends at once and its bubble
                // fades.
                if (!home.isTouchable)
                {
                    talkTime = MaxTalkTime;
                    currentTalkSub.FadeOut();
                }
                talkTime += Time.deltaTime;
            }
            isTalkStart = false;
            // The remaining lines are skipped once the camera is more than 3 units away
            // horizontally, a drama is playing, or touches are blocked.
            if (Mathf.Abs(cam.transform.position.x - build.Build.position.x) > 3 ||DramaSystem.isPlayng || !home.isTouchable)
                break;
        }
    }
    IEnumerator MoveTo(Vector3 pos)
    {
        Motion("move",MoveTime);
        // Direction is horizontal only; each call moves a fixed MoveSpeed*MoveTime, e.g. 4*0.5 = 2
        // units, over 90% of MoveTime, and then waits for the full MoveTime.
        Vector3 Target = pos - transform.position;
        Target.z = Target.y = 0;
        Target.Normalize();
        Target = transform.position + Target * (MoveSpeed * MoveTime);
        pj.Move(Target, false, MoveTime*MoveStepPort,true);
        float timer = 0;
        while (timer < MoveTime)
        {
            yield return 0;
            timer += Time.deltaTime;
        }
    }

    IEnumerator Idle()
    {
        Motion("idle", 1F);
        float timer = 0;
        while (timer < 1F)
        {
            yield return 0;
            timer += Time.deltaTime;
        }
    }

    void Motion(string motion,float time)
    {
        Ani.CrossFade(motion, 0.05F);
        // Speed is set so the clip fits the given time: a time of 0.5 gives 1/0.5*1.1 = 2.2.
        Ani.speed =1/time*1.1F;
    }

    void LateUpdate()
    {
        // Clamps x between 20% past the left edge and 20% past the right edge of the viewport, so
        // the guide can stand just off screen.
        float left = StageCamera.GetWolrdPosByViewport(Vector2.left * 0.2F).x;
        float right = StageCamera.GetWolrdPosByViewport(Vector2.right * 1.2F).x;
        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(pos.x, left, right);
        transform.position = pos;
        if (DramaSystem.isPlayng && !isHide)
        {
            // During a drama the renderers are turned off once x leaves the visible 0–1 viewport
            // range; they come back when the drama ends.
            bool overleft = pos.x < StageCamera.GetWolrdPosByViewport(Vector2.zero).x;
            bool overRight = pos.x > StageCamera.GetWolrdPosByViewport(Vector2.right).x;
            if(overleft||overRight)
            {
                isHide = true;
                foreach (Renderer r in GetComponentsInChildren<Renderer>())
                    r.enabled = false;
            }
        }
        else if(!DramaSystem.isPlayng && isHide)
        {
            isHide = false;
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
                r.enabled = true;
        }
    }

    public override void OnInputDown()
    {
        if (!home.isTouchable) return;
        if (TaklCd) return;
        if (isTalkStart)
        {
            // A tap during a building talk ends the current line at once.
            talkTime = MaxTalkTime;
        }
        else
        {
            ClearTalk();
            Motion("move", 0.5F);
            Vector3 viewport = cam.WorldToViewportPoint(transform.position) + Vector3.up * 0.4F;
            currentTalkSub = GameTalkBubble.Play(Language.GetText(TalkLs[currentTalk]), 250, transform.position + Vector3.up, viewport, 3, this.transform);
            // The tap-line index wraps back to 0 after the last line.
            currentTalk++;
            if (currentTalk >= TalkLs.Count)
                currentTalk = 0;
        }
        // The cooldown runs on unscaled time, so pausing does not lengthen it.
        StartCoroutine(TalkCD_Coro());
    }
    IEnumerator TalkCD_Coro()
    {
        TaklCd = true;
        float p = 0;
        while(p<0.5F)
        {
            yield return 0;
            p += Time.unscaledDeltaTime;
        }
        TaklCd = false;
    }

    void ClearTalk()
    {
        if (currentTalkSub != null)
            currentTalkSub.FadeOut();
    }
}
