/*
 * Shows achievement names one at a time in a popup. Display queues an item and starts PlayAch only
 * while the popup camera is off, so the camera's enabled state marks whether a popup is running.
 * PlayAch scales the panel up over 0.2 s, holds it for 2 s, scales it down over 0.2 s, waits 0.5
 * s, and then turns the camera, canvas and scaler off. It uses unscaled time, so it still runs
 * when Time.timeScale is 0. The static PlayMsg goes through the last instance that ran Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementDisplay : MonoBehaviour {

    static AchievementDisplay Main;
    public RectTransform RectTarget;
    public Text NameTarget;
    public Camera Cmr;
    public Canvas canvas;
    List<Data_Achievement> Queue = new List<Data_Achievement>();
    void Awake()
    {
        Main = this;
    }

    public static void PlayMsg(Data_Achievement ach)
    {
        Main.Display(ach);
    }

    public void Display(Data_Achievement ach)
    {
        Queue.Add(ach);
        // While a popup is playing, new items wait in Queue until the running coroutine finishes
        // and restarts itself.
        if (Cmr.enabled == false)
        {
            StartCoroutine(PlayAch());
        }
    }

    System.Collections.IEnumerator PlayAch()
    {
        var canvasScaler = canvas.GetComponent<CanvasScaler>();
        Cmr.enabled = canvas.enabled = canvasScaler.enabled = true;
        RectTarget.gameObject.SetActive(true);

        Data_Achievement data = Queue[0];
        Queue.RemoveAt(0);
        NameTarget.text = data.AchievementName;

        for (float i = 0; i < 0.2f; )
        {
            RectTarget.localScale = Vector3.one * (i / 0.2f);
            yield return 0;
            i += Time.unscaledDeltaTime;
        }
        RectTarget.localScale = Vector3.one;
        for (float i = 0; i < 2; )
        {
            yield return 0;
            i += Time.unscaledDeltaTime;
        }
        for (float i = 0; i < 0.2f; )
        {
            RectTarget.localScale = Vector3.one * (1 - (i / 0.2f));
            yield return 0;
            i += Time.unscaledDeltaTime;
        }
        RectTarget.localScale = Vector3.zero;
        for (float i = 0; i < 0.5f; )
        {
            yield return 0;
            i += Time.unscaledDeltaTime;
        }

        canvasScaler = canvas.GetComponent<CanvasScaler>();
        Cmr.enabled = canvas.enabled = canvasScaler.enabled = false;
        RectTarget.gameObject.SetActive(false);

        if (Queue.Count > 0)
        {
            // StartCoroutine runs the new pass at once up to its first yield, so the camera is on
            // again before any other Display call can see it off.
            StartCoroutine(PlayAch());
        }
    }
}
