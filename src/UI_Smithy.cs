/*
 * Drives the equipment upgrade screen. The player picks one equipment piece through EquipSelecter
 * and pieces to consume through UpgradeSelecter, and this view is told of both choices through
 * OnEquipSelect and OnUpgradeSelect. Btn_Upgrade sums the consumed pieces' experience and opens
 * Preview. Upgrade applies that experience, removes the consumed pieces, records collection stats,
 * saves and runs a short effect sequence. isUpgardeing blocks the buttons during that sequence,
 * and DisplayState redraws the icons, level, experience bar and button states after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UI_Smithy : UI_View_SupportGameGuide
{
    /*======================================*/
    // Variable
    /*======================================*/


    /// <summary>
    /// 道具選擇器
    /// </summary>
    public UI_SmithyEquipSelect EquipSelecter;
    /// <summary>
    /// 消化用道具選擇器
    /// </summary>
    public UI_SmithyUpgradeSelect UpgradeSelecter;
    /// <summary>
    /// 預覽窗
    /// </summary>
    public UI_SmithyPreview Preview;
    /// <summary>
    /// 道具Icon顯示器
    /// </summary>
    public Image EquipIcon;
    /// <summary>
    /// 道具等級顯示器
    /// </summary>
    public Text EquipLevel;
    /// <summary>
    /// 消化道具Icon顯示器
    /// </summary>
    public Image UpgradeIcon;
    /// <summary>
    /// 消化道具數量顯示器
    /// </summary>
    public Text UpfradeCount;
    /// <summary>
    /// 道具經條驗
    /// </summary>
    public UIValueBar Exp;
    /// <summary>
    /// 消化Button
    /// </summary>
    public Button UpgradeButton;
    /// <summary>
    /// 打造按鈕
    /// </summary>
    public Button UpgradeBtn;
    /// <summary>
    /// 寶石道具時顯示
    /// </summary>
    public GameObject Crown;
    /// <summary>
    /// 特效
    /// </summary>
    public ParticleSystem Effect;
    /// <summary>
    /// 被選取的道具
    /// </summary>
    EquipInstance SelectEquip;
    /// <summary>
    /// 已進入打造流程
    /// </summary>
    bool isUpgardeing;
    /// <summary>
    /// 消化List
    /// </summary>
    List<EquipInstance> UpgradeLs = new List<EquipInstance>();

    /*======================================*/
    // function 
    /*======================================*/
    /// <summary>
    /// 按鍵->道具選取
    /// </summary>
    public void Btn_OpenEquipSelecter()
    {
        if (isUpgardeing) return;
        EquipSelecter.Display(this);
    }
    /// <summary>
    /// 按鍵->消耗道具
    /// </summary>
    public void Btn_OpenUpgradeSelecter()
    {
        if (isUpgardeing) return;
        // When there is nothing to consume, a localized notice is shown instead of the selector.
        if (UpgradeSelecter.HasItem) UpgradeSelecter.Display(this);
        else UI_TopInfo.Display(Language.GetText(10137));
    }
    /// <summary>
    /// 按鍵->打造
    /// </summary>
    public void Btn_Upgrade()
    {
        if (isUpgardeing) return;
        int exp = 0;
        // Preview receives the summed DisintegrationExp; two pieces worth 30 and 45 give 75.
        foreach (EquipInstance equip in UpgradeLs) exp += equip.DisintegrationExp;
        Preview.Display(this, SelectEquip, exp);
    }
    /// <summary>
    /// 返回上一頁
    /// </summary>
    public void Btn_Pev()
    {
        if (isUpgardeing) return;
        BackPev();
    }
    /// <summary>
    /// 打造UI入口
    /// </summary>
    /// <param name="exp"></param>
    public void Upgrade(int exp)
    {
        SelectEquip.AddExp(exp);
        UpgradeSelecter.Draw(SelectEquip);
        // The consumed count is recorded here, before the later Clear empties the list and would
        // leave it at zero.
        InformationCollectionSystem.Collection("EquipmentAssembly", UpgradeLs.Count);

        foreach (EquipInstance equip in UpgradeLs)
        {
            EquipSystem.Remove(equip);
        }
        // Level 5 or above counts as the top level. Only an exact EquipInstance_Weapon type counts
        // as a weapon, and any other type records the armor entry.
        if (SelectEquip.Level >= 5)
        {
            if (SelectEquip.GetType() == typeof(EquipInstance_Weapon)) InformationCollectionSystem.CollectionSetMax("Weapon5Star", 1);
            else InformationCollectionSystem.CollectionSetMax("Armor5Star", 1);
        }


        MainData.SaveXml();
        // UpgradeLs holds the very list passed to OnUpgradeSelect, so Clear empties that same list
        // object.
        UpgradeLs.Clear();

        StartCoroutine(UpgardeCoro());
    }


    /// <summary>
    /// 當被啟用
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        Crown.SetActive(false);
        // Each opening starts with nothing selected.
        SelectEquip = null;
        UpgradeLs.Clear();
        DisplayState(false);
    }
    /// <summary>
    /// 當道具有被選取時
    /// </summary>
    /// <param name="equip">道具</param>
    public void OnEquipSelect(EquipInstance equip)
    {
        SelectEquip = equip;
        Crown.SetActive(equip.isGemItem);
        UpgradeSelecter.Draw(equip);
        // Consumables picked for a previous piece are dropped when the main piece changes.
        UpgradeLs.Clear();
        DisplayState(false);
    }
    /// <summary>
    /// 當消耗道具被選取時
    /// </summary>
    /// <param name="ls">消耗道具表</param>
    public void OnUpgradeSelect(List<EquipInstance> ls)
    {
        UpgradeLs = ls;
        DisplayState(false);
    }
    /// <summary>
    /// 顯示狀態
    /// </summary>
    /// <param name="lerp">是否要漸變</param>
    void DisplayState(bool lerp)
    {
        EquipLevel.text = string.Empty;
        UpfradeCount.text = string.Empty;

        bool isSelecet = SelectEquip != null;
        bool isSelecetUp = UpgradeLs.Count > 0;
        bool isSelecetBoth = isSelecetUp && isSelecet;

        Exp.gameObject.SetActive(isSelecet);
        EquipIcon.enabled = isSelecet;
        UpgradeIcon.enabled = isSelecetUp;

        if (isSelecet)
        {
            EquipIcon.sprite = SelectEquip.Icon;
            // The level text shows Max for 5 or more, +level for 1 to 4, and nothing for 0.
            if (SelectEquip.Level >= 5) EquipLevel.text = "Max";
            else if(SelectEquip.Level > 0) EquipLevel.text = "+" + SelectEquip.Level;
            Exp.Slider = SelectEquip.ExpRate;
            // Without lerp the bar jumps straight to the new rate; after an upgrade,
            // DisplayState(true) lets it animate.
            if (!lerp) Exp.NoLerp();
        }

        // The consume selector button needs only a main piece, while UpgradeBtn appears only when
        // both a piece and consumables are chosen.
        UpgradeButton.interactable = isSelecet;

        if (isSelecetUp)
        {
            UpgradeIcon.sprite = UpgradeLs[0].Icon;
            // The count shows only for two or more consumables. With one, only the first entry's
            // icon appears.
            if (UpgradeLs.Count > 1) UpfradeCount.text = string.Format("{0}", UpgradeLs.Count);
        }
        
        UpgradeBtn.gameObject.SetActive( isSelecetBoth );
        
    }
    /// <summary>
    /// 道具打造等待期間
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator UpgardeCoro()
    {
        isUpgardeing = true;
        UpgradeBtn.interactable = false;
        // Three effect bursts, 0.5 seconds of scaled time apart, make the wait about 1.5 seconds.
        // The flag and the non-interactable button keep input out until it ends.
        for (int i = 0; i < 3; i++)
        {
            Effect.Play();
            float time = 0;
            while (time < 0.5f)
            {
                yield return 0;
                time += Time.deltaTime;
            }
        }
        UpgradeBtn.interactable = true;
        // After the wait, the consume selector is redrawn and the state refreshed with the bar
        // animating. Only then is input released.
        UpgradeSelecter.Draw(SelectEquip);
        DisplayState(true);
        isUpgardeing = false;
    }
}
