/*
 * Troop encyclopedia where three category buttons highlight themselves and list the troops of
 * their TroopType as buttons stacked 50 units apart. Clicking a troop disables the list Slider and
 * opens Displayer, which calls OnDisplayTroopColse to turn the slider back on. UnitLayer is
 * enabled only while this view is enabled. Each enable starts on the Fight category.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_TroopBook : UI_View
{

    public Color SelectColor;
    public Color UnselectColor;

    public Image Btn_Fight;
    public Image Btn_Element;
    public Image Btn_Special;
    public UI_Slider Slider;
    public UI_TroopBook_TroopBtn TroopBtnAsset;
    public UI_TroopBook_DisplayTroop Displayer;

    private List<UI_TroopBook_TroopBtn> TroopBtnList = new List<UI_TroopBook_TroopBtn>();

    protected override void OnEnable()
    {
        base.OnEnable();
        Btn_Select_Fight();
        UnitLayer.enabled = true;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnitLayer.enabled = false;
    }

    public void Btn_Select_Fight()
    {
        SetBtnColor(Btn_Fight);
        DrawTroopBtn(ArmySystem.GetClassInfoByType(TroopType.Fight));
    }

    public void Btn_Select_Element()
    {
        SetBtnColor(Btn_Element);
        DrawTroopBtn(ArmySystem.GetClassInfoByType(TroopType.Element));
    }

    public void Btn_Select_Special()
    {
        SetBtnColor(Btn_Special);
        DrawTroopBtn(ArmySystem.GetClassInfoByType(TroopType.Special));
    }

    /// <summary>
    /// 當兵種按鈕被按下時
    /// </summary>
    public void Btn_DisplayMonster(UI_TroopBook_TroopBtn btn)
    {
        Slider.enabled = false;
        Displayer.Display(btn.Troop, this);
    }

    /// <summary>
    /// 當兵種資訊部屬元件被關閉時
    /// </summary>
    public void OnDisplayTroopColse()
    {
        Slider.enabled = true;
    }

    /// <summary>
    /// 依照給定的兵種列表長出兵種按鈕
    /// </summary>
    void DrawTroopBtn(List<Data_Unit> troops)
    {
        // Old buttons are destroyed first so switching categories does not stack the lists.
        ClearBtn();
        float height = 45;
        float space = 5;
        float addY = 0;

        foreach (Data_Unit i in troops)
        {
            // Each button is placed 50 units below the last, at offsets 0, 50 and 100 along
            // Vector2.down.
            TroopBtnList.Add(TroopBtnAsset.Draw(i, Vector2.down * addY));
            addY += height + space;
        }

        // The slider loads one frame later, after Destroy has removed the old buttons and the new
        // ones are in place.
        StartCoroutine(LoadSlider());
    }

    IEnumerator LoadSlider()
    {
        yield return 0;
        Slider.LoadSubs();
    }

    /// <summary>
    /// 改變兵種分類按鈕顏色
    /// </summary>
    private void SetBtnColor(Image img)
    {
        // All three go to UnselectColor, then only the clicked one gets SelectColor.
        Btn_Fight.color = Btn_Special.color = Btn_Element.color = UnselectColor;
        img.color = SelectColor;
    }

    private void ClearBtn()
    {
        foreach (UI_TroopBook_TroopBtn i in TroopBtnList)
        {
            Destroy(i.gameObject);
        }

        TroopBtnList.Clear();
    }

}
