/*
 * Runs scripted tutorial sequences. A static call picks a child UI_BeginnerGuideEventPacka by its
 * key and waits until no other guide is playing. It then freezes the game, shows the guide root
 * and camera, and lets the package run its events one after another before everything is restored.
 * The static isPlayBeginnerGuide flag both queues new requests and tells other code that a guide
 * is active. Each _start is matched by an _end, either at the end of PlayCoro or through Stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_BeginnerGuide : UI_UPBase
{
    /// <summary>
    /// Set in Awake; the static Play and Stop go through this instance, so they need Awake to have
    /// run first.
    /// </summary>
    private static UI_BeginnerGuide main;

    public static bool isPlayBeginnerGuide;

    public StreetCamera StreetMove;

    public GameObject Root;

    public UI_BeginnerGuideTarget UIMask;

    public UI_BeginnerGuideEventPacka PlayPackagetest;

    public GameObject AnyKeyMark;

    public Camera ui_Camera;

    public GameObject ViewLock;
    private UI_BeginnerGuideEventPacka CurrentPlay;
    private bool cameraState;
    void Awake()
    {
        main = this;
    }

    public static void Play(int key)
    {
        main.PlayByKey(key);
    }

    public static void Stop()
    {
        main.StopCoro();
    }
	
    private void PlayByKey(int key)
    {
        // Only active children are searched, and the first package whose key matches runs; an
        // unknown key does nothing.
        foreach(UI_BeginnerGuideEventPacka pacack in GetComponentsInChildren<UI_BeginnerGuideEventPacka>())
        {
            if(key == pacack.key)
            {
                StartCoroutine(PlayCoro(pacack));
                break;
            }
        }
    }

    public void SetViewLock(bool isLock)
    {
        ViewLock.SetActive(isLock);
        ViewTouch.isTouchable = !isLock;
    }

    void Update()
    {
    }

    private void StopCoro()
    {
        StopAllCoroutines();

		// StopAllCoroutines halts PlayCoro, so _end is called here by hand, and the view lock is
		// lifted because the package's own unlock step will not run.
		if (CurrentPlay != null)
        {
        	CurrentPlay.Stop();
            if (ViewLock.activeSelf)
                SetViewLock(false);
        }
        _end();
    }

    IEnumerator PlayCoro(UI_BeginnerGuideEventPacka pacak)
    {
        // Waits for a running guide to finish, so a second Play queues behind it rather than
        // overlapping.
        while (isPlayBeginnerGuide)
        {
            yield return 0;
        }
        _start(pacak);
        yield return StartCoroutine(pacak.Action(this));
        _end();
    }

    private void _start(UI_BeginnerGuideEventPacka pacak)
    {
        CurrentPlay = pacak;
        // Remembered so that _end can put the camera back in the state it was in.
        cameraState = ui_Camera.gameObject.activeInHierarchy;
        ui_Camera.gameObject.SetActive(true);
        if (pacak.AddIC != string.Empty)
        {
            InformationCollectionSystem.Collection(pacak.AddIC, 1);
        }

        Root.SetActive(true);
        // With timeScale at 0, the events time themselves with unscaledDeltaTime.
        if (Game.isGameStart)
            Time.timeScale = 0;
        isPlayBeginnerGuide = true;
        isOpen = true;
        UIMask.Hide();
        StreetMove.isTouchMove = false;
        StreetMove.CancelMoveDrag();
    }

    private void _end()
    {
        StreetMove.isTouchMove = true;
        isPlayBeginnerGuide = false;

        isOpen = false;

        if (Game.isGameStart)
            Time.timeScale = 1;
        Root.SetActive(false);
        ui_Camera.gameObject.SetActive(cameraState);
        CurrentPlay = null;
    }


    /// <summary>
    /// Editor tool that renumbers every text event, inactive ones included, as
    /// "BeginGuide_&lt;key&gt;_&lt;n&gt;", counting from 1 in each package, and logs one key#text
    /// line per event. For example, package 3 with two texts gets BeginGuide_3_1 and
    /// BeginGuide_3_2.
    /// </summary>
    [ContextMenu("GetText")]
    void getText()
    {
        string allTxt = string.Empty;
        var Events = GetComponentsInChildren<UI_BeginnerGuideEventPacka>(true);
        foreach (var pacage in Events)
        {
            int count = 1;
            var txtEvents = pacage.GetComponentsInChildren<UI_BeginnerGuideEvent_DisplayText>(true);
            foreach(var txtEvt in txtEvents)
            {
                txtEvt.Key = "BeginGuide_" + pacage.key + "_" + count;
                allTxt += txtEvt.Key + "#" + txtEvt.txt.text + "\n";
                count++;
            }
        }
        Debug.Log(allTxt);
    }
}
