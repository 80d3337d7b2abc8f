/*
 * Base class for a shop entry: price, draw weight, stock count and a stage-based unlock.
 * Subclasses override its virtual members for icon, info text, restocking and purchase.
 */
using UnityEngine;
using System;

public class Shop_Goods : MonoBehaviour {
	

	public int UnlockByStageID;
	[NonSerialized]
	public int Count = 0;

    public float    Weight = 1;
    public int Price=100;

    public void Start()
    {
        // Raises the price to at least 1.
        Price = Mathf.Max(Price, 1);
    }
    public virtual void ShopInit()
    {
		Count = 1;
	}	

	public virtual Sprite Icon{
		get{
			return null;
		}
	}

	public virtual string Info{
		get{
			return "";
		}
	}

	/// <summary>
	/// Money and Badge both charge count × Price, so 3 at price 100 costs 300; only Money lowers
	/// Count, and Gem does nothing here.
	/// </summary>
	public virtual void Buy(int count,HeroG_Currency type){
		switch (type)
		{
		case HeroG_Currency.Money:
			MainData.CostMoney(count * Price);
			Count-= count;
			break;
		case HeroG_Currency.Badge:
			MainData.CostBadge(count * Price);
			break;
		case HeroG_Currency.Gem:
			break;
		}
	}

    public virtual bool isUnlock
    {
        get
        {
			// Unlocked once the stage in UnlockByStageID is unlocked.
			return StageSystem.CheckStageUnlock(UnlockByStageID);
        }
    }

}
