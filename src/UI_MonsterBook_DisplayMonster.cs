/*
 * Fills the monster detail panel from a MonsterBook entry and shows it. Display writes the name,
 * the stats and two scrolling text blocks, then places a clone of the monster's unit inside
 * DisplayUnitArea. Hide destroys that clone, hides the panel and calls back into the
 * UI_MonsterBook passed to Display, which re-enables the book's scrolling. Display must run before
 * Hide, because Hide uses the stored parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MonsterBook_DisplayMonster : MonoBehaviour {

    /*======================================*/
    // Variable
    /*======================================*/
    /// <summary>
    /// 怪物名稱
    /// </summary>
    public Text MonsterName;
    /// <summary>
    /// 怪物數值
    /// </summary>
    public Text MonsterValue;
    /// <summary>
    /// 怪物資訊
    /// </summary>
    public Text MonsterInfo;
    /// <summary>
    /// 怪物狀態
    /// </summary>
    public Text MonsterState;
    /// <summary>
    /// 怪物展示區域
    /// </summary>
    public RectTransform DisplayUnitArea;
    /// <summary>
    /// 怪物資訊捲動視窗
    /// </summary>
    public UI_Slider InfoSlider;
    /// <summary>
    /// 怪物狀態捲動視窗
    /// </summary>
    public UI_Slider StateSlider;
    /// <summary>
    /// 實體化的怪物
    /// </summary>
    GameObject EnemyObj;
    /// <summary>
    /// 怪物圖鑑系統腳本
    /// </summary>
    public UI_MonsterBook Parent;
    /// <summary>
    /// 顯示怪物
    /// </summary>
    /// <param name="monster">怪物資料</param>
    public void Display(MonsterBook monster, UI_MonsterBook parent)
    {
        Parent = parent;
        MonsterName.text = monster.MonsterName;

        GameUnitValue val = monster.Monster.Value;
        string info = RichText.Color( CommonWords.Value_HP + ": " , RichTextColor.yellow) + val.HpMax + "\n";
        info += RichText.Color( CommonWords.Value_Dmg + ": " , RichTextColor.yellow ) + val.UnitDamage.DamageString + "\n";
        // Def is shown as a percent with one decimal: 0.1234 becomes 123.4 after scaling, rounds
        // to 123, and displays as 12.3%.
        info += RichText.Color( CommonWords.Value_Def + ": " , RichTextColor.yellow ) + Mathf.Round(val.Def * 1000f) / 10f + "%";
        MonsterValue.text = info;

        MonsterInfo.text = monster.MonsterInfo;
        // The text box is resized to its preferred height, and that height goes to the slider as
        // extra scroll length, so a long description can scroll. The state text below goes through
        // the same steps.
        Vector2 sz = MonsterInfo.rectTransform.sizeDelta;
        sz.y = MonsterInfo.preferredHeight;
        MonsterInfo.rectTransform.sizeDelta = sz;
        InfoSlider.LoadSubs(sz.y);

        MonsterState.text = monster.MonsterStateInfo;
        sz = MonsterState.rectTransform.sizeDelta;
        sz.y = MonsterState.preferredHeight;
        MonsterState.rectTransform.sizeDelta = sz;
        StateSlider.LoadSubs(sz.y);

	CreateUnitDisplay(monster.Monster , monster.Offest , monster.DisplayScale);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 建立展示用單位
    /// </summary>
    /// <param name="enemy">敵人單位</param>
    /// <param name="pos">座標</param>
    /// <param name="scale">大小</param>
    public void CreateUnitDisplay(EnemyUnit enemy, Vector3 pos, float scale)
    {
        // In the clone, the Projection component is turned off and every transform is moved to
        // layer 12. In those two ways the copy differs from the source unit.
        EnemyObj = Instantiate(enemy.gameObject);
        EnemyObj.GetComponent<Projection>().enabled = false;
        Transform[] tars = EnemyObj.GetComponentsInChildren<Transform>();
        foreach (Transform tar in tars)
        {
            tar.gameObject.layer = 12;
        }

        EnemyObj.transform.SetParent(DisplayUnitArea);
        EnemyObj.transform.localPosition = pos;
        // The scale multiplies the prefab's own local scale rather than replacing it.
        EnemyObj.transform.localScale *= scale;
    }
    /// <summary>
    /// 隱藏資料
    /// </summary>
    public void Hide()
    {
        // Destroy is skipped when no clone was created.
        if (EnemyObj != null) Destroy(EnemyObj);
        gameObject.SetActive(false);
	Parent.OnColseDisplayMonster();
    }
}
