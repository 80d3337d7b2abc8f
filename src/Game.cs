/*
 * Runs a battle from start to exit through the single static instance main. GameStart(StageGroup)
 * applies group settings and picks the next stage, GameStart(Data_Stage) builds that stage's map,
 * enemies, traps, props and NPCs, and LoadingGame reveals it, enables AI and starts a
 * CheckGameState poll every half second. That poll calls NextStage when Advance reports the stage
 * done, or OnGameOver when all allies are dead. NextStage either ends the group through StageClear
 * and BattleEnd, or fades and runs DoNextStage, which clears per-stage systems and calls GameStart
 * again, or ExitGame once Group is null. The static flags isGameStart and isGameOver gate input,
 * pausing and game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Game : MonoBehaviour
{
    [NonSerialized]
    public Data_Stage Stage;
    public StageGroup Group;
    public Canvas[] BattleUI;
    public Canvas PauseUI;

    public static bool isGameStart;
    public static bool isGameOver;

    public Home Street;
    public Allys allys;

    public SimpleMap MiniMap;

    public GameAdvance Advance;

    public GameObject LoadingView;

    public FallingSystem fallingSys;
    public MapCreater MapSys;
    public Enemys EnemySys;
    public SkillSystem SkillSys;
    public TrapSystem TrapSys;
    public PropSystem PropSys;
    public GameNpcSystem NpcSys;

    public UIValueBar SkillPower;

    public UI_BattleEnd BattleEndView;

    public BuffSystem BuffSys;

    public static Game main;

    public static int BossLevel = 0;


    public GameObject MainMenu;
    public GameObject NextStageMenu;
    public GameObject GameLose;

    public float ForwardSpeed = 2f;
    public float ForwardEventTime = 1f;

    List<EnemyTeam> FightTeams = new List<EnemyTeam>();

    public static int StageLevel = 1;

    static StageFile CurrentStageFile;
    static int CurrentStageLevel;//某副本的当前关卡 
    static bool CurrentStageIsExpedition;

    public static BattleWinState WinState;

    GameBattleProcess[] BattleProcess;

    /// <summary>
    /// Needs Start to have run, since it reads main and the BattleProcess array.
    /// </summary>
    public static bool isAnimationPlaying
    {
        get
        {
            if (DramaSystem.isPlayng)
            {
                return true;
            }
            return main.isPlaySomething;
        }
    }

    bool isPlaySomething
    {
        get
        {
            for (int i = 0; i < BattleProcess.Length; i++)
            {
                if (BattleProcess[i].isPlaying)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static bool isFlip
    {
        get
        {
            // Returns false before Start has set main or before the first stage is assigned.
            if (main == null || main.Stage == null)
            {
                return false;
            }
            return main.Stage.isFlip;
        }
    }

    public static float GameLength
    {
        get
        {
            return main.MapSys.Length;
        }
    }

    void Start()
    {
        main = this;
        DisplayBattleUI(false);
        // Only components on this same GameObject are collected; InitBattleProcess and
        // isAnimationPlaying rely on this array.
        BattleProcess = GetComponents<GameBattleProcess>();
    }

    void InitBattleProcess()
    {
        foreach (GameBattleProcess bp in BattleProcess)
        {
            bp.Init(this);
        }
    }

    public void GameStart(StageGroup stageGroup, bool isNewLevel)
    {
        Street.SetEnable(false);
        Group = stageGroup;

        // Groups that lock UI position ignore the player's flip setting.
        bool isFlip = stageGroup.isLocK_UIPosition ? false : GameSetting.BattleUI_Flip;
        ManaSystem.SetUIFlip(isFlip);
        SkillSystem.SetUIFlip(isFlip);

        if (isNewLevel)
        {
            stageGroup.OnStageStart();

            UI_HpBar[] hps = GetComponentsInChildren<UI_HpBar>();
            foreach (UI_HpBar hp in hps)
            {
                hp.SetLagcyType(GameSetting.isLagcyHpBar);
            }
        }

        Data_Stage stage = Group.GetNextStage();
        GameStart(stage, isNewLevel);

        GameRamdomShop_Home.Hide();
    }

    List<GameObject> otherObjects = new List<GameObject>();

    public void GameStart(Data_Stage stage, bool isNewLevel)
    {
        // Stage is assigned first because the calls below read it through this object.
        Stage = stage;

        InitBattleProcess();
        allys.ResetPosition(stage);

        LoadingView.SetActive(true);

        GameAISystem.Clear();
        GameAI.isPlayGameAI = false;
        PauseUI.gameObject.SetActive(false);

        float worldLength = ViewInfo.ScreenWorldSize.x;
        // Stages shorter than one screen are stretched, and the stored Data_Stage is changed; for
        // example, a length of 12 with an 18-unit-wide view becomes 18.
        stage.Length = Mathf.Max(stage.Length, worldLength);

        // Clears the self-rescheduling CheckGameState and any pending DoNextStage or LoadSkill, so
        // only one poll loop runs after LoadingGame restarts it; LoadSkill is scheduled again
        // below, after this call.
        CancelInvoke();
        StageCamera.isTitle = false;
        StageCamera.SetToStart();
        Advance.OnNextEnd();

        SkillSystem.SkillLock = false;

        if (isNewLevel)
        {
            MainData.SaveXml();
            StatisticsBattle.StartBattle();

            ManaSystem.SetActive(true);
            AssetUnloadManager.UnloadAll();
            ManaSystem.Init();
            PlayerValue.LoadValue();
            allys.LoadTeam();
            OnSymbolHit.Reset();
            OnSymbolPerfect.Reset();

            // Reset to 0 so the increment below makes the first stage of a run 1; later stages
            // come through DoNextStage with isNewLevel false and keep counting.
            StageLevel = 0;
            BossLevel = 0;

            GameInfo.Init();

            if (Group.isLoadSkill)
            {
                Invoke("LoadSkill", 1);
            }
        }

        StageLevel++;

        GameInfo.SetLevel(StageLevel, Group.GroupType == StageGroup.StageGroupType.Hunting);

        WinState = BattleWinState.Happy;

        DramaAction_N_CreateAlly.SkillDmg = 0;

        MapSys.Create(Stage.GameMapStyle, Stage.Length);

        EnemySys.Create(Stage, Group);

        TrapSys.LoadTrap(Stage, Group);

        PropSys.LoadSupporObject(Stage, Group);

        NpcSys.LoadNpc(Stage, CurrentStageLevel);

        UI_BossHp.SetViewable(false);
        UI_DefensiveModeProgress.End();

        otherObjects = stage.GetPropObjects(Group, CurrentStageLevel);

        // Button-advanced stages wait for the next-stage menu instead of scrolling forward on
        // their own.
        if (stage.isButtonNext)
        {
            NextStageMenu.SetActive(true);
            GameAdvance.isForward = false;
        }
        else
        {
            NextStageMenu.SetActive(false);
            GameAdvance.isForward = true;
        }

        Stage.OnStageLoad();

        GameAdvance.LoadStory(stage);


        GameLose.SetActive(false);
        isGameOver = false;

        StartCoroutine(LoadingGame(Stage));
    }

    /// <summary>
    /// Waits one frame before loading AI and keeps ally AI stopped, then holds the loading view for
    /// about one second of frame time and fades in for 0.5 seconds. isGameStart is set only at the
    /// end, so Pause and OnGameOver ignore the loading period.
    /// </summary>
    IEnumerator LoadingGame(Data_Stage stage)
    {
        StageCamera.SetEnable(false);

        yield return 0;
        GameAISystem.LoadAllAI();

        foreach (AllyUnit unit in Allys.Units)
        {
            unit.AI.Stop();
        }

        foreach (AllyTeam team in Allys.Teams)
        {
            team.OnStageStart();
        }

        for (float i = 0; i < 1; i += Time.deltaTime)
        {
            yield return 0;
        }

        LoadingView.SetActive(false);
        DisplayBattleUI(true);
        allys.ResetPosition(stage);

        ScreenEffect.FadeOut(0.5f);

        for (float i = 0; i < 0.5f; i += Time.deltaTime)
        {
            yield return 0;
        }

        GameAI.isPlayGameAI = true;
        StageCamera.SetEnable(true);
        GameAdvance.Play();
        isGameStart = true;

        // Starts the half-second poll loop, which runs until CancelInvoke.
        CheckGameState();
    }

    /// <summary>
    /// Runs one second after a new run starts: the jump skill always, then the main skill for the
    /// hero if set, then each ally team's class skill.
    /// </summary>
    void LoadSkill()
    {
        Sound.Play("RuneGet");

        SkillSys.Add("Skill_Jump");

        if (MainData.Skill != null)
        {
            SkillSys.Add(MainData.Skill, AllyTeam.Hero.Value);
        }

        for (int i = 0; i < Allys.Teams.Count; i++)
        {
            if (Allys.Teams[i].ClassLink.Skill != null)
            {
                SkillSys.Add(Allys.Teams[i].ClassLink.Skill, Allys.Teams[i].Value);
            }
        }
    }

    public void NextStageGroup()
    {
        // Group may become null here; NextStage then fades and DoNextStage exits to home instead
        // of loading a stage.
        Group = Group.NextGroup;

        if (Group != null)
        {
            Music.Play(Group.Bgm, 0.2f);
        }

        NextStage();
    }

    public void OnNextStageTipDown()
    {
        // Ignored while any enemy is alive.
        if (Enemys.isAllEnemyDie)
        {
            NextStage();
        }
    }

    public void NextStage()
    {
        DisplayBattleUI(false);
        JumpSystem.Cancel();

        NextStageMenu.SetActive(false);
        // Cleared first so OnGameOver, Pause and Escape stop acting during the transition.
        isGameStart = false;

        if (Group != null && Group.isStageEnd)
        {
            StageClear();
        }
        else
        {
            ScreenEffect.FadeIn(1);

            // Delayed to match the one-second fade before the stage is torn down.
            Invoke("DoNextStage", 1);
        }

        Advance.OnNextStart();
    }

    /// <summary>
    /// Tears down everything tied to the current stage, unloads unused assets and collects garbage.
    /// It then either loads the next stage of the same group with isNewLevel false, skipping
    /// run-wide resets such as team, mana and StageLevel, or exits when no group is left.
    /// </summary>
    public void DoNextStage()
    {
        GameMonsterHpDisplaySys.Clear();

        AttackProjection.ClearAll();
        ExplosionBase.ClearAll();
        Advance.Restart();
        GameDefensiveProcess.Stop();
        MapSys.Clear();
        EnemySys.Clear();

        fallingSys.Clear();
        fallingSys.Stop();
        RuneSystem.Clear();
        FoodSystem.Clear();
        TrapSys.Clear();
        GameTalkBubble.Clear();
        GameLose.SetActive(false);
        PropSys.Clear();
        NpcSys.Clear();

        CoinSystem.Clear();
        ClearOtherObjects();
        GameFleeProcess.Clear();

        UI_BossHp.SetViewable(false);
        UI_DefensiveModeProgress.End();
        BulletTime.CancelAll();

        SkillSystem.SetViewable(true);
        ManaSystem.SetActive(true);
        Stage.OnStageEnd();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        Advance.OnNextEnd();

        if (Group != null)
        {
            GameStart(Group, false);
        }
        else
        {
            ExitGame();
        }
    }

    public void ExitGame()
    {
        // Lifts the pause time scale, menus and touch lock at once; the teardown itself runs in
        // DoExitGame.
        BulletTime.Cancel("Pause");

        PauseUI.gameObject.SetActive(false);

        GameLose.SetActive(false);

        UI_BossHp.SetViewable(false);

        StageLighting.CancleDark("Pause");

        ViewTouch.isTouchable = true;

        StartCoroutine(DoExitGame());
    }

    /// <summary>
    /// CancelInvoke stops the poll and any pending stage change. After the one-second fade,
    /// subsystems are cleared one per frame, spreading the work over frames, and the street view is
    /// enabled only after everything, including the object pool, has been cleared.
    /// </summary>
    IEnumerator DoExitGame()
    {
        CancelInvoke();

        ScreenEffect.FadeIn(1);

        isGameStart = false;

        ViewTouch.isTouchable = true;

        GameAdvance.Stop();

        GameDefensiveProcess.Stop();

        GameMonsterHpDisplaySys.Clear();

        ManaSystem.Stop();

        Stage.OnStageEnd();

        DisplayBattleUI(false);


        yield return new WaitForSeconds(1);

        MapSys.Clear();

        yield return 0;
        EnemySys.Clear();

        yield return 0;
        fallingSys.Clear();

        yield return 0;
        fallingSys.Stop();

        yield return 0;
        FightTeams.Clear();

        yield return 0;
        FoodSystem.Clear();

        yield return 0;
        RuneSystem.Clear();

        yield return 0;
        SkillSystem.Clear();

        yield return 0;
        TrapSys.Clear();

        yield return 0;
        PropSys.Clear();

        yield return 0;
        NpcSys.Clear();

        yield return 0;
        CoinSystem.Clear();

        yield return 0;
        BuffSystem.Clear();

        yield return 0;
        GameAISystem.Clear();

        yield return 0;
        GameFleeProcess.Clear();

        yield return 0;
        SkillEvent.StopAll();

        yield return 0;
        ClearOtherObjects();

        yield return 0;
        GameTalkBubble.Clear();

        yield return 0;
        allys.Clear();

        yield return 0;
        PlayerValue.Clear();

        yield return 0;
        ExplosionBase.ClearAll();

        yield return 0;
        GameLight[] lights = FindObjectsOfType<GameLight>();

        foreach (GameLight light in lights)
        {
            Destroy(light.gameObject);
        }

        yield return 0;
        ClearStageInfo();
        GameUnitValueGroupBuff.Clear();
        AttackProjection.ClearAll();

        MissionSystem.SystemUpdate();

        StageCamera.SetEnable(false);
        StageLighting.SetColor(Color.white);

        ScreenEffect.FadeOut(1);

        MainData.SaveXml();

        ObjectPool.Clear();
        AssetUnloadManager.UnloadAll();
        System.GC.Collect();

        Street.SetEnable(true);
    }

    /// <summary>
    /// Both checks run on each pass, and the method re-invokes itself every 0.5 seconds until
    /// CancelInvoke in GameStart, DoExitGame or OnGameOver.
    /// </summary>
    void CheckGameState()
    {
        if (Advance.CheckProcess())
        {
            NextStage();
        }

        if (!isGameOver)
        {
            if (allys.isAllDead)
            {
                OnGameOver();
            }
        }

        Invoke("CheckGameState", 0.5f);
    }

    void OnGameOver()
    {
        // isGameStart is false during loading, transitions and after a clear, so all-dead allies
        // then do not cause a loss.
        if (!isGameStart)
        {
            return;
        }

        JumpSystem.Cancel();
        FallingSystem.Cancel();

        SkillSystem.SetViewable(false);
        ManaSystem.SetActive(false);

        GameLose.SetActive(true);

        // Stops the CheckGameState poll, so this runs once per loss.
        CancelInvoke();

        ViewTouch.isTouchable = false;

        InformationCollectionSystem.Collection("GameLose", 1);

        Music.Play("Lose", 0, false);

        GameAISystem.StopAll();

        isGameOver = true;
    }

    public void Pause()
    {
        if (!isGameStart)
        {
            return;
        }

        PauseUI.gameObject.SetActive(true);

        Sound.Play("UiIn");

        // Time scale is held at zero under the Pause key until Play or ExitGame cancels it.
        BulletTime.SetValue("Pause", 0);
        DisplayBattleUI(false);
        ViewTouch.isTouchable = false;
    }


    /// <summary>
    /// Unlike Pause it has no isGameStart check, so BattleEnd uses it to clear a pause.
    /// </summary>
    public void Play()
    {
        BulletTime.Cancel("Pause");
        DisplayBattleUI(true);
        PauseUI.gameObject.SetActive(false);
        ViewTouch.isTouchable = true;
    }

    public void StageClear()
    {
        // Expedition progress is recorded only when SetStageInfo supplied a file with the
        // expedition flag.
        if (CurrentStageFile != null && CurrentStageIsExpedition)
        {
            CurrentStageFile.OnExpeditionStageClear(CurrentStageLevel);
        }

        Group.OnStageClear();

        //拒绝传说2号
        if (Group.GroupType == StageGroup.StageGroupType.Legend)
        {
            // Recorded only when all three army positions have UnitClassID 1 and all four hero
            // equipment slots have LinkID 0.
            if (ArmySystem.Position_Front.Base.UnitClassID == 1 && ArmySystem.Position_Back.Base.UnitClassID == 1 && ArmySystem.Position_Center.Base.UnitClassID == 1 &&
                MainData.Hero.Equip_Aromr.LinkID == 0 && MainData.Hero.Equip_Helmet.LinkID == 0 && MainData.Hero.Equip_Adronment1.LinkID == 0 && MainData.Hero.Equip_Adronment2.LinkID == 0)
            {
                InformationCollectionSystem.CollectionSetMax("DespiseLegendStage", 1);
            }
        }
        BattleEnd();
    }

    public void DisplayBattleUI(bool isDisplay)
    {
        GameInfo.SetViewable(isDisplay);

        MiniMap.gameObject.SetActive(isDisplay);
        BuffSys.gameObject.SetActive(isDisplay);
        UI_HpBar.SetActive(isDisplay);
        ManaSystem.SetActive(isDisplay);

        for (int i = 0; i < BattleUI.Length; i++)
        {
            // The scaler and any raycaster are toggled with the canvas, so a hidden battle UI also
            // stops taking clicks.
            BattleUI[i].GetComponent<UnityEngine.UI.CanvasScaler>().enabled = BattleUI[i].enabled = isDisplay;

            UnityEngine.EventSystems.BaseRaycaster BR = BattleUI[i].GetComponent<UnityEngine.EventSystems.BaseRaycaster>();

            if (BR != null)
            {
                BR.enabled = isDisplay;
            }
        }
        SkillSystem.SetViewable(isDisplay);
    }

    public void BattleEnd()
    {
        isGameStart = false;
        // Play clears any pause but also shows the battle UI, which the DisplayBattleUI(false)
        // below hides again.
        Play();

        StageCamera.SetEnable(false);

        Music.Play("Win", 0);

        UI_HpBar.SetActive(false);
        DisplayBattleUI(false);
        ViewTouch.isTouchable = false;

        StatisticsBattle.EndBattle();

        GameAdvance.Stop();
        GameDefensiveProcess.Stop();

        TrapSys.Clear();
        AttackProjection.ClearAll();

        EnemySys.Clear();
        ExplosionBase.ClearAll();

        BattleEndView.Display();
    }

    void ClearOtherObjects()
    {
        // Only objects handed back by the stage's GetPropObjects are destroyed here.
        foreach (GameObject obj in otherObjects)
        {
            Destroy(obj.gameObject);
        }
        otherObjects.Clear();
    }

    void Update()
    {
        if (!isGameStart)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    public Data_RuneBuff testBuff;

    public void OnRuneBuffChange(Dictionary<string, float> buffs)
    {
        // The dictionary must hold DmgF, Dmg, Def, DefF and HprP, or the indexer throws.
        float dmgRate = buffs["DmgF"] + buffs["Dmg"];
        float defRate = buffs["Def"];

        // Each DefF point closes 10% of the remaining gap to 1: Def 0.2 with DefF 2 gives 0.28,
        // then 0.352. A fractional DefF rounds up in loop count.
        for (int i = 0; i < buffs["DefF"]; i++)
        {
            float left = 1 - defRate;
            defRate += left * 0.1f;
        }

        GameUnitValueBuff buff = new GameUnitValueBuff
        {
            AddDamageScale = dmgRate,
            AddDefScale = defRate,
            AddHpr_P = buffs["HprP"]
        };

        GameUnitValueGroupBuff.AddBuff(buff, "Runes", "Ally");
    }

    public static void SetStageInfo(StageFile file, int level, bool isExpedition)
    {
        CurrentStageFile = file;
        CurrentStageLevel = level;
        CurrentStageIsExpedition = isExpedition;
    }

    static void ClearStageInfo()
    {
        // Only the file is cleared, which is enough to skip the expedition record in StageClear
        // until SetStageInfo runs again.
        CurrentStageFile = null;
    }

    public void WinCry()
    {
        WinState = BattleWinState.Cry;
    }
}
