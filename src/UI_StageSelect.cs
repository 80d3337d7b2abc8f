/*
 * Runs the stage select screen. Select, wrapped into the stage list, picks the world. The level (0
 * to 2) and the mode (hunting or expedition) then choose a StageGroup from that world.
 * DisplayStage refreshes the card and texts and resets the level. SelectLevel and SelectMode both
 * refresh the demanded-item display. Play checks the item requirement and starts DoPlay, which
 * fades the screen, waits about a second, starts the game, takes the required items and hides the
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_StageSelect : UI_View_SupportGameGuide
{
    public Game game;

    public Image CardDown;
    public Image CardUp;
    public Image StageCard;
    public GameObject Teleport;
    public GameObject Black;
    public GameObject Effect;

    public GameObject SelcetModeView;

    public GameObject ItemInadequate;

    public Text StageName;
    public Text StageInfo;
    public Text ModeName;
    public Text ModeInfo;
    public UI_Slider StageInfoSlider;

    public Image DemandItemIcon;
    public Text DemandItemCount;
    public List<Image> LevelStar = new List<Image>();
    public List<Image> StarLock = new List<Image>();

    public Animator ModeExpedition;
    public Animator ModeHunting;
    public Sprite Star_Enable;
    public Sprite Star_Disable;

    public GameObject[] SelectArrow;

    /// <summary>
    /// Index into the stage's group arrays, kept between 0 and 2 by SelectLevel.
    /// </summary>
    int currentLevel;

    Vector3 initPos;
    /// <summary>
    /// Grows or shrinks without bound with the arrows. CurrentStage wraps it into range.
    /// </summary>
    int Select;
    bool isHuntingMode = true;
    /// <summary>
    /// Blocks a second start while DoPlay runs. Only OnEnable resets it.
    /// </summary>
    bool isPlaying;

    string ModeExpeditionText
    {
        get
        {
            // The name and info properties for a mode differ only in the last argument, 0 or 1,
            // passed for the same entry.
            return Language.GetText(10171, "@", 0);
        }
    }
    string ModeHuntingText
    {
        get
        {
            return Language.GetText(10172, "@", 0);
        }
    }
    string ModeExpeditionInfoText
    {
        get
        {
            return Language.GetText(10171, "@", 1);
        }
    }
    string ModeHuntingInfoText
    {
        get
        {
            return Language.GetText(10172, "@", 1);
        }
    }

    List<StageFile> StageFiles
    {
        get
        {
            return StageSystem.GetStageLs();
        }
    }
    public StageGameMode Mode
    {
        get
        {
            return isHuntingMode ? StageGameMode.Hunting : StageGameMode.Expedition;
        }
    }
    bool isStartable
    {
        get
        {
            // 如果要素材但是沒有，return false
            // 如果不要素材回傳 true
            if (CurrentGrop.DemandItem == null)
                return true;
            // If the player holds 2 and the group needs 3, this returns false.
            return ItemSystem.ItemCount(CurrentGrop.DemandItem.ID) >= CurrentGrop.DemandItemCount;
        }
    }


    public StageFile CurrentStage
    {
        get
        {
            List<StageFile> fs = StageFiles;
            // C# % keeps the sign of the dividend. With 3 stages, Select = -1 gives -1, and adding
            // the count makes it 2, the last stage. An empty list throws on the division.
            int s = Select % fs.Count;
            if (s < 0) s += fs.Count;
            return fs[s];
        }
    }
    
    // 現在的選擇模式與前往基礎地點資料
    StageGroup CurrentGrop
    {
        get
        {
            var stage = CurrentStage;
            // The chosen group array must have an entry at currentLevel.
            return isHuntingMode ? stage.Group_Hunting[currentLevel] : stage.Group_Expedition[currentLevel]; 
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        isPlaying = false;
        // The position is saved before the view is pushed to z = -15 so that OnDisable can put it
        // back.
        initPos = Teleport.transform.position;
        Vector3 v = initPos;
        v.z = -15;
        Teleport.transform.position = v;
        Black.SetActive(true);

        DisplayStage();

        var fs = StageFiles;
        foreach(var go in SelectArrow)
        {
            // The arrows are hidden when there is only one stage to cycle through.
            go.SetActive(fs.Count != 1);
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        // Teleport can already be destroyed, for example while the scene unloads.
        if (Teleport != null)
        {
            Teleport.transform.position = initPos;
            Black.SetActive(false);
        }
        SelcetModeView.SetActive(false);
    }

    public void SelectModeView()
    {
        SelcetModeView.SetActive(true);
        // Opening the mode view always resets to hunting, and DisplayStage resets the level to 0.
        SelectMode(true);
        DisplayStage();
    }
    public void SelectModeViewHide()
    {
        SelcetModeView.SetActive(false);
    }
    public void SelectLevel(int level)
    {
        // The clamp protects indexing, but the stars compare against the raw level. Level 1 lights
        // stars 0 and 1 and dims star 2.
        currentLevel = Mathf.Clamp(level, 0, 2);

        for (int i = 0; i <= 2; i++)
        {
            if (level >= i)
            {
                LevelStar[i].sprite = Star_Enable;
            }
            else
            {
                LevelStar[i].sprite = Star_Disable;
            }
        }
        // Must run after currentLevel is set, because CurrentGrop reads it.
        DisplayDemandItem();
    }

    // Hunting / Enpedition
    public void SelectMode()
    {
        SelectMode(!isHuntingMode);
    }
    public void SelectMode(bool ishumting)
    {
        isHuntingMode = ishumting;
        ModeExpedition.CrossFade(isHuntingMode ? "Out" : "In", 0.1f);
        ModeHunting.CrossFade(isHuntingMode ? "In" : "Out", 0.1f);
        ModeName.text = isHuntingMode ? ModeHuntingText : ModeExpeditionText;
        ModeInfo.text = isHuntingMode ? ModeHuntingInfoText : ModeExpeditionInfoText;
        DisplayDemandItem();
    }
    public void DisplayDemandItem()
    {
        StageGroup stageGroup = CurrentGrop;
        DemandItemIcon.gameObject.SetActive(stageGroup.DemandItem != null);
        DemandItemCount.gameObject.SetActive(stageGroup.DemandItem != null);
        if (stageGroup.DemandItem != null)
        {
            DemandItemIcon.sprite = stageGroup.DemandItem.DisplayIcon;
            DemandItemCount.text = "x" + stageGroup.DemandItemCount;
            int count = ItemSystem.ItemCount(stageGroup.DemandItem.ID);
            // The count turns red when the player holds fewer items than the group demands.
            DemandItemCount.color = count >= stageGroup.DemandItemCount ? Color.white : Color.red;
        }
    }

    /// <summary>
    /// 開始流程
    /// </summary>
    public void Play()
    {
        if (isPlaying)
            return;

        // The player gets a prompt instead of a start. isPlaying is left false, so Play can be
        // tried again.
        if (isStartable == false)
        {
            ItemInadequate.SetActive(true);
            return;
        }
        isPlaying = true;
        StartCoroutine(DoPlay());
        
    }
    /// <summary>
    /// 關閉缺少道具來傳送的提示
    /// </summary>
    public void Btn_ColseItemInadequate()
    {
        ItemInadequate.SetActive(false);
    }

    IEnumerator DoPlay()
    {
        // The group is captured before the wait and used for the music, GameStart and the item
        // cost. SetStageInfo reads the stage, level and mode again after the wait.
        StageGroup current = CurrentGrop;
        Music.Play(current.Bgm, 0);
        ScreenEffect.FadeIn(1.0f);
        SetCameraEnable(false);
        // Waits about one second of frames, matching the FadeIn(1.0f) duration.
        for (float i = 0; i < 1.0f;)
        {
            yield return 0;
            i += Time.deltaTime;
        }

        GameTalkBubble.Clear();
        Street.SetEnable(false);
        // The level is passed as one-based, so currentLevel 0 becomes 1. The last argument is true
        // for expedition.
        Game.SetStageInfo(CurrentStage, currentLevel + 1 , !isHuntingMode);
        if (isHuntingMode)
        {
            OnHuntingPlay();
        }
        else
        {
            OnExpeditionPlay();
        }
        InformationCollectionSystem.Collection("PlayTeleport", 1);
        game.GameStart(current, true);
        if (current.DemandItem != null)
        {
            // The required items are taken only after GameStart, and only when the group has a
            // demand item.
            ItemSystem.CostItem(current.DemandItem.ID, current.DemandItemCount);
        }
        Hide();
    }

    void OnExpeditionPlay()
    {
        InformationCollectionSystem.Collection("PlayExpedition", 1);

    }
    void OnHuntingPlay()
    {
        InformationCollectionSystem.Collection("PlayHunting", 1);
    }


    void PlayEffect()
    {
        // Each press spawns a new copy at the template's position and rotation. This method never
        // destroys it.
        GameObject go = (GameObject)Instantiate(Effect, Effect.transform.position, Effect.transform.rotation);
        go.SetActive(true);
    }

    public void NextStage()
    {
        Select++;
        DisplayStage();
        PlayEffect();
    }
    public void PevStage()
    {
        Select--;
        DisplayStage();
        PlayEffect();
    }

    // 切換下一個世界
    void DisplayStage()
    {
        var current = CurrentStage;
        // The level is reset before SetLevelLock runs, so level 0 is selected even when
        // UnlockLevel is 0. SelectLevel also refreshes the demand display for the new stage.
        SelectLevel(0);
        SetLevelLock(current.UnlockLevel);

        StageCard.sprite = CardUp.sprite = CardDown.sprite = current.DisplayCard;
        StageName.text = current.StageName;
        StageInfo.text = current.StageInfo;

        var size = StageInfo.rectTransform.sizeDelta;
        // The text box is grown to fit its content, and that height is passed to the info slider.
        size.y = StageInfo.preferredHeight;
        StageInfo.rectTransform.sizeDelta = size;
        StageInfoSlider.LoadSubs(size.y);
    }

    void SetLevelLock(int level)
    {
        for (int i = 0; i < 3; i++)
        {
            // With UnlockLevel 2, stars 0 and 1 are clickable and star 2 shows its lock.
            LevelStar[i].GetComponent<Button>().enabled = i < level;
            StarLock[i].enabled = i >= level;
        }
    }
}
