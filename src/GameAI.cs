/*
 * Drives a unit's behaviour through child GameAIState components. Play waits until scaled time
 * flows, loads the states and sorts them by priority, stops them, and starts one picked by
 * NextState. States report back through OnStateEnd and OnChangeState, which either chain to a
 * linked NextState or pick again. OnForcedEvent lets hits, timeouts or other events interrupt with
 * matching states. AI time flows through DiffTime, which multiplies frame time by this AI's scale,
 * the global AITimeScale and any temporary multipliers added with TSAAdd. A small string-keyed
 * store holds per-AI numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GameAI核心模块
/// </summary>
public class GameAI : MonoBehaviour
{
    /// <summary>
    /// When false, DiffTime returns 0 and OnForcedEvent returns at once.
    /// </summary>
    public static bool isPlayGameAI = true;
    public static float AITimeScale = 1;//AI时间流速 全局参数
    /// <summary>
    /// Seconds before SurvivalTimeCoro ends the unit; Play starts that timer only when this is
    /// above 0.
    /// </summary>
    public float SurvivalTime;
    [System.NonSerialized]
    public GameAIState CurrentState;  //AI的当前状态

    public bool Pause;   //暂停AI
    public bool isStealth;

    public List<string> Tags;//标签管理
    [System.Serializable]
    public class HitTagDoForcedEvent
    {
        public AttributeLabels HitTag;
        public string ForcedEvent;
    }
    /// <summary>
    /// In OnGetHit, every entry whose tag the hit carries fires its event, so one hit can trigger
    /// several forced events.
    /// </summary>
    public List<HitTagDoForcedEvent> HitTagForced = new List<HitTagDoForcedEvent>();

    //AI数据
    [System.Serializable]
    public class GameAIValue
    {
        public string Key;
        public float Value;
        public GameAIValue(string k) { Key = k; }
    }
    public List<GameAIValue> AIValues = new List<GameAIValue>();

    public float TimeScale = 1; //AI时间膨胀系数
    /// <summary>
    /// An entry is either timed, with time counting down in Update, or owned by obj; Update removes
    /// it only once obj is gone and its time has run out.
    /// </summary>
    public class TimeScaleAdditive
    {
        public float time;
        public float scale;
        public MonoBehaviour obj;
        public TimeScaleAdditive(float t, float s) { time = t; scale = s; }
        public TimeScaleAdditive(MonoBehaviour o, float s) { obj = o; scale = s; }
    }
    List<TimeScaleAdditive> TimeScaleAdditives = new List<TimeScaleAdditive>();
    /// <summary>
    /// Returns the text "null" when the unit has no value object.
    /// </summary>
    public string Group { get { GameUnitValue v = Values; return v != null ? v.Group : "null"; } }

    List<GameAIState> StateList = new List<GameAIState>();
    /// <summary>
    /// Reused for every pick and cleared before each use.
    /// </summary>
    WeightDice<GameAIState> dice = new WeightDice<GameAIState>();

    private TargetableObject _Unit;
    public TargetableObject Unit
    {
        get
        {
            if (_Unit == null) { _Unit = this.GetComponent<TargetableObject>(); }
            return _Unit;
        }
    }
    [System.NonSerialized]
    public TargetableObject Proxy;

    /// <summary>
    /// Example: TimeScale 1, AITimeScale 0.5 and one additive of 2 give 1; adding another additive
    /// of 0 gives 0 and freezes the AI. Pause forces 0 regardless.
    /// </summary>
    public float CompressionTimeScale
    {
        get
        {
            if (Pause) { return 0; }

            float CompressionTimeScale = TimeScale * AITimeScale;
            //此为临时加速度，是动态值，仅在Update中修改
            for (int i = 0; i < TimeScaleAdditives.Count; i++)
            {
                CompressionTimeScale *= TimeScaleAdditives[i].scale;
            }
            return CompressionTimeScale;
        }
    }
    //*************AI模块

    IEnumerator SurvivalTimeCoro()
    {
        float f = 0f;
        while (f < SurvivalTime)
        {
            // Counts raw Time.deltaTime rather than DiffTime, so AI time scaling does not stretch
            // the survival timer; it only pauses while a drama plays.
            if (!DramaSystem.isPlayng) { f += Time.deltaTime; }
            yield return 0;
        }

        // The check is for the exact type, so a subclass of EnemyUnit gets the forced "Die" event
        // instead of Kill.
        if (Unit.GetType() == typeof(EnemyUnit)) { ((EnemyUnit)Unit).Kill(); }
        else { OnForcedEvent("Die"); }//给物件（逻辑节点）的一个强制死亡事件
    }

    public GameUnitValue Values
    {
        get
        {
            if (Unit != null)
            {
                return Unit.Value;
            }
            return null;
        }
    }

    public float DiffTime
    {
        get
        {
            if (!isPlayGameAI) { return 0; }
            else if (Pause) { return 0; }
            else return Time.deltaTime * CompressionTimeScale;
        }
    }

    public bool isDead
    {
        get
        {
            // Unity's overloaded null check makes a destroyed component report not dead instead of
            // throwing.
            if (this == null) { return false; }
            return Unit.isDead;
        }
    }

    public void Play()
    {
        // An inactive or disabled object cannot start coroutines, so nothing happens.
        if (!isActiveAndEnabled) { return; }
        StartCoroutine(DoPlay());
        if (SurvivalTime > 0) { StartCoroutine(SurvivalTimeCoro()); }
    }

    public Animator MainAnimator;

    IEnumerator DoPlay()
    {
        // Waits while the AI is paused or its scale is zero, so states load only once time moves.
        while (DiffTime <= 0) { yield return 0; }
        LoadState();
        // Stops every state before picking one, so no state from an earlier run keeps going.
        Stop();
        PlayNext();
    }

    public void Stop()
    {
        for (int i = 0; i < States.Count; i++) { States[i].Stop(); }
    }

    //********************状态********************
    private List<GameAIState> States = new List<GameAIState>();


    //之AI的位置
    public Vector2 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    //标准的移动方法，跳可以有跳跃的移动
    public Projection pj;
    public void Move(Vector2 pos, float jump, float time)
    {
        pj.Move(pos, true, time, true);
    }

    public void OnGetHit(HitInfo hit)
    {
        // Kept so states can read the latest hit, whether or not it caused damage.
        TheCurrentDamageHit = hit;
        for (int i = 0; i < HitTagForced.Count; i++)
        {
            if (hit.ContainTag(HitTagForced[i].HitTag))
            {
                OnForcedEvent(HitTagForced[i].ForcedEvent);
            }
        }
    }
    public bool TestMode;
    public bool DebugMode;
    protected HitInfo TheCurrentDamageHit;  //上次造成的伤害（不一定产生）

    /******载入GameAI组件，并初始化状态*******/
    public void LoadState()
    {
        // Includes this object and its children; inactive children are left out by
        // GetComponentsInChildren's default.
        States = new List<GameAIState>(this.GetComponentsInChildren<GameAIState>());
        //权重排序
        StatesSort(States);
        for (int i = 0; i < States.Count; i++)
        {
            GameAIState s = States[i];
            s.Load();
        }
        // GameAIValueSet components receive the unit's values after all states have loaded.
        foreach (var comp in this.GetComponentsInChildren<GameAIValueSet>())
        {
            comp.Set(Values);
        }
    }

    /// <summary>
    /// Insertion sort by descending Priority that shifts only on strictly lower priority, so equal
    /// priorities keep component order. Example: [1,3,3,2] becomes [3,3,2,1], with the two 3s in
    /// their original order.
    /// </summary>
    void StatesSort(List<GameAIState> data)
    {
        int i, j, len;
        len = data.Count;
        for (i = 1; i < len; i++)
        {
            GameAIState backup = data[i];
            j = i - 1;

            //优先级降序
            while ((j >= 0) && (data[j].Priority < backup.Priority))
            {
                data[j + 1] = data[j];
                j--;
            }
            data[j + 1] = backup;
        }
    }

    void PlayNext()
    {
        // A dead AI never starts another state.
        if (isDead) { return; }
        GameAIState state = NextState();
        if (state != null)
        {
            state.Play(this);
        }
    }
    /// <summary>
    /// Polls each frame until GameAdvance.isForward, then starts a freshly picked state.
    /// </summary>
    IEnumerator WaitGameAdvance()
    {
        while (!GameAdvance.isForward) { yield return 0; }
        NextState().Play(this);
    }

    /// <summary>
    /// Additional-layer states never drive the chain, and end states halt it. Otherwise a linked
    /// NextState plays with inputValue if its Check passes, and a fresh pick is made if it fails or
    /// there is no link.
    /// </summary>
    public void OnStateEnd(GameAIState state, float inputValue)
    {
        if (state.isAdditionalLayers) { return; } //高层混合
        if (!state.isEndState)   //如果是结尾状态，进入死循环，此AI停止工作
        {
            if (state.NextState != null)
            {
                if (state.NextState.Check(this)) { state.NextState.Play(this, inputValue); }
                else { PlayNext(); }
            }
            else { PlayNext(); }
        }
    }
    public void OnChangeState(GameAIState state)
    {
        // Layer states run alongside the base state, so CurrentState keeps pointing at the base
        // one.
        if (!state.isAdditionalLayers) { CurrentState = state; }
    }

    //** 强制事件模块 **
    public void OnForcedEvent(string E)
    {
        OnForcedEvent(E, 1);
    }

    /// <summary>
    /// Matches by GameObject name and sets both bounds on every match, which fixes the duration of
    /// each such state.
    /// </summary>
    public void SetStateTime(string stageName, float time)
    {
        foreach (var state in GetComponentsInChildren<GameAIState>())
        {
            if (stageName == state.name) { state.TimeMax = state.TimeMin = time; }
        }
    }

    /// <summary>
    /// Picks among states whose ForcedEvent equals E, skipping once-played ones and those below the
    /// current state's priority. Only the highest priority among states passing Check survives, and
    /// the winner is then drawn by weight.
    /// </summary>
    public void OnForcedEvent(string E, float InputValue)
    {
        if (!isPlayGameAI) { return; }
        StateList.Clear();
        int MaxPriority = 0;
        int currentPriority = CurrentState == null ? 0 : CurrentState.Priority;
        for (int i = 0; i < States.Count; i++)
        {
            GameAIState state = States[i];
            if (state.Once && state.isPlayed) { continue; }
            if (state.ForcedEvent != E) { continue; }
            // Example: with current priority 2 and passing candidates at 1, 2 and 3, the 1 is
            // skipped here and the 3 then replaces the 2 in the pool.
            if (state.Priority < currentPriority) { continue; }
            // MaxPriority starts at 0, so states with negative priority are never chosen. Because
            // States is sorted descending, lower states skip their Check call.
            if (state.Priority >= MaxPriority)
            {
                if (state.Check(this))
                {
                    if (state.Priority > MaxPriority)
                    {
                        StateList.Clear();
                        MaxPriority = state.Priority;
                    }
                    StateList.Add(state);
                }
            }
        }
        if (StateList.Count > 0)
        {
            dice.Clear();
            for (int i = 0; i < StateList.Count; i++)
            {
                GameAIState state = StateList[i];
                // The floor of 0.1 keeps zero- or negative-weight states drawable.
                dice.Add(state, Mathf.Max(0.1f, state.Weight));
            }
            GameAIState nextState = dice.Cast();

            if (!nextState.isAdditionalLayers)  //混合层状态，会影响当前状态
            {
                // A base state replaces the current one, which is stopped first; a layer state
                // leaves it running.
                if (CurrentState != null) { CurrentState.Stop(); }
            }
            nextState.Play(this, InputValue);
        }
    }

    /// <summary>
    /// Same selection as OnForcedEvent but with no event filter and no current-priority floor.
    /// Returns null when no state passes Check.
    /// </summary>
    GameAIState NextState()
    {
        StateList.Clear();
        int MaxPriority = 0;
        for (int i = 0; i < States.Count; i++)
        {
            GameAIState state = States[i];
            if (state.Once && state.isPlayed) { continue; }
            if (state.isPassive) { continue; }  //被动状态由自动调用
            if (state.Priority >= MaxPriority)
            {
                if (state.Check(this))
                {
                    if (state.Priority > MaxPriority)
                    {
                        StateList.Clear();
                        MaxPriority = state.Priority;
                    }
                    StateList.Add(state);
                }
            }
        }
        if (StateList.Count > 0)
        {
            dice.Clear();
            for (int i = 0; i < StateList.Count; i++)
            {
                GameAIState state = StateList[i];
                dice.Add(state, Mathf.Max(0.1f, state.Weight));
            }
            return dice.Cast();
        }
        return null;
    }

    /**********时间膨胀模块*********/
    void Update()
    {
        // The i-- keeps the loop index correct after a removal.
        for (int i = 0; i < TimeScaleAdditives.Count; i++)
        {
            TimeScaleAdditive v = TimeScaleAdditives[i];
            if (v.obj == null && v.time <= 0)
            {
                TimeScaleAdditives.RemoveAt(i);
                i--;
            }
            else
            {
                // Object-owned entries also count down but stay as long as obj lives.
                v.time -= Time.deltaTime;
            }
        }
    }

    //加入一个临时动态膨胀
    public void TSAAdd(float scale, MonoBehaviour obj)
    {
        // An object that is already present only gets its scale replaced and returns early, so the
        // freeze handling below runs only for newly added objects.
        for (int i = 0; i < TimeScaleAdditives.Count; i++)//若已有对象，重设
        {
            if (TimeScaleAdditives[i].obj == obj)
            {
                TimeScaleAdditives[i].scale = scale;
                return;
            }
        }
        TimeScaleAdditives.Add(new TimeScaleAdditive(obj, scale));//添加新对象

        // On a zero combined scale, the current state is stopped, the animator is reset to idle
        // and a new state is picked, which then waits for time to move again.
        if (CompressionTimeScale == 0)       //膨胀系数=0，冻结整体时间
        {
            if (CurrentState != null) { CurrentState.Stop(); }
            if (MainAnimator != null)
            {
                MainAnimator.speed = 1;
                MainAnimator.StopPlayback();
                MainAnimator.Play("idle");
                MainAnimator.speed = 1;
            }
            if (!isDead) { PlayNext(); }
            // Zero-gravity units get -9.8 gravity while frozen, and isUngravityUnit marks that so
            // TSARemove or RemoveAllTSA can restore the zero.
            if (pj != null)
            {
                //解除重力，以防止跳步时候的悬空
                if (pj.Gravity.Gravity.y == 0) { pj.Gravity.Gravity.y = -9.8f; isUngravityUnit = true; }
                pj.CancelForce();
            }
        }
    }
    /// <summary>
    /// True only while TSAAdd has forced gravity onto a zero-gravity unit.
    /// </summary>
    bool isUngravityUnit;

    //移除一个临时动态膨胀
    public void TSARemove(MonoBehaviour obj)
    {
        // Removes every entry owned by obj, not just the first.
        for (int i = 0; i < TimeScaleAdditives.Count; i++)
        {
            if (TimeScaleAdditives[i].obj == obj)
            {
                TimeScaleAdditives.RemoveAt(i);
                i--;
            }
        }

        // Gravity is restored only once the combined scale is back above zero; if another freeze
        // remains, the forced gravity stays.
        if (CompressionTimeScale > 0)
        {
            if (pj != null)
            {
                if (isUngravityUnit) { pj.Gravity.Gravity.y = 0; isUngravityUnit = false; }
            }
        }
    }

    public void RemoveAllTSA()
    {
        TimeScaleAdditives.Clear();

        if (CompressionTimeScale > 0)
        {
            if (pj != null)
            {
                if (isUngravityUnit) { pj.Gravity.Gravity.y = 0; isUngravityUnit = false; }
            }
        }
    }

    /// <summary>
    /// Unlike RemoveAllTSA, this leaves any forced gravity in place.
    /// </summary>
    public void ClearTemporarilyTimeScale()
    {
        TimeScaleAdditives.Clear();

    }

    /************AI数据模块*************/
    public void SetValue(string key, float val, string op)
    {
        // A missing key is created at 0, so "+" and "-" on a new key start from 0. Any other op,
        // including null, assigns. Example: SetValue("k", 5, "-") on a missing key stores -5.
        GameAIValue v = null;
        for (int i = 0; i < AIValues.Count; i++)
        {
            if (AIValues[i].Key == key)
            {
                v = AIValues[i];
                break;
            }
        }
        if (v == null)
        {
            v = new GameAIValue(key);
            AIValues.Add(v);
        }
        switch (op)
        {
            case "+":
                v.Value += val;
                break;
            case "-":
                v.Value -= val;
                break;
            default:
                v.Value = val;
                break;
        }
    }

    /// <summary>
    /// A missing key reads as 0, which cannot be told apart from a stored 0.
    /// </summary>
    public float GetValue(string key)
    {
        for (int i = 0; i < AIValues.Count; i++)
        {
            if (AIValues[i].Key == key) { return AIValues[i].Value; }
        }
        return 0;
    }

}
