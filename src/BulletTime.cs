/*
 * Keeps named slow-motion requests and sets Time.timeScale to the smallest of them, never above 1;
 * with no requests the scale goes back to 1. SetHitSlow adds a short request under one key, and a
 * coroutine removes it after 0.2 seconds of unscaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletTime : MonoBehaviour
{
    static BulletTime main;
    void Awake()
    {
        main = this;
    }
    public static float NormalTime
    {
        get { return Time.unscaledDeltaTime; }
    }

    static Dictionary<string, float> dic = new Dictionary<string, float>();
    public static void SetValue(string key, float timeScale)
    {
        dic[key] = timeScale;
        SetTime();
    }

    public static void Cancel(string key)
    {
        if (dic.ContainsKey(key)){
            dic.Remove(key);
            SetTime();
        }
    }
	public static void CancelAll(){
		slowTimeCount=0;
		dic.Clear();
		SetTime();
	}
    static Coroutine SlowTimeCoroutine;
	static float SlowTime;
    
    private static float slowTimeCount = 0;
   
    /// <summary>
    /// Calling this again during a slow only restarts the 0.2 second countdown; the coroutine
    /// already running is reused.
    /// </summary>
    public static void SetHitSlow()
    {
        slowTimeCount = 0.2f;
        if (SlowTimeCoroutine == null) {
            SlowTimeCoroutine = main.StartCoroutine(main.SlowTimeCoro());
        }
        
    }
    IEnumerator SlowTimeCoro()
    {
        SetValue("HitSlow", 0.075f);
        while (slowTimeCount > 0) {

            yield return 0;
            slowTimeCount -= Time.unscaledDeltaTime;
        }
        Cancel("HitSlow");
        SlowTimeCoroutine = null;

    }


    /// <summary>
    /// Example: entries 0.5 and 0.075 give a time scale of 0.075.
    /// </summary>
    static void SetTime()
    {
        float t = 1;
        foreach (float a in dic.Values) {
            t = Mathf.Min(t, a);
        }
        Time.timeScale = t;
    }
}
