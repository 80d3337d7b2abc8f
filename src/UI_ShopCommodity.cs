using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop row: a slider from 0 to the stock count that chooses how many to buy.
/// </summary>
public class UI_ShopCommodity : MonoBehaviour
{
    ShopBase Parent;
    /// <summary>
    /// 商品數量
    /// </summary>
    public Text CommodityCount;
    /// <summary>
    /// 商品價格
    /// </summary>
    public Text CommodityPrice;
    /// <summary>
    /// 商品圖示
    /// </summary>
    public Image ItemIcon ;
    /// <summary>
    /// 已選取時顯示之GameObject
    /// </summary>
    public Image Select;
    /// <summary>
    /// 購買數量滑塊
    /// </summary>
    public Slider SliderBar;

    /// <summary>
    /// Now is the chosen quantity and Max is the stock shown when the row was loaded.
    /// </summary>
    int Now;
    int Max;
    /// <summary>
    /// 商品資訊
    /// </summary>
    [System.NonSerialized]
    public Shop_Goods GoodData;
    /// <summary>
    /// 販賣之物品
    /// </summary>
    Data_Item CommodituItem;
    /// <summary>
    /// 價格
    /// </summary>
    public int Price { get { return Now * GoodData.Price; } }
    /// <summary>
    /// 用商品表載入
    /// </summary>
    /// <param name="good">商品表</param>
    public void LoadGood(Shop_Goods good,ShopBase parent)
    {
        GoodData = good;
        Parent = parent;

        ItemIcon.sprite = GoodData.Icon;
        Max = GoodData.Count;
        // Called before the slider limits are set, so the labels and the parent's totals show 0
        // first.
        OnSliderChange(0);
        SliderBar.maxValue = GoodData.Count;
        SliderBar.minValue = 0;
        SliderBar.value = 0;
    }
    /// <summary>
    /// 當滑桿值改變
    /// </summary>
    /// <param name="val">滑桿值</param>
    public void OnSliderChange(float val)
    {
        // The slider value is truncated, so a slider without whole numbers still gives an integer
        // quantity.
        Now = (int)val;
        CommodityCount.text = Now + "/" + Max;
        CommodityPrice.text = "$" + Price;
        Parent.OnSliderChange();
        // Moving the slider also selects this row and shows its info.
        Parent.OnBtnDown(GoodData);
    }
    public void OnBtnDown()
    {
        Parent.OnBtnDown(GoodData);
    }
    /// <summary>
    /// 選取
    /// </summary>
    /// <param name="isSelect">是否為已選取</param>
    public void SetSelect(bool isSelect)
    {
        Select.enabled = isSelect;
    }
    /// <summary>
    /// 購買該物品
    /// </summary>
    /// <param name="type">貨幣種類</param>
    public void BuyItem(HeroG_Currency type)
    {
        if (Now > 0)
        {
            GoodData.Buy(Now,type);
            // Resetting to 0 keeps a second BuyItem call from buying the same quantity again.
            Now = 0;
        }
        
    }
}
