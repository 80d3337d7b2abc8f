using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Compendium view with three category tabs; each tab rebuilds the monster button list from
/// MonsterBookSystem and reloads the scroll view.
/// </summary>
public class UI_MonsterBook : UI_View
{

    /*======================================*/
    // Variable
    /*======================================*/
    /// <summary>
    /// 按鈕選取顏色
    /// </summary>
    public Color SelectColor;
    /// <summary>
    /// 按鈕未選取顏色
    /// </summary>
    public Color UnselectColor;
    /// <summary>
    /// 菁英怪按鈕
    /// </summary>
    public Image Btn_Enemys;
    /// <summary>
    /// BOSS按鈕
    /// </summary>
    public Image Btn_Boss;
    /// <summary>
    /// 傳說怪按鈕
    /// </summary>
    public Image Btn_Legend;
    /// <summary>
    /// 捲動視窗
    /// </summary>
    public UI_Slider Slider;
    /// <summary>
    /// 怪物按鈕(複製用)
    /// </summary>
    public UI_MonsterBookMonsterBtn MonsterBtnAsset;
    /// <summary>
    /// 怪物展示窗
    /// </summary>
    public UI_MonsterBook_DisplayMonster Displayer;
    /// <summary>
    /// 獲得獎勳GameObject
    /// </summary>
    public GameObject RewardView;
    /// <summary>
    /// 獲得獎勳顯示訊息
    /// </summary>
    public Text RewardViewInfo;
    /// <summary>
    /// 怪物按鈕儲存用List
    /// </summary>
    List<UI_MonsterBookMonsterBtn> MonsterBtnList = new List<UI_MonsterBookMonsterBtn>();

    /*======================================*/
    // Untity Callback
    /*======================================*/
    /// <summary>
    /// 當被啟用時執行
    /// </summary>
    protected override void OnEnable()
    {
        // Opening always starts on the elite tab, so the list is rebuilt every time the view is
        // shown.
        base.OnEnable();
        Btn_Select_Enemy();
        // UnitLayer is switched on only while this view is enabled and off again in OnDisable, so
        // the two must stay paired.
        UnitLayer.enabled = true;
    }

    /// <summary>
    /// 當被關閉時執行
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        UnitLayer.enabled = false;
    }

    /*======================================*/
    // Button Event
    /*======================================*/
    /// <summary>
    /// 按鍵->按下菁英怪
    /// </summary>
    public void Btn_Select_Enemy()
    {
        SetBtnColor(Btn_Enemys);

        DrawEnemyBtn(MonsterBookSystem.MonsterList(EnemyLevelType.Enemy));
    }
    /// <summary>
    /// 按鍵->按下BOSS
    /// </summary>
    public void Btn_Select_Boss()
    {
        SetBtnColor(Btn_Boss);

        DrawEnemyBtn(MonsterBookSystem.MonsterList(EnemyLevelType.Boss));
    }
    /// <summary>
    /// 按鍵->按下傳說怪
    /// </summary>
    public void Btn_Select_Legend()
    {
        SetBtnColor(Btn_Legend);
        DrawEnemyBtn(MonsterBookSystem.MonsterList(EnemyLevelType.Legend));
    }

    /*======================================*/
    // function 
    /*======================================*/


    public void OnColseDisplayMonster()
    {
	Slider.enabled = true;
    }
    /// <summary>
    /// 展示怪物
    /// </summary>
    /// <param name="btn"></param>
    public void Btn_DisplayMonster(UI_MonsterBookMonsterBtn btn)
    {
        // A completed monster whose badge is unclaimed pays the reward on this tap instead of
        // opening the preview; the next tap then shows the preview.
        if (btn.Monster.isComplete && !btn.Monster.isGetReward)
        {
            //如果獎勳未被領取
            GetReward(btn.Monster);
            btn.BadgeIcon.SetActive(false);
            // Redrawing the button turns the kill count yellow now that the reward is claimed.
            btn.SetBook(btn.Monster);
        }
        else
        {
            // Scrolling is locked while the displayer is open and re-enabled through
            // OnColseDisplayMonster, which Hide on the displayer calls.
            Slider.enabled = false;
            //顯示怪物
            Displayer.Display(btn.Monster,this);
        }

    }
    /// <summary>
    /// 獲得獎章
    /// </summary>
    /// <param name="monster">怪物</param>
    void GetReward(MonsterBook monster)
    {
        // The claimed flag is set before the badge is added, so a repeated call for the same
        // monster cannot pay it twice.
        monster.isGetReward = true;
        MainData.AddBadge(monster.Badge);
        RewardViewInfo.text = CommonWords.Sys_Badge + " x " + monster.Badge;
        RewardView.SetActive(true);
    }


    /// <summary>
    /// 繪製怪物按鈕
    /// </summary>
    /// <param name="monsters">怪物名稱</param>
    void DrawEnemyBtn(List<MonsterBook> monsters)
    {
        // Old buttons are destroyed first, otherwise switching tabs would stack rows from every
        // category.
        ClearBtn();
        // Rows are 45 high with a gap of 5, so row n sits at y = -50n (0, -50, -100, ...).
        float h = 45;
        float s = 5;
        float currDia = 0;
        foreach (MonsterBook mb in monsters)
        {
            MonsterBtnList.Add(MonsterBtnAsset.Draw(mb, Vector2.down * currDia));
            currDia += h + s;
        }
        // LoadSubs runs a frame later, after the new buttons have been parented and the destroyed
        // ones are gone, so the slider collects only the current rows.
        StartCoroutine(LoadSlider());
    }

    IEnumerator LoadSlider()
    {
        yield return 0;
        Slider.LoadSubs();
    }
    /// <summary>
    /// 設定按鈕顏色
    /// </summary>
    /// <param name="img"></param>
    void SetBtnColor(Image img)
    {
        // All three tabs are reset before the chosen one is tinted, so exactly one tab shows as
        // selected.
        Btn_Legend.color = Btn_Boss.color = Btn_Enemys.color = UnselectColor;
        img.color = SelectColor;
    }
    /// <summary>
    /// 清除按鈕
    /// </summary>
    void ClearBtn()
    {
        foreach (UI_MonsterBookMonsterBtn monsterBtn in MonsterBtnList)
        {
            Destroy(monsterBtn.gameObject);
        }
        MonsterBtnList.Clear();
    }

}
