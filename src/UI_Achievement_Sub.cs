/*
 * Is one row of the achievement list. The instance the screen holds as a template creates rows
 * with Draw, which takes a pooled GameObject or clones the template, parents it next to the
 * template, positions it and fills it through SetBook. Del returns a row to a static queue shared
 * by all rows. GetReward claims an achievement: it grants the badge and rewards, marks the
 * achievement as claimed, redraws the row, shows the reward display, then either waits on the
 * item-full dialog or saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using UnityEngine.UI;

using System;

public class UI_Achievement_Sub : MonoBehaviour
{
    public Text AchievementName;
    public UIValueBar Progess;
    public Text AchievementCount;

    public Text CompleteCount;

    public GameObject View_Progess;
    public GameObject View_GetReward;
    public GameObject View_Complete;

    public UI_ItemFull ItemFull;

    public UI_MissionGetReward RewardDisplayer;

    [NonSerialized]
    public Data_Achievement Achievement;

    /// <summary>
    /// Being static, the pool is shared by every row and outlives each screen opening.
    /// </summary>
    private static Queue<GameObject> ObjQueue = new Queue<GameObject>();
    
    public UI_Achievement_Sub Draw(Data_Achievement ach, Vector2 pos)
    {
        GameObject Obj = null;
        if (ObjQueue.Count > 0)
        {
            Obj = ObjQueue.Dequeue();
        }
        else
        {
            // The clone copies the template GameObject as it stands.
            Obj = (GameObject)Instantiate(base.gameObject);
        }
        RectTransform rTrs = Obj.GetComponent<RectTransform>();
        // Sharing the template's parent puts every row in the same container, so anchoredPosition
        // offsets stack them.
        rTrs.SetParent(transform.parent);
        rTrs.localScale = Vector3.one;
        rTrs.anchoredPosition = pos;
        UI_Achievement_Sub book = Obj.GetComponent<UI_Achievement_Sub>();
        book.SetBook(ach);
        return book;
    }

    void SetBook(Data_Achievement ach)
    {
        // All three views are hidden first and then exactly one is shown: progress when
        // incomplete, get-reward when complete but unclaimed, complete when claimed.
        View_Progess.SetActive(false);
        View_GetReward.SetActive(false);
        View_Complete.SetActive(false);

        Achievement = ach;
        AchievementName.text = ach.AchievementName;
        // Builds Info1 + "(current/count)" + Info2, for example Info1 + "(3/10)" + Info2.
        string desc = ach.AchievementInfo1 + "(" + TransType(ach.Current, ach.unitType) + "/" + TransType(ach.Count, ach.unitType) + ")" + ach.AchievementInfo2;
        AchievementCount.text = CompleteCount.text = desc;

        Progess.Slider = ach.Progess;
        Progess.NoLerp();
        if (ach.isComplete)
        {
            if (ach.isGetReward)
            {
                View_Complete.SetActive(true);
            }
            else
            {
                View_GetReward.SetActive(true);
            }
        }
        else
        {
            View_Progess.SetActive(true);
        }
        // Pooled rows come back deactivated from Del, so the row is switched on here.
        gameObject.SetActive(true);
    }

    string TransType(int data, Data_Achievement.UnitType typ)
    {
        string result = string.Empty;
        switch (typ)
        {
            case Data_Achievement.UnitType.Time:
                // Splits seconds into parts and skips any that are zero. 3725 gives 1h, then 125
                // remains, giving 2m and 5s, so "1h2m5s". 3600 gives "1h", and 0 gives an empty
                // string.
                int h = data >= 3600 ? (data - (data % 3600)) / 3600 : 0;
                data -= h * 3600;
                int m = data >= 60 ? (data - (data % 60)) / 60 : 0;
                int s = data % 60;
                result = (h > 0 ? h + "h" : string.Empty) + (m > 0 ? m + "m" : string.Empty) + (s > 0 ? s + "s" : string.Empty);
                break;
            // Count values print as plain numbers; any other unit type yields an empty string.
            case Data_Achievement.UnitType.Count:
                result = data + "";
                break;
        }
        return result;
    }

    public void GetReward()
    {
        StartCoroutine(GetRewardCoro());
    }

    IEnumerator GetRewardCoro()
    {
        RewardDisplayer.gameObject.SetActive(true);

        MainData.AddBadge(this.Achievement.Badge);
        foreach (MissionReward r in this.Achievement.Reward)
        {
            // Each reward runs as its own coroutine on this row and is not awaited.
            StartCoroutine(r.GetReward());
        }
        // The flag is set before SetBook, so the redraw shows the complete view instead of the
        // claim button.
        this.Achievement.isGetReward = true;

        SetBook(this.Achievement);
        yield return StartCoroutine(RewardDisplayer.DisplayCoro(this.Achievement));

        // When items or equipment overflowed, the item-full dialog is shown and the coroutine
        // waits until it closes. The save call sits only in the other branch.
        if (ItemSystem.FullItem.Count > 0 || EquipSystem.FullEquips.Count > 0)
        {
            ItemFull.Display();
            while (ItemFull.isActiveAndEnabled)
            {
                yield return 0;
            }
        }
        else
        {
            MainData.SaveXml();
        }
    }

    public void Del()
    {
        // Achievement is left as it is; SetBook overwrites it when the row is reused.
        gameObject.SetActive(false);
        ObjQueue.Enqueue(gameObject);
    }
}
