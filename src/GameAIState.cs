/*
 * Represents one AI behaviour state built from child condition, sensor and action components. Load
 * must gather those children before Check or Play. Check runs the sensors, then passes the first
 * sensor result to each condition. Play notifies the AI, starts the actions for a random duration
 * and drives the animator from a coroutine until it reports the end back through OnStateEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameAIState : MonoBehaviour
{
    public string ForcedEvent = string.Empty;
    public int Priority = 0;
    public float Weight = 1;
    public string PlayAnimation = string.Empty;
	public string PlayFace = "Base";
    public bool isPassive = false;
    public bool isEndState = false;
    public float TimeMin = 1;
    public float TimeMax = 1;
    public float AnimationFade = 0.1f;
    [System.NonSerialized]
    public GameAICondition[] Conditions;
    [System.NonSerialized]
    public GameAISensor[] Sensors;
    [System.NonSerialized]
    public GameAIAction[] Actions;
	

    public bool Once;
    public bool isAdditionalLayers;
    public GameAIState NextState;
	
    public bool DebugMode = false;
    [System.NonSerialized]
    public bool isPlayed;


    /// <summary>
    /// Result of the first sensor from the last SensorSearch; null when there are no sensors or
    /// before any search.
    /// </summary>
    public GameAISensorResult Sensor;
	
	UnitSkin Skin;
    public void Play(GameAI ai)
    {
        Play(ai, 1);
    }
    public void Play(GameAI ai, float inputValue)
    {
        // An inactive or disabled state does nothing, so OnChangeState is not raised either.
        if (isActiveAndEnabled == false)
            return;
        ai.OnChangeState(this);

        isPlayed = true;
        for (int i = 0; i < Conditions.Length; i++)
        {
            Conditions[i].OnPlay();
        }
		StartCoroutine(DoPlay(ai, inputValue));
        
    }
    public void Stop()
    {
        // Cancelling the coroutine also means OnStateEnd is not called for the interrupted run.
        StopAllCoroutines();
        for (int i = 0; i < Actions.Length; i++)
        {
            Actions[i].Stop();
        }
    }
    IEnumerator DoPlay(GameAI ai, float inputValue)
    {
        float speed = -1;
        // The duration is picked once per run, and the same value is given to every action.
        float time = Random.Range(TimeMin, TimeMax);
		Animator MainAnimator = ai.MainAnimator;
		
		
		var Skin = ai.GetComponent<UnitSkin>();
		if (Skin != null)
		{
			Skin.SetFace(PlayFace);
		}
		for (int i = 0; i < Actions.Length; i++)
		{
			Actions[i].Play(time, ai, Sensor, inputValue);
		}
		//　애니메이션 셋팅
		if (MainAnimator != null)
		{
			MainAnimator.speed = 1;
		}
		
		
        // Time advances by the AI's DiffTime once per frame rather than by real time.
        for (float i = 0; i < time; i += ai.DiffTime)
        {
			float TimeScale = ai.CompressionTimeScale;
            // Animator speed is recomputed only when the compression time scale changes, and the
            // crossfade starts only for a positive scale.
            if (MainAnimator != null && PlayAnimation != string.Empty && speed != TimeScale )
            {
                speed = TimeScale;
				float length = 1 ;
                if (speed > 0)
                {
                    MainAnimator.CrossFade(PlayAnimation, AnimationFade);
                }
                // Stretches a one-unit clip over the run: time 2 at scale 1 gives 1/2 x 1.05 =
                // 0.525; scale 0 makes the ratio 0, which is clamped to 0.01 x 1.05.
                MainAnimator.speed = Mathf.Max(length / (time/speed) , 0.01f) * 1.05f;
            }
            yield return 0;
        }
		
        ai.OnStateEnd(this, inputValue);
		
		
    }
	
	
    public void Load()
    {
        Conditions = GetComponentsInChildren<GameAICondition>();
        Sensors = GetComponentsInChildren<GameAISensor>();
        Actions = GetComponentsInChildren<GameAIAction>();
    }
    public bool Check(GameAI ai)
    {
        if (SensorSearch(ai) == false)
        {
            return false;
        }
        for (int i = 0; i < Conditions.Length; i++)
        {
            var ct = Conditions[i];
            ct.Sensor = Sensor;
            if (ct.Check(ai) == false)
            {
                return false;
            }
        }
        return true;
    }
    public bool SensorSearch(GameAI ai)
    {
        Sensor = null;
        // Sensors is null until Load runs, and that counts as no detection; an empty array instead
        // passes with Sensor left null.
        if (Sensors == null)
            return false;
        for (int i = 0; i < Sensors.Length; i++)
        {
            var s = Sensors[i];
            var t = s.GetDetection(ai);
            if (Sensor == null)
            {
                Sensor = t;
            }
            // Every sensor must find its target; the first failure stops the search, leaving
            // Sensor holding the first sensor's result.
            if (t.isFindTarget == false)
                return false;
        }
        return true;
    }
}
