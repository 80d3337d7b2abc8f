/*
 * An end-of-battle reward screen. Enabling it hides the battle UI and restarts one coroutine. That
 * coroutine first clears rows spawned by earlier runs. It then counts the coin total up over half
 * a second and adds one row per item and equipment reward. Item counts are animated and the slider
 * is scrolled to the newest row. Disabling the screen shows the battle UI again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_TrophyList : UI_View
{
    public UI_Slider Slider;
    public Text GameCoinDisplay;
    public Text GameItemDisplay;
    public UI_BattleEndItem ItemField;
    public UI_ItemFull ItemFull;

    string GameCoinDisplayText { get { return Language.GetText(10170); } }
    string GameItemDisplayText { get { return Language.GetText(10113); } }

    //===========================================================
    List<GameObject> itemGetLs = new List<GameObject>();
    //===========================================================
    protected override void OnEnable()
    {
        base.OnEnable();
        // Stopping first keeps a re-enable in mid-animation from running two sequences over the
        // same rows.
        StopAllCoroutines();
        StartCoroutine(DisplayInfoCoro());

        UiLayer.gameObject.SetActive(true);
        Game.main.DisplayBattleUI(false);
    }

    protected override void OnDisable()
    {
        Game.main.DisplayBattleUI(true);
    }

    IEnumerator DisplayInfoCoro()
    {
        ClearItemList();
        GameItemDisplay.text = GameCoinDisplay.text = string.Empty;
        Slider.LoadSubs();

        yield return StartCoroutine(DisplayCoin());
        yield return StartCoroutine(DisplayItem());
    }

    IEnumerator DisplayCoin()
    {
        GameCoinDisplay.text = GameCoinDisplayText;
        float t = 0;
        // Counts up over half a second; the line after the loop sets the exact figure.
        while (t < 0.5f)
        {
            // For example, with MoneyCount 200 at t = 0.25 this shows 100.
            float coin = Mathf.Round(StatisticsBattle.MoneyCount * (t / 0.5f));
            GameCoinDisplay.text = GameCoinDisplayText + " : " + coin;
            yield return 0;
            t += Time.deltaTime;
        }
        GameCoinDisplay.text = GameCoinDisplayText + " : " + StatisticsBattle.MoneyCount;
    }

    IEnumerator DisplayItem()
    {
        //Display Item Icon

        GameItemDisplay.text = GameItemDisplayText + " :";

        // Rows start where the template sits and go 40 units lower each, items first and then
        // equipment.
        Vector3 locate = ItemField.GetComponent<RectTransform>().anchoredPosition;
        locate.z = 0;
        float heigth = 40; //item got list resize height

        foreach (KeyValuePair<Data_Item, StatisticsBattle.ValueLock> data in StatisticsBattle.ItemLs)
        {
            GameObject NewField = Instantiate(ItemField.gameObject);
            RectTransform rect = NewField.GetComponent<RectTransform>();
            UI_BattleEndItem IfScr = NewField.GetComponent<UI_BattleEndItem>();
            rect.SetParent(ItemField.transform.parent);
            rect.localScale = Vector3.one; rect.anchoredPosition3D = locate; NewField.SetActive(true);
            IfScr.Set(data.Key);
            locate += Vector3.down * heigth;
            // The slider is reloaded and moved to the end after each row, so the newest row stays
            // visible.
            Slider.LoadSubs();
            Slider.LocateFinal();

            itemGetLs.Add(NewField); //Record got item gameObject

            if (data.Value.Val > 1)
            {
                // Counts up from 2 to the stored value, waiting at least 0.01 s (at least one
                // frame) per step.
                for (int i = 2; i <= data.Value.Val; i++)
                {
                    IfScr.SetCount(i);
                    float t = 0f;
                    while (t < 0.01f) { yield return 0; t += Time.deltaTime; }

                }
            }
            { float t = 0; while (t < 0.01f) { yield return 0; t += Time.deltaTime; } }
        }

        //Display Equip
        foreach (StatisticsBattle.EquipReward data in StatisticsBattle.EquipLs)
        {
            GameObject NewField = Instantiate(ItemField.gameObject);
            RectTransform rect = NewField.GetComponent<RectTransform>();
            UI_BattleEndItem IfScr = NewField.GetComponent<UI_BattleEndItem>();
            rect.SetParent(ItemField.transform.parent);
            rect.localScale = Vector3.one; rect.anchoredPosition3D = locate; NewField.SetActive(true);

            IfScr.Set(data.Equip);
            locate += Vector3.down * heigth;
            Slider.LoadSubs();
            Slider.LocateFinal();

            itemGetLs.Add(NewField); //Record got item gameObject
            { float t = 0; while (t < 0.01f) { yield return 0; t += Time.deltaTime; } }
        }
    }

    void ClearItemList()
    {
        foreach (GameObject i in itemGetLs) Destroy(i);
        itemGetLs.Clear();
    }
}
