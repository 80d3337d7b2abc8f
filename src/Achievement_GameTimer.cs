/*
 * Counts real time in seconds, unaffected by timeScale, while the static flag is on. UpdateTimer
 * reports the rounded total and then resets the count.
 */
using UnityEngine;

public class Achievement_GameTimer : MonoBehaviour {
    static bool isPlay = false;
    static float TimeCount;
    public static void PlayTimer()
    {
        isPlay = true;
    }
    public static void UpdateTimer()
    {
        InformationCollectionSystem.Collection("PalyTime",Mathf.RoundToInt(TimeCount));
        TimeCount = 0;
    }
    void Update()
    {
        if(isPlay)
        {
            TimeCount += Time.unscaledDeltaTime;
        }
    }
}
