/*
 * Builds one row of the monster book list. Draw clones this component's GameObject as a template,
 * under the same parent, at the given anchored position. SetBook then fills the clone's icon,
 * name, kill count and badge from a MonsterBook entry. UI_MonsterBook keeps the returned clones
 * and destroys them before each redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MonsterBookMonsterBtn : MonoBehaviour
{

    /*======================================*/
    // Variable
    /*======================================*/
    /// <summary>
    /// 怪物頭像
    /// </summary>
    public Image MonsterIcon;
    /// <summary>
    /// 怪物名稱
    /// </summary>
    public Text MonsterName;
    /// <summary>
    /// 怪物殺死數量
    /// </summary>
    public Text MonsterCount;
    /// <summary>
    /// 有可領取獎勳時顯示的GameObject
    /// </summary>
    public GameObject BadgeIcon;

    /// <summary>
    /// 按鈕的怪物資料
    /// </summary>
    [System.NonSerialized]
    public MonsterBook Monster;

    /*======================================*/
    // function 
    /*======================================*/
    /// <summary>
    /// 繪製怪物按鈕
    /// </summary>
    /// <param name="mon">怪物資料</param>
    /// <param name="pos">怪物座標</param>
    /// <returns>實體化的自身腳本</returns>
    public UI_MonsterBookMonsterBtn Draw(MonsterBook mon, Vector2 pos)
    {
        // Instantiate copies the template's active state, and SetBook activates the copy at the
        // end, so the template itself can stay hidden.
        GameObject obj = Instantiate(gameObject);
        RectTransform rect = obj.GetComponent<RectTransform>();
        rect.SetParent(transform.parent);
        rect.localScale = Vector3.one;
        rect.anchoredPosition = pos;
        UI_MonsterBookMonsterBtn scr = obj.GetComponent<UI_MonsterBookMonsterBtn>();
        scr.SetBook(mon);
        return scr;
    }

    /// <summary>
    /// 設定怪物
    /// </summary>
    /// <param name="mon">怪物資料</param>
    public void SetBook(MonsterBook mon)
    {
        Monster = mon;
        MonsterIcon.sprite = mon.DisplayIcon;
        MonsterName.text = mon.MonsterName;
        // The count is always shown against a fixed 999. It turns yellow only once the entry is
        // complete and its reward has been taken; for example, 42/999 on an incomplete entry stays
        // plain.
        bool cmp = Monster.isComplete && mon.isGetReward;
        MonsterCount.text = cmp ? RichText.Color(mon.KillCount + "/999", RichTextColor.yellow) : mon.KillCount + "/999";
        // The badge marks a complete entry whose reward is still unclaimed, and UI_MonsterBook
        // hides it when the reward is taken.
        BadgeIcon.SetActive(Monster.isComplete && !Monster.isGetReward);
        gameObject.SetActive(true);
    }

}
