/*
 * Base for actions a GameAI state runs. Play stores the input value and starts a coroutine that
 * first waits StartTimeScale of the given time, measured in the AI's scaled DiffTime. It then
 * calls the overridable Action with the rest of the time. Stopping or disabling the action before
 * Action runs calls OnActionForciblyStop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏AI执行的动作
/// </summary>
public class GameAIAction : MonoBehaviour
{
    /// <summary>
    /// Example: time 2 with StartTimeScale 1 leaves 0, so Action receives this floor instead.
    /// </summary>
    static float MinTime = 0.0001f;//动作持续时间不能小于0
    private bool _isPlaying;
    public bool isPlaying { get { return _isPlaying; } }
    public GameAISensor AssignSensor;

    public void Play(float time, GameAI ai, GameAISensorResult sensor, float inputValue)
    {
        ValueScale = inputValue;
        StartCoroutine(DoAction(time, ai, sensor));
    }

    public float StartTimeScale = 0;

    public void Stop()
    {
        StopAllCoroutines();
        if (_isPlaying)
        {
            _isPlaying = false;
            OnActionForciblyStop();
        }
    }

    private GameAISensorResult _Sensor;
    /// <summary>
    /// An assigned sensor's current data takes precedence over the result passed to Play.
    /// </summary>
    protected GameAISensorResult Sensor
    {
        get
        {
            if (AssignSensor != null)
            {
                return AssignSensor.SensorData;
            }
            else return _Sensor;
        }
    }
    IEnumerator DoAction(float time, GameAI ai, GameAISensorResult sensor)
    {
        _Sensor = sensor;
        _isPlaying = true;

        float count = 0;
        // Example: time 2 with StartTimeScale 0.25 waits 0.5 AI seconds, then Action receives 1.5.
        while (count < time * StartTimeScale)
        {
            yield return 0;
            count += ai.DiffTime;
        }
        Action(ai, Mathf.Max(time * (1 - StartTimeScale), MinTime));
        // Cleared as soon as Action returns, so a later Stop does not report a forced stop for a
        // finished action.
        _isPlaying = false;
    }
    protected virtual void OnDisable()
    {
        if (_isPlaying)
        {
            _isPlaying = false;
            OnActionForciblyStop();
        }
    }

    protected float ValueScale = 1;
    protected virtual void Action(GameAI ai, float time) { }

    //当被强制停止
    public virtual void OnActionForciblyStop()
    {

    }
    public virtual bool Check()
    {
        return true;
    }

}
