/*
 * Runs a timing minigame in which groups of symbols fall along a lane and are judged on press and
 * release. AddSymbolGroup clones a group's entries into the queue with a shared
 * FallingSymbolRespond. PlayGroup turns them into FallingSymbol objects spaced by Tempo and Speed,
 * and Update then handles input, movement and removal each frame while _isPlay is set. Judged hits
 * add points to the respond's Score against its MaxScore. CheckGroupEnd waits for the lane to
 * empty, shows a result card and calls Stop, which fires the end event. The static main,
 * GroupRespond, _isPlay and playTimeScale are shared with other code, and main is assigned in
 * Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FallingSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; the static SetFallingCard and Cancel go through it.
    /// </summary>
    public static FallingSystem main;
    /// <summary>
    /// Tempo and Speed are overwritten from each group's NoteSpaceTime and ReactionTime in
    /// AddSymbolGroup; Tempo / Speed is the spacing unit used by the Create methods.
    /// </summary>
    public float Tempo = 0.5f, Speed = 1f, Rate = 0.5f;
    public int MaxLinkLength = 3;
    public Direction2D Direction;
    public FallingScore ScoreInfo;
    /// <summary>
    /// Used both as the BulletTime value while a group plays and as a factor in the respond's
    /// EndTime.
    /// </summary>
    private float SlowTimeScale = 0.025f;
    public FallingSymbolSkin SymbolBase;
    public FallingSymbolLink Link, Link_Long;
    public FallingSymbolHit HitEffect;
    public RectTransform BtnDown;
    public RectTransform Prospective;
    public RectTransform HitArea;
    /// <summary>
    /// Finger id of the one touch being tracked on mobile, or -1 when none is held.
    /// </summary>
    private int DownTouchID = -1;
    public Effect_SkillPower_Card[] Cards;
    public GameObject UIRoot;
    public Effect_SkillPower_Text EffectText;

    /// <summary>
    /// Live symbols in creation order; FallingUpdate removes them, and HeadIsPerfect reads index 0.
    /// </summary>
    private List<FallingSymbol> symbols = new List<FallingSymbol>();
    private List<FallingSymbolLink> links = new List<FallingSymbolLink>();
    /// <summary>
    /// Entries waiting for PlayGroup, which spawns them all and empties this list.
    /// </summary>
    private List<FallingSymbolQueue> queue = new List<FallingSymbolQueue>();
    public static Vector3 HitOffset;
    static bool _isPlay = false;
    bool Touchable = true;
    /// <summary>
    /// BeginnerGuide2 sets this to 0, and CheckGroupEnd does not finish while it stays 0.
    /// BeginnerGuidPlayTimeStart puts it back to 1.
    /// </summary>
    public static float playTimeScale = 1f;
    public static bool isPlay { get { return _isPlay; } }
    bool TeachMode = false;
    public FallingSymbolGroup TeachModeGroup;
    public FallingSymbolGroup TeachModeGroupLong;
    /// <summary>
    /// Link head that was last judged a success; releasing on a tail only counts while this is that
    /// tail's head.
    /// </summary>
    FallingSymbol HitSymbol;
    /// <summary>
    /// Spawns the teaching long-note group into the running round and shows guide step 8.
    /// </summary>
    void BeginnerGuide1()
    {
        TeachAdditional();
        UI_BeginnerGuide.Play(8);
    }
    /// <summary>
    /// Freezes play time, sets the group score to 1 and moves the guide to step 9. It runs when a
    /// link tail gets any result but Perfect in teach mode.
    /// </summary>
    void BeginnerGuide2()
    {
        playTimeScale = 0f;
        FallingSystem.GroupRespond.Score = 1f;
        UI_BeginnerGuide.Stop();
        UI_BeginnerGuide.Play(9);
    }
    public void BeginnerGuidPlayTimeStart()
    {
        FallingSystem.playTimeScale = 1f;
        BeginnerGuide1();

    }
    public void SetTeachMode(bool isTeachMode)
    {
        TeachMode = isTeachMode;
    }
    /// <summary>
    /// Uses the same 0.8–0.85 Perfect window as DoSymbolEvent, but only for the first symbol in the
    /// list; an empty lane gives false.
    /// </summary>
    public bool HeadIsPerfect
    {
        get
        {
            if (symbols.Count > 0)
            {
                return symbols[0].TimeValue >= 0.8f && symbols[0].TimeValue <= 0.85f;
            }
            return false;
        }
    }
    /// <summary>
    /// Removal scratch lists, refilled each frame so symbols and links are not changed while they
    /// are being iterated.
    /// </summary>
    List<FallingSymbol> DelFallingSymbol = new List<FallingSymbol>();
    List<FallingSymbolLink> DelFallingSymbolLink = new List<FallingSymbolLink>();
    /// <summary>
    /// Points per judgement added to the group's Score; in teach mode Great, Good and Bad give 0.
    /// </summary>
    [System.Serializable]
    public class FallingScore
    {
        public float Bad = 0f;
        public float Perfect = 1f;
        public float Great = 0.75f;
        public float Good = 0.25f;
        public float LongHit = 0.15f;
    }
    public void SetTouchable(bool touchable)
    {
        Touchable = touchable;
    }
    /// <summary>
    /// Registers the static instance, anchors the judgement zone for the chosen direction and moves
    /// HitArea 50 units left.
    /// </summary>
    void Start()
    {
        main = this;
        SetDirction();
        HitOffset = new Vector3(-50f, 0);
        HitArea.anchoredPosition += (Vector2)HitOffset;
    }
    public void Play()
    {
        UIRoot.SetActive(true);
    }
    public static void SetFallingCard(float power)
    {
        main.DisplayCard(power);
    }
    /// <summary>
    /// Chooses the card from the score ratio: below 0.4 the first, below 1 the second, and a full
    /// score the third. For example, 3 of 4 points gives 0.75 and the second card. Cards needs at
    /// least three entries.
    /// </summary>
    void DisplayCard(float power)
    {        
        if (power < 0.4f)
        {
            DisplayCard(Cards[0]);
        }
        else if (power < 1f)
        {
            DisplayCard(Cards[1]);
        }
        else
        {
            DisplayCard(Cards[2]);
        }
    }
    /// <summary>
    /// Plays the chosen card with the ratio of the current GroupRespond and hides all others, so
    /// GroupRespond must be set when this runs.
    /// </summary>
    void DisplayCard(Effect_SkillPower_Card card)
    {
        foreach (Effect_SkillPower_Card c in Cards)
        {
            if (card == c)
            {
                c.Play(GroupRespond.Score / GroupRespond.MaxScore, GroupRespond);
                continue;
            }
            c.Hide();
        }
    }
    void HideAllCard()
    {
        foreach (Effect_SkillPower_Card c in Cards)
        {
            c.Hide();
        }
    }
    /// <summary>
    /// Spawns every queued entry, adding each returned span to Delay so later entries start further
    /// back and arrive later. LinkTail entries are skipped because CreateLink builds both ends from
    /// the head entry, using the head's symbol for both. For example, with Tempo 0.5 and Speed 1 a
    /// Single of length 1 returns 0.5, so the next entry starts 0.5 further back.
    /// </summary>
    void PlayGroup(GameUnitValue val)
    {        
        BulletTime.SetValue("Falling", SlowTimeScale);
        StageLighting.SetDark("Falling");
        UIRoot.SetActive(true);
        float Delay = 0f;
        foreach(var sym in queue)
        {
            switch(sym.type)
            {
                case FallingSymbolType.Long: Delay += CreateLong(sym.symbol, sym.length, sym, Delay); break;
                case FallingSymbolType.Single: Delay += CreateOne(sym.symbol, sym, Delay); break;
                case FallingSymbolType.LinkHead:Delay += CreateLink(sym.symbol, sym.symbol, sym.length, sym, Delay);break;
                case FallingSymbolType.LinkTail: break;
            }
        }
        // The entries now live as symbols, so the list is emptied for the next group.
        queue.Clear();
        StartCoroutine(CheckGroupEnd(val));
        MsgDisplayer.Clear("HitMsg");
    }

    /// <summary>
    /// Waits until the lane is empty and play time is not frozen, then 0.35 s more. The waits count
    /// Time.unscaledDeltaTime, so they last real seconds whatever the time scale is. With a unit
    /// value it hides the lane, shows the result card for 1.4 s and hides it again; without one it
    /// goes straight to Stop.
    /// </summary>
    IEnumerator CheckGroupEnd(GameUnitValue val)
    {
        while (symbols.Count > 0 || playTimeScale == 0f)
        {
            yield return 0;
        }
        float timer = 0f;
        while (timer < 0.35f)
        {
            yield return 0;
            timer += Time.unscaledDeltaTime;
        }
        if (val != null)
        {
            UIRoot.SetActive(false);
            // GroupRespond is read here, before Stop clears it below.
            SetFallingCard(GroupRespond.Score / GroupRespond.MaxScore);
            Game.main.SkillPower.gameObject.SetActive(false);
            timer = 0f;
            while (timer < 1.4f)
            {
                yield return 0;
                timer += Time.unscaledDeltaTime;
            }
            HideAllCard();
        }
        Stop(val);
    }
    public static void Cancel()
    {
        // Stopping coroutines first keeps a pending CheckGroupEnd from calling Stop and firing the
        // end event later.
        main.StopAllCoroutines();
        if (GroupRespond != null)
        {
            // The round ends without its end event, so what OnFallingStart turned off comes back
            // here, and the lane and result cards that CheckGroupEnd would have hidden go too.
            ManaSystem.SetActive(true);
            SkillSystem.SetViewable(true);
            GameInfo.SetViewable(true);
            ViewTouch.isTouchable = true;
            Game.main.SkillPower.gameObject.SetActive(false);
            main.UIRoot.SetActive(false);
            main.HideAllCard();
        }
        GroupRespond = null;
        // Clear empties symbols before it calls InputUp, so that release finds nothing to judge
        // even though GroupRespond is already null.
        main.Clear();
        BulletTime.Cancel("Falling");
        StageLighting.CancleDark("Falling");
        _isPlay = false;
    }

    // Ends the round without firing the pending group's end event (there is no value to send).
    public void Stop()
    {
        GroupRespond = null;
        Stop(null);
    }
    /// <summary>
    /// Fires OnFallingEnd at most once per group, since GroupRespond is cleared right after. Live
    /// symbols and links are left in place, unlike Cancel, which calls Clear.
    /// </summary>
    public void Stop(GameUnitValue val)
    {        
        // Cancels any Invoke calls still pending on this component.
        CancelInvoke();
        if (GroupRespond != null)
        {
            OnFallingEnd.Main(GroupRespond, val);
            GroupRespond = null;
        }
        _isPlay = false;
        BulletTime.Cancel("Falling");
        StageLighting.CancleDark("Falling");
        UIRoot.SetActive(false);
    }
    /// <summary>
    /// Destroys link objects, deletes symbols and empties all three lists, then releases the button
    /// so the pressed state is hidden. The release judges nothing because symbols is already empty.
    /// </summary>
    public void Clear()
    {
        foreach (FallingSymbolLink link in links)
        {
            Destroy(link.gameObject);
        }
        foreach (FallingSymbol sym in symbols)
        {
            sym.Del();
        }
        symbols.Clear();
        links.Clear();
        queue.Clear();
        InputUp();
        DownTouchID = -1;
    }
    public FallingSymbolRespond AddSymbolGroup(string Group, GameUnitValue val, Data_Skill skill)
    {
        // Resolves the group by name through FallingSymbolGroup.GetGroup.
        return AddSymbolGroup(FallingSymbolGroup.GetGroup(Group), val, skill);
    }
    /// <summary>
    /// Respond of the most recently started group; Hit reads it for the effect text, so it must be
    /// set while symbols can be judged.
    /// </summary>
    public static FallingSymbolRespond GroupRespond;
    public FallingSymbolRespond AddSymbolGroup(FallingSymbolGroup Group, GameUnitValue val, Data_Skill skill)
    {
        return AddSymbolGroup(Group, false, val, skill, null, string.Empty);
    }
    /// <summary>
    /// Message-driven start with no unit or skill; isFirst is true, so the entries go ahead of
    /// anything already queued.
    /// </summary>
    public FallingSymbolRespond AddSymbolGroup(FallingSymbolGroup Group, GameObject MsgObj, string SendMsg)
    {
        return AddSymbolGroup(Group, true, null, null, MsgObj, SendMsg);
    }

    public FallingSymbolRespond AddSymbolGroup(FallingSymbolGroup Group, bool isFirst, GameUnitValue val, Data_Skill skill)
    {
        return AddSymbolGroup(Group, isFirst, val, skill, null, string.Empty);
    }
    /// <summary>
    /// Builds the respond and clones every group entry onto it, so hits score to this group. It
    /// totals MaxScore as 2 for a link head (head and tail each score), 1 for a Single and length ×
    /// Tempo for a Long; two Singles and one link give 4. It then spawns the queue, publishes
    /// GroupRespond and raises the start event.
    /// </summary>
    public FallingSymbolRespond AddSymbolGroup(FallingSymbolGroup Group, bool isFirst, GameUnitValue val, Data_Skill skill, GameObject eventObj, string eventStr)
    {
        // Teach mode ignores the requested group and plays TeachModeGroup.
        if(TeachMode) Group = TeachModeGroup;
        // Set before the loop because both the Long MaxScore and PlayGroup's spacing use them.
        Speed = Group.ReactionTime;
        Tempo = Group.NoteSpaceTime;
        float length = Group.Length;
        FallingSymbolRespond respond = new FallingSymbolRespond();
        respond.Group = Group;
        respond.skill = skill;
        respond.SendMsgObj = eventObj;
        respond.SendMsg = eventStr;
        List<FallingSymbolQueue> newQueue = new List<FallingSymbolQueue>();
        foreach (FallingSymbolQueue q in Group.SymbolLs())
        {
            var q2 = q.Clone();
            q2.respond = respond;
            if (isFirst)
                newQueue.Add(q2);
            else
                queue.Add(q2);
            switch (q.type)
            {
                case FallingSymbolType.LinkHead: respond.MaxScore += 2; break;
                case FallingSymbolType.Single: respond.MaxScore++; break;
                // For example, length 4 at Tempo 0.5 adds 2.
                case FallingSymbolType.Long: respond.MaxScore += q.length * Tempo; break;                
            }
        }
        if(TeachMode)
        {
            // Teach mode replaces the total with a fixed 3.
            respond.MaxScore = 3f; 
        }
        // For example, Tempo 0.5, length 8 and Speed 1 give 0.5 × 8 × 0.025 + 0.4 = 0.5.
        respond.EndTime = Tempo * length * SlowTimeScale + Speed * .4f;
        if (isFirst)
        {
            foreach (FallingSymbolQueue sym in queue)
            {
                newQueue.Add(sym);
            }
            queue = newQueue;
        }
        // PlayGroup spawns the symbols before GroupRespond is set; Hit, which reads it, only runs
        // from Update after this method returns.
        PlayGroup(val);
        HideAllCard(); // 隐藏技能展示结果
        GroupRespond = respond;
        EffectText.UpdateValue(0f, GroupRespond);
        OnFallingStart.Main(respond, val);
        _isPlay = true;
        return respond;
    }
    /// <summary>
    /// Spawns TeachModeGroupLong straight into the lane without the queue, tying each entry to the
    /// current GroupRespond and leaving MaxScore unchanged. Delay starts at 0, as for a fresh
    /// group.
    /// </summary>
    void TeachAdditional()
    {
        float Delay = 0f;
        foreach (var sym in TeachModeGroupLong.SymbolLs())
        {
            var q2 = sym.Clone();
            q2.respond = GroupRespond;
            switch (q2.type)
            {
                case FallingSymbolType.Long: Delay += CreateLong(q2.symbol, q2.length, q2, Delay); break;
                case FallingSymbolType.Single: Delay += CreateOne(q2.symbol, q2, Delay); break;
                case FallingSymbolType.LinkHead: Delay += CreateLink(q2.symbol, q2.symbol, q2.length, q2, Delay); break;
                case FallingSymbolType.LinkTail: break;
            }
        }
    }
    /// <summary>
    /// Input is handled before movement, so a press is judged on positions from the previous frame.
    /// </summary>
    void Update()
    {
        if (!_isPlay)
            return;
        InputUpdate();
        FallingUpdate();
        LinkUpdate();
    }
    /// <summary>
    /// Desktop uses the left mouse button. On mobile only one finger is followed: the first touch
    /// that begins while none is held becomes tracked, and its end or cancel releases it. Other
    /// fingers are ignored.
    /// </summary>
    void InputUpdate()
    {
        if (!Touchable) return;
        if (!ViewTouch.isMobile)
        {
            if (Input.GetMouseButtonDown(0))
            {
                InputDown();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                InputUp();
            }
        }
        else
        {
            for (int i = 0; i < Input.touches.Length; ++i)
            {
                Touch touch = Input.touches[i];
                if (touch.fingerId == DownTouchID)
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        InputUp();
                        DownTouchID = -1;
                    }
                }
                else if (DownTouchID == -1 && touch.phase == TouchPhase.Began)
                {
                    InputDown();
                    DownTouchID = touch.fingerId;
                }
            }
        }
    }

    void InputDown()
    {
        // BtnDown shows the pressed state.
        BtnDown.gameObject.SetActive(true);
        DoSymbolEvent(true);
    }
    void InputUp()
    {
        BtnDown.gameObject.SetActive(false);
        DoSymbolEvent(false);
    }

    /// <summary>
    /// Picks the symbol nearest the judgement point. A press judges anything but a link tail, and a
    /// release judges only a link tail.
    /// </summary>
    void DoSymbolEvent(bool isDown)
    {
        if (symbols.Count <= 0) return;
        FallingSymbol symbol = ProspectiveSymbol;
        if (symbol == null) return;
        if (isDown)
            DoSymbolEventDown(symbol);
        else
            DoSymbolEventUp(symbol);
    }
    void DoSymbolEventUp(FallingSymbol symbol)
    {
        // Release only counts for a tail whose head was just hit successfully; any other judgement
        // in between resets HitSymbol to null.
        if (symbol.Type != FallingSymbolType.LinkTail) return;
        if (symbol.LinkSymbol != HitSymbol)
        {
            return;
        }
        DoSymbolEvent(symbol);
    }
    void DoSymbolEventDown(FallingSymbol symbol)
    {
        if (symbol.Type == FallingSymbolType.LinkTail) return;
        DoSymbolEvent(symbol);
    }
    /// <summary>
    /// TimeValue is judged against the 0.825 centre: Perfect within 0.8–0.85, Great within
    /// 0.75–0.9, Good within 0.7–0.95, otherwise Bad; 0.87 gives Great. A Long scores LongHit while
    /// its head is past 0.7 and its tail (TimeValue minus Long) is not past 0.95.
    /// </summary>
    void DoSymbolEvent(FallingSymbol symbol)
    {

        string HitInfo = "Bad";
        HitSymbol = null;
        if (symbol.Type == FallingSymbolType.Long)
        {
            if (symbol.TimeValue >= 0.7f && symbol.TimeValue - symbol.Long <= 0.95f)
            {
                HitInfo = "LongHit";
            }
        }
        else if (symbol.TimeValue >= 0.8f && symbol.TimeValue <= 0.85f)
        {
            HitInfo = "Perfect";
        }
        else if (symbol.TimeValue >= 0.75f && symbol.TimeValue <= 0.9f)
        {
            HitInfo = "Great";
        }
        else if (symbol.TimeValue >= 0.7f && symbol.TimeValue <= 0.95f)
        {
            HitInfo = "Good";
        }
        if (HitInfo == "LongHit")
        {
            symbol.OnLongHit();
        }
        else if (HitInfo == "Bad")
        {
            // A Bad press on a Long leaves it in the lane so it can be pressed again; a Bad link
            // head also ends its tail.
            if (symbol.Type != FallingSymbolType.Long)
            {
                symbol.EndSymbol(false);
                if (symbol.Type == FallingSymbolType.LinkHead)
                {
                    symbol.LinkSymbol.EndSymbol(false);
                }
            }
        }
        else
        {
            // A successful head is remembered so that releasing on its tail can be judged.
            if (symbol.Type == FallingSymbolType.LinkHead)
            {
                HitSymbol = symbol;
            }
            symbol.EndSymbol(true);
        }
        Hit(symbol, HitInfo);
    }
    /// <summary>
    /// Shows the message, marks the symbol hit, plays the effect and sound, and turns the judgement
    /// into points added to the symbol's group. Miss gives 0 points, yet OnHit still receives the
    /// score of 0.
    /// </summary>
    void Hit(FallingSymbol symbol, string HitInfo)
    {
        symbol.SymbolEvent.PlayHitMsg(HitInfo);
        symbol.isHit = true;
        if (symbol.Type == FallingSymbolType.Long)
        {
            // Long hits place the effect at a fixed fraction of the view width chosen by
            // direction, not at the symbol.
            var rt = HitEffect.GetComponent<RectTransform>();
            if (Direction == Direction2D.LeftToRight)
            {
                HitEffect.Create(rt.anchoredPosition + Vector2.right * 0.175f * ViewInfo.UiViewScale.x);
            }
            else
            {
                HitEffect.Create(rt.anchoredPosition + Vector2.right * 0.825f * ViewInfo.UiViewScale.x);
            }
        }
        else if (HitInfo != "Miss")
        {
            HitEffect.Create(symbol.transform.anchoredPosition);
        }
        float score = 0f;
        switch (HitInfo)
        {
            case "Perfect":
                symbol.SymbolEvent.OnPerfect();
                score = ScoreInfo.Perfect;
                Sound.Play(symbol.SymbolEvent.Sound_Perfect); break;
            case "Great":
                symbol.SymbolEvent.OnGreat();
                score = TeachMode ? 0f : ScoreInfo.Great;
                Sound.Play(symbol.SymbolEvent.Sound_Great); break;
            case "Good":
                symbol.SymbolEvent.OnGood();
                score = TeachMode ? 0f : ScoreInfo.Good;
                Sound.Play(symbol.SymbolEvent.Sound_Good); break;
            case "Bad":
                symbol.SymbolEvent.OnBad();
                score = TeachMode ? 0f : ScoreInfo.Bad;
                Sound.Play(symbol.SymbolEvent.Sound_Bad); break;
            case "Miss":
                symbol.SymbolEvent.OnMiss();
                Sound.Play(symbol.SymbolEvent.Sound_Miss);
                break;
            case "LongHit":
                symbol.SymbolEvent.OnLongHit();
                score = ScoreInfo.LongHit;
                Sound.Play(symbol.SymbolEvent.Sound_LongHit);
                break;
        }
        if (HitInfo == "Perfect")
        {
            OnSymbolPerfect.Main(true);
            // Teach mode steps: a perfect Single starts guide step 8, and any other result on a
            // link tail, Miss included, starts step 9.
            if (TeachMode && symbol.Type == FallingSymbolType.Single)
            {
                BeginnerGuide1();
            }
        }
        else
        {
            OnSymbolPerfect.Main(false);
            if (TeachMode && symbol.Type == FallingSymbolType.LinkTail)
            {
                BeginnerGuide2();
            }
        }
        // Symbols created without a queue entry add nothing to any score.
        if (symbol.queue != null)
            symbol.queue.respond.Score += score;
        if (HitInfo == "Miss" || HitInfo == "Bad")
        {
            OnSymbolHit.Main(false);
        }
        else {
            OnSymbolHit.Main(true);
        }
        // Shows the running ratio, so 3 of 4 points shows as 0.75.
        EffectText.UpdateValue(GroupRespond.Score / GroupRespond.MaxScore, GroupRespond);
        symbol.SymbolEvent.OnHit(AllyUnit.Hero.Value, score);
    }

    /// <summary>
    /// One time in four, a linkable event becomes a link. Random.Range with ints excludes the upper
    /// bound, so the link spans 1 to MaxLinkLength − 1 steps.
    /// </summary>
    float AutoCreate()
    {
        FallingSymbolEvent data_main = FallingSymbolEvent.GetEvent();
        if (data_main.isMayLink && Random.Range(0f, 1f) < 0.25f)
        {
            FallingSymbolEvent data_additional = FallingSymbolEvent.GetEventByLink();
            return CreateLink(data_main, data_additional, Random.Range(1, MaxLinkLength), null, 0f);
        }
        else
        {
            return CreateOne(data_main, null, 0f);
        }
    }
    /// <summary>
    /// Starts at -Symbol_InitPos minus Delay and advances at 1 / Speed. Returns the entry's length
    /// times Tempo / Speed as the gap before the next entry.
    /// </summary>
    float CreateOne(FallingSymbolEvent data, FallingSymbolQueue queueObject, float Delay)
    {
        FallingSymbol sym = new FallingSymbol(data, SymbolBase, -Symbol_InitPos - Delay, 1f / Speed, FallingSymbolType.Single);
        sym.queue = queueObject;
        symbols.Add(sym);
        return (Tempo / Speed) * queueObject.length;
    }
    float CreateLink(FallingSymbolEvent dataA, FallingSymbolEvent dataB, float length, FallingSymbolQueue queueObject, float Delay)
    {
        FallingSymbolLink line = Link.Create();
        FallingSymbol symA = new FallingSymbol(dataA, SymbolBase, -Symbol_InitPos - Delay, 1f / Speed, FallingSymbolType.LinkHead);
        symA.queue = queueObject;
        // The tail starts length × Tempo / Speed behind the head. Length 2, Tempo 0.5 and Speed 1
        // put it 1.0 behind, and the return value 1.5 leaves one more step after the tail.
        FallingSymbol symB = new FallingSymbol(dataB, SymbolBase, -Symbol_InitPos - (length * (Tempo / Speed)) - Delay, 1f / Speed, FallingSymbolType.LinkTail);
        symB.queue = queueObject;
        line.SetSymbols(symA, symB);
        FallingSymbol.Link(symA, symB);
        symbols.Add(symA);
        symbols.Add(symB);
        symA.LinkLine = symB.LinkLine = line;
        links.Add(line);
        return (Tempo / Speed) * (length + 1f);
    }
    /// <summary>
    /// A Long is one symbol whose tail lags by Long, so TimeValue − Long is the tail's progress
    /// used for judging and removal.
    /// </summary>
    float CreateLong(FallingSymbolEvent data, float length, FallingSymbolQueue queueObject, float Delay)
    {
        FallingSymbolLink line = Link_Long.Create();
        FallingSymbol sym = new FallingSymbol(data, SymbolBase, -Symbol_InitPos - Delay, 1f / Speed, FallingSymbolType.Long);
        sym.queue = queueObject;
        sym.Long = length * (Tempo / Speed);
        symbols.Add(sym);
        sym.LinkLine = line;
        line.SetSymbols(sym, Direction);
        line.isLong = true;
        links.Add(line);
        return (Tempo / Speed) * (length + 1f);
    }
    /// <summary>
    /// Subtracted from every start position; the judgement centre 0.825 lies exactly 1.0 beyond it.
    /// </summary>
    const float Symbol_InitPos = 0.175f;
    /// <summary>
    /// Moves every symbol, then removes non-Long symbols that pass 1 or were ended, and Longs whose
    /// tail passes 1. Removed non-Long symbols that were never ended count as Miss, and an unended
    /// head also ends its tail. Longs are removed without a Miss.
    /// </summary>
    void FallingUpdate()
    {
        DelFallingSymbol.Clear();
        float Dir = 1f;
        if (Direction == Direction2D.LeftToRight)
        {
            Dir = -1;
        }
        for (int i = 0; i < symbols.Count; ++i)
        {
            FallingSymbol sym = symbols[i];
            sym.FallingUpdate(Dir);
            if (sym.Type == FallingSymbolType.Long)
            {
                if (sym.TimeValue - sym.Long > 1f)
                {
                    DelFallingSymbol.Add(sym);
                }
            }
            else
            {
                if (sym.TimeValue > 1f)
                {
                    DelFallingSymbol.Add(sym);
                }
                else if (sym.isEndSymbol)
                {
                    DelFallingSymbol.Add(sym);
                }
            }
        }
        for (int i = 0; i < DelFallingSymbol.Count; ++i)
        {
            FallingSymbol sym = DelFallingSymbol[i];
            if (!sym.isEndSymbol && sym.Type != FallingSymbolType.Long)
            {
                Hit(sym, "Miss");
            }
            if (!sym.isEndSymbol && sym.Type == FallingSymbolType.LinkHead)
            {
                sym.LinkSymbol.EndSymbol(false);
            }
            symbols.Remove(sym);
            sym.Del();
        }
    }
    /// <summary>
    /// Drops links flagged isDel from the list without destroying them here, and repositions the
    /// rest for the current direction.
    /// </summary>
    void LinkUpdate()
    {
        DelFallingSymbolLink.Clear();
        for (int i = 0; i < links.Count; ++i)
        {
            FallingSymbolLink link = links[i];
            if (link.isDel)
            {
                DelFallingSymbolLink.Add(link);
                continue;
            }
            links[i].LocateUpdate(Direction);
        }
        for (int i = 0; i < DelFallingSymbolLink.Count; ++i)
        {
            links.Remove(DelFallingSymbolLink[i]);
        }
    }

    /// <summary>
    /// Puts the judgement zone at 0.7–0.95 of the width for LeftToRight and at 0.05–0.3 otherwise.
    /// </summary>
    void SetDirction()
    {
        if (Direction == Direction2D.LeftToRight)
        {
            Prospective.anchorMax = new Vector2(0.95f, Prospective.anchorMax.y);
            Prospective.anchorMin = new Vector2(0.7f, Prospective.anchorMin.y);
        }
        else
        {
            Prospective.anchorMax = new Vector2(0.3f, Prospective.anchorMax.y);
            Prospective.anchorMin = new Vector2(0.05f, Prospective.anchorMin.y);
        }
    }
    /// <summary>
    /// Returns the unended symbol closest to 0.825 in TimeValue, with a Long also measured by its
    /// tail, and ties keep the earlier symbol. For example, 0.78 (0.045 away) wins over 0.6; an
    /// empty or fully ended lane gives null.
    /// </summary>
    FallingSymbol ProspectiveSymbol
    {
        get
        {
            float dis = float.MaxValue;
            FallingSymbol ans = null;
            for (int i = 0; i < symbols.Count; ++i)
            {
                FallingSymbol sym = symbols[i];
                float time = sym.TimeValue;
                float dis2 = Mathf.Abs(time - 0.825f);
                if (sym.Type == FallingSymbolType.Long)
                {
                    dis2 = Mathf.Min(dis2, Mathf.Abs(sym.TimeValue - sym.Long - 0.825f));
                }
                if (!sym.isEndSymbol && dis2 < dis)
                {
                    dis = dis2;
                    ans = sym;
                }
            }
            return ans;
        }
    }
}
