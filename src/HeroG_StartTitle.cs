/*
 * Runs the animated title-screen background. NextStage builds a map from a randomly chosen
 * MapStyle, loads the team and, after a 1 s fade, starts ForwardEvent. ForwardEvent reschedules
 * itself with Invoke and pushes the party right each time. MoveTo turns each step into delayed
 * per-unit orders in forwardCmd, which Update polls every frame. When the lead unit nears the
 * stage end, the scene fades and is rebuilt. CloseTitle cancels pending invokes and clears
 * everything.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HeroG_StartTitle : MonoBehaviour {
    /// <summary>
    /// This is a delayed move order. Its countdown advances only when isTimesUp is read, so
    /// ForwardUpdate's per-frame polling is what drives it.
    /// </summary>
    public class UnitForward
    {
        public AllyUnit unit;
        public float time;
        public Vector3 pos;
        public UnitForward(AllyUnit u, float t, Vector3 p)
        {
            unit = u;
            time = t;
            pos  = p;
        }

        /// <summary>
        /// Each read subtracts one frame's deltaTime. At zero or below it issues the move, which
        /// dead units skip, and returns true so the caller can drop the order.
        /// </summary>
        public bool isTimesUp
        {
            get
            {
                time -= Time.deltaTime;
                if (time <= 0)
                {
                    if ( unit.isDead == false )
                    {
                        unit.Move(pos,
                             UnityEngine.Random.Range(0.15f, 0.55f), 0.35f);
                    }

                    return true;
                }
                return false;
            }
        }
    }

    public string[] MapStyleFilePath;
    public MapCreater MapSys;

    /// <summary>
    /// This value is passed to MapSys.Create as the stage length, and it is also the x limit in
    /// ForwardEvent. With the default of 70, the loop restarts once allys.First.x reaches 66.
    /// </summary>
    public float StageLengeh = 70;

    public Camera MoveCamera;

    private float ForwardEventTime = 0.75f;
    private float ForwardSpeed     = 2.5f;

    private float MoveTime = 0.35f;

    public Image Narration;

    Vector3 CamInit;


    List<UnitForward> forwardCmd = new List<UnitForward>();

    public GameObject canvas;
    public Allys allys;

    public GameObject UI;
    public GameObject UICamera;
    

    /// <summary>
    /// Init does the same as Play, except that it neither activates this object nor shows UI.
    /// </summary>
    public void Init()
    {
        StageCamera.SetEnable(true);
        NextStage();

        Music.Play("MainTitle", 0);

        StageCamera.isTitle = true;
    }

    public void Play()
    {
        gameObject.SetActive(true);
        StageCamera.SetEnable(true);

        NextStage();
        
        Music.Play("MainTitle", 0);

        UI.SetActive(true);
        StageCamera.isTitle = true;
    }

    public void CloseCanvas()
    {
        canvas.SetActive(false);
    }

    public void HideUI()
    {
        UI.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {
        if ( forwardCmd.Count <= 0)
        {
            return;
        }
        ForwardUpdate();
	}


    /// <summary>
    /// Each call either moves the party target ForwardSpeed * ForwardEventTime = 1.875 units right
    /// of allys.First, or fades and schedules NextStage. NextStage then restarts this loop 1 s
    /// later.
    /// </summary>
    void ForwardEvent()
    {
        if ( allys.First.x >= StageLengeh - 4 )
        {
            ScreenEffect.FadeIn(1.0f);
            Invoke("NextStage", 1.0f);
        }
        else
        {
            var pos = allys.First + Vector3.right * ForwardSpeed * ForwardEventTime;
            pos.y = 2;

            MoveTo(pos);
            Invoke("ForwardEvent", ForwardEventTime);
        }
    }


    void MoveTo( Vector3 pos )
    {
        // With the defaults, time = 0.75 - 0.35 = 0.4, so the delays drawn below fall between 0.08
        // and 0.4 s. Every order therefore fires before the next ForwardEvent at 0.75 s.
        var time = ForwardEventTime - MoveTime;


        // This discards orders left over from the previous step that have not fired yet.
        forwardCmd.Clear();

        pos.z = 0;

        // Units are laid out in a row. The first unit starts 5 back, and each later unit sits a
        // further areaSize / Allys.Units.Count to the left and 0.3 forward, so the row spans about
        // a quarter of the screen width.
        var areaSize = ViewInfo.ScreenWorldSize.x / 4;
        var offset = Vector3.back * 5;
        var width = Vector3.left * (areaSize / Allys.Units.Count);

        foreach (var team in allys)
        {
            foreach (var unit in team)
            {
                // Dead or disabled units get no order and do not advance offset, so the units that
                // remain close ranks.
                if (unit.isDead || unit.enabled == false )
                {
                    continue;
                }

                var t = UnityEngine.Random.Range((time * 0.2f), time);
                {
                    var p = pos + offset;
                    forwardCmd.Add(new UnitForward(unit, t, p));
                }

                offset += width + Vector3.forward*0.3f;
            }
        }
    }


    void ForwardUpdate()
    {
        // Finished orders are collected first, because removing from forwardCmd inside its own
        // foreach would break the enumeration.
        var rmList = new List<UnitForward>();

        foreach( var cmd in  forwardCmd )
        {
            if (cmd.isTimesUp)
            {
                rmList.Add(cmd);
            }
        }

        foreach( var rm in rmList )
        {
            forwardCmd.Remove(rm);
        }
    }

    void NextStage()
    {
        ClearScene();

        AssetUnloadManager.UnloadAll();

        // The int overload of Random.Range excludes its upper bound, so any path can be picked. An
        // empty MapStyleFilePath makes the array access throw.
        var index = UnityEngine.Random.Range(0, MapStyleFilePath.Length);

        var mapStyle
            = (MapStyle)Resources.Load(MapStyleFilePath[index],
                                            typeof(MapStyle));

        MapSys.Create(mapStyle, StageLengeh);

        allys.LoadTeam();

        StageCamera.SetToStart();

        ScreenEffect.FadeOut(1.0f);
        Invoke("ForwardEvent", 1.0f);
    }

    public void ClearScene()
    {
        allys.Clear();

        MapSys.Clear();
        forwardCmd.Clear();
    }

    public void CloseTitle()
    {
        StageCamera.SetEnable(false);
        StageCamera.isTitle = false;
        gameObject.SetActive(false);

        // This stops a pending ForwardEvent or NextStage, so the loop cannot rebuild the scene
        // after the title closes.
        CancelInvoke();
        ClearScene();
    }
}
