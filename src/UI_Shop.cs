/*
 * Runs the shop panel. A static instance receives the goods list and is shown, and OnEnable lays
 * out one UI_ShopCommodity row per good still in stock. Each row's quantity slider calls back into
 * OnSliderChange and OnBtnDown, which update the total, the money check and the item description.
 * Buying walks every row, spends money, saves, waits on the overflow panel if items did not fit,
 * saves again and redraws. OnEnable and Btn_Close pair a "Shop" BulletTime entry and the game-time
 * UI layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Shop : ShopBase
{

    /*======================================*/
    // Static Variable
    /*======================================*/
    static UI_Shop main;
    /// <summary>
    /// SetMainObject must run before ShopDisplay, which dereferences main.
    /// </summary>
    public static void SetMainObject(UI_Shop ui)
    {
        main = ui;
    }
    public static void ShopDisplay(List<Shop_Goods> goods, NPC_Businessman npc)
    {
        // The goods are stored before DisplayAndSetBack, so any redraw it triggers uses the new
        // list.
        main.ShopGoods = goods;
        main.DisplayAndSetBack(npc.BackUI);
    }

    /*======================================*/
    // Variable
    /*======================================*/
    /// <summary>
    /// 商品原型
    /// </summary>
    public UI_ShopCommodity Commodity;
    /// <summary>
    /// 商品捲動視窗
    /// </summary>
    public UI_Slider GoodsSlider;
    /// <summary>
    /// 資訊捲動視窗
    /// </summary>
    public UI_Slider InfoSlider;
    /// <summary>
    /// 道具過多的捲動視窗
    /// </summary>
    public UI_ItemFull ItemFull;
    /// <summary>
    /// 物品資訊
    /// </summary>
    public Text ItemInfo;
    /// <summary>
    /// 玩家持有金額
    /// </summary>
    public Text Money;
    /// <summary>
    /// 總金額
    /// </summary>
    public Text TotalPrice;
    /// <summary>
    /// 購買按鈕(啟用)
    /// </summary>
    public GameObject Btn_BuyItem_Enable;
    /// <summary>
    /// 購買按鈕(停用)
    /// </summary>
    public GameObject Btn_BuyItem_Disable;
    /// <summary>
    /// 實體化的商品List
    /// </summary>
    List<Shop_Goods> ShopGoods = new List<Shop_Goods>();
    /// <summary>
    /// 儲存著產生出來的商品 用於刪除
    /// </summary>
    List<UI_ShopCommodity> Commoditys = new List<UI_ShopCommodity>();
    /// <summary>
    /// 總價
    /// </summary>
    int Price { get
        {
            // The total is recomputed on every read from each row's quantity times its unit price;
            // rows at 2×30 and 1×50 give 110.
            int val = 0;
            foreach(UI_ShopCommodity com in Commoditys)
            {
                val += com.Price;
            }
            return val;
        } }

    /*======================================*/
    // Untity Callback
    /*======================================*/
    /// <summary>
    /// 當被啟用時執行
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        DrawGoods();
        BulletTime.SetValue("Shop", 0);

        if (Game.isGameStart) UiLayer.gameObject.SetActive(true); ;
    }

    /*======================================*/
    // function 
    /*======================================*/
    /// <summary>
    /// 繪製商品
    /// </summary>
    void DrawGoods()
    {
        // Rows sit 70 units apart (height 65 plus a gap of 5), so the first three are at y 0, -70
        // and -140. Goods with a count of 0 or less get no row.
        Vector2 currPos = Vector2.zero;
        float space = 5;
        float height = 65;
        ClearCommoditys();

        foreach(Shop_Goods good in ShopGoods)
        {
            if (good.Count <= 0) continue;
            GameObject obj = Instantiate(Commodity.gameObject);
            RectTransform objRect = obj.GetComponent<RectTransform>();
            UI_ShopCommodity objCommodity = obj.GetComponent<UI_ShopCommodity>();

            objRect.SetParent(Commodity.transform.parent);
            objRect.localScale = Vector3.one;
            objRect.anchoredPosition = currPos;
            // The clone copies the template's active state, so it is activated explicitly before
            // loading.
            obj.SetActive(true);
            objCommodity.LoadGood(good, this);
            currPos += Vector2.down * (space + height);
            Commoditys.Add(objCommodity);
        }

        GoodsSlider.LoadSubs(); //載入捲軸子物件
        UpdateBuyBtn(); //按鍵更新
        OnSliderChange(); //當捲軸數值改變
        // LoadGood calls back into OnSliderChange and OnBtnDown, so each new row briefly becomes
        // the selected one and fills ItemInfo. Clearing here, after every row exists, wipes that.
        ClearInfo();
    }


    /// <summary>
    /// 當滑桿值改變
    /// </summary>
    public override void OnSliderChange()
    {
        int total = Price;

        //金額資訊
        int getMoney = MainData.GetMoney();
        Money.text = CommonWords.Sys_Money + ":" + getMoney;
        TotalPrice.text = CommonWords.Sys_TotalPrice + ":" + total;
        // An over-budget total turns red and loses its outline. With 100 money and a total of 150,
        // the text is red and the buy button is disabled.
        bool overPrice = total > getMoney;
        TotalPrice.color = overPrice ? Color.red : Color.white;
        TotalPrice.GetComponent<Outline>().enabled = !overPrice;

        UpdateBuyBtn();
    }
    /// <summary>
    /// 按鍵按下
    /// </summary>
    /// <param name="good">物品</param>
    public override void OnBtnDown(Shop_Goods good)
    {
        ItemInfo.text = good.Info;
        Vector2 sz = ItemInfo.rectTransform.sizeDelta;
        sz.y = ItemInfo.preferredHeight;
        ItemInfo.rectTransform.sizeDelta = sz;
        InfoSlider.LoadSubs(sz.y);

        foreach (UI_ShopCommodity com in Commoditys)
        {
            // Only the row holding the matching good is highlighted, and every other row is
            // cleared.
            com.SetSelect(com.GoodData == good);
        }
    }
    /// <summary>
    /// 按鍵->購買
    /// </summary>
    public void Btn_Buy()
    {
        StartCoroutine(BuyCoro());
    }
    IEnumerator BuyCoro()
    {
        foreach(UI_ShopCommodity shop in Commoditys)
        {
            // Each row buys its selected quantity with money and resets that quantity to zero.
            // Rows at zero are skipped.
            shop.BuyItem(HeroG_Currency.Money);
        }
        MainData.SaveXml();

        // If bought items or equipment overflowed, the overflow panel is shown and the coroutine
        // checks each frame until it is no longer active and enabled. It then saves again and
        // rebuilds the rows, which drops goods that have sold out.
        if (ItemSystem.FullItem.Count > 0 || EquipSystem.FullEquips.Count > 0) {
            ItemFull.Display();
            while (ItemFull.isActiveAndEnabled) { yield return 0; }
        }
        MainData.SaveXml();
        DrawGoods();
    }
    /// <summary>
    /// 清除物品
    /// </summary>
    void ClearCommoditys()
    {
        foreach(UI_ShopCommodity com in Commoditys)
        {
            Destroy(com.gameObject);
        }
        Commoditys.Clear();
    }
    /// <summary>
    /// 清除資訊
    /// </summary>
    void ClearInfo()
    {
        ItemInfo.text = string.Empty;
        InfoSlider.LoadSubs(0);
    }
    /// <summary>
    /// 更新購買按鈕
    /// </summary>
    void UpdateBuyBtn()
    {
        Btn_BuyItem_Enable.SetActive(isBuyable);
        // The disabled button follows the inverse of the enabled one's activeInHierarchy, so
        // exactly one of them shows while the shop is active.
        Btn_BuyItem_Disable.SetActive(!Btn_BuyItem_Enable.activeInHierarchy);
    }
    /// <summary>
    /// 購買列表是否為空
    /// </summary>
    bool isBuyable { get
        {
            // Buying needs a non-zero total that the money covers. A total of 0, or 150 against
            // 100 money, both give false.
            if (Price == 0) return false;
            if (Price > MainData.GetMoney()) return false;
            return true;
        } }
    public void Btn_Close()
    {
        // Cancels the "Shop" BulletTime entry that OnEnable set to 0.
        BulletTime.Cancel("Shop");
        if (Game.isGameStart) UiLayer.gameObject.SetActive(false);
        BackPev();
    }


}
