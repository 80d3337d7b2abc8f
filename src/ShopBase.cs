using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Callbacks that a commodity row uses to tell its shop about slider changes and selection.
/// </summary>
public class ShopBase:UI_View
{
    /// <summary>
    /// 滑塊時判定->外部調用用
    /// </summary>
    public virtual void OnSliderChange() { }
    /// <summary>
    /// 按鍵下判定->外部調用用
    /// </summary>
    /// <param name="good">物品</param>
    public virtual void OnBtnDown(Shop_Goods good) { }
}
