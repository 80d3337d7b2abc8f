/*
 * Controls scene ambient light. SetColor stores the base color, and any number of keyed dark
 * requests halve it until every key is cancelled. The timed variant runs as a coroutine on the
 * instance registered in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageLighting : MonoBehaviour {
    private static StageLighting main;
    private static Color CurrentLight = Color.white;

    public static bool isCloseLight = false;

    public static void SetColor(Color c)
    {
        // When the stage light setting is off, neither the base color nor the ambient light
        // changes.
        if (!GameSetting.stageLight)
            return;
        // Called while dark keys exist, this applies the full color at once. Halving returns only
        // when a new key is added.
        RenderSettings.ambientSkyColor = CurrentLight = c;
    }

    private static List<string> DarkKeys = new List<string>();
    
    public static void SetDark(string key)
    {
        if (!DarkKeys.Contains(key))
        {
            DarkKeys.Add(key);
            // A duplicate key is ignored, so the light is never halved twice.
            RenderSettings.ambientSkyColor = CurrentLight*0.5f;
        }
    }
    public static void SetDark(string key, float time)
    {
        // If the key is already dark, no second timer starts and the duration is not extended.
        if (!DarkKeys.Contains(key))
            main.StartCoroutine(main.DarkTimer(key, time));
    }
    public static void CancleDark(string key)
    {
        DarkKeys.Remove(key);
        // The base light comes back only when the last key is removed.
        if (DarkKeys.Count == 0)
        {
            RenderSettings.ambientSkyColor = CurrentLight;
        }
    }

    public static void CancelAllDark()
    {
        DarkKeys.Clear();
        RenderSettings.ambientSkyColor = CurrentLight;
    }
    private void Start()
    {
        main = this;
    }

    IEnumerator DarkTimer(string key, float time)
    {
        SetDark(key);
        for (float i = 0; i < time; i += Time.deltaTime)
            yield return 0;
        CancleDark(key);
    }
}
