/*
 * Builds a random stock of shop goods from the Shop_Goods_Item and Shop_Goods_Equip components
 * under this object, and opens the shop UI on touch. UpdateGoods runs at Start: it clears
 * ShopGoods, draws unlocked items by weight without replacement, may add one weighted equip, then
 * calls ShopInit on each chosen good. In a home scene the UI opens only when the release lands
 * within 0.1 world units of the press and is still over the collider; elsewhere a press opens it
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPC_Businessman : TouchableObject {
    public Home HomeScene;
    public List<Shop_Goods> ShopGoods=new List<Shop_Goods>();
    #region 商店的商品配置
    public int MinItemCount = 5;
    public int MaxItemCount = 5;
    #endregion
    #region PC测试参数

    
    Vector2 DownPos;
    bool isOpenable;

    #endregion

    void Start()
    {
        UpdateGoods();
    }

    void LoadItemGoods()
    {

        var itemStoreLs = new WeightDice<Shop_Goods_Item>();


        Shop_Goods_Item[] ls = GetComponentsInChildren<Shop_Goods_Item>(true);
        foreach (var item in ls)
        {
            if(item.isUnlock)
                itemStoreLs.Add(item, item.Weight);
        }
        // The bound is evaluated again on every pass, so Random.Range is drawn each time; it is
        // capped by the count of all item children, locked or not. With Min and Max both 5,
        // integer Random.Range returns 5.
        for (int i = 0; i < Mathf.Min(ls.Length, Random.Range(MinItemCount, MaxItemCount)); i++)
        {
            ShopGoods.Add(itemStoreLs.CastAndRemove());

        }

        
    }
    void LoadEquipGoods()
    {
        // The equip slot is skipped when a uniform roll exceeds StoreEquipRate, so a rate of 0.3
        // adds an equip about 30% of the time.
        if (Random.Range(0f, 1f) > HeroG_GameRate.StoreEquipRate())
            return;

        var equipStoreLs = new WeightDice<Shop_Goods_Equip>();

        Shop_Goods_Equip[] ls = GetComponentsInChildren<Shop_Goods_Equip>(true);
        foreach (var item in ls)
        {
            if(item.isUnlock)
                equipStoreLs.Add(item, item.Weight);
        }

        // Cast keeps the pick in the dice, since only one equip is drawn.
        ShopGoods.Add(equipStoreLs.Cast());

    }

    void OnOpenUI()
    {
        UI_Shop.ShopDisplay(ShopGoods, this);
    }

    public override void OnInputDown()
    {
        if (HomeScene != null)
        {
            if (HomeScene.isTouchable)
            {  DownPos = touchPositionWorld;
                isOpenable = true;
            }
        }
        else
        {
            OnOpenUI();
        }
    }

    public override void OnInputUp()
    {
        if (isOpenable)
        {
            if (Vector2.Distance(DownPos, touchPositionWorld) <= 0.1f)
            {
                if (GetComponent<Collider2D>().OverlapPoint(touchPositionWorld))
                    OnOpenUI();
            }
        }
        // Reset on every release, so a release without an accepted press does nothing.
        isOpenable = false;
    }

    public void UpdateGoods()
    {
        ShopGoods.Clear();
        
        LoadItemGoods();
        LoadEquipGoods();

        foreach(var good in ShopGoods)
        {
            good.ShopInit();
        }
    }


    public UI_View BackUI
    {
        get {
            // Null outside a home scene.
            return HomeScene != null ? HomeScene.DisplayUI:null;
        }
    }
}
