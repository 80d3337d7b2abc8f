/*
 * Technology screen where four tabs each list the technologies of one TechnologyType, and a
 * counter shows either crystals or gems. DrawTecList is a coroutine that clears the old rows,
 * clones the TecItem template once per technology at one per frame, stacks them downward and
 * reloads the slider. While it runs, isDrawingList blocks tab switches. Clicking a row opens
 * UpgradeView and switches the counter to match that technology's cost type. The static main lets
 * UpdateGem refresh the gem count from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_Technology : UI_View_SupportGameGuide {

    /// <summary>
    /// Holds the last enabled instance, used by the static UpdateGem.
    /// </summary>
    private static UI_Technology main;

    public UI_Slider Slider;
    public UI_TechnologyItem TecItem;
    public RectTransform TagArmy;
    public RectTransform TagHero;
    public RectTransform TagFacility;
    public RectTransform TagSpecial;
    public UI_TechnologyUpgrade UpgradeView;
    public Text CrystalCount;
    public Image ItemTexture;
    public Sprite Gem;
    public Sprite Crystal;

    public TechnologyType CurrentTag;
    private List<UI_TechnologyItem> TecList = new List<UI_TechnologyItem>();
    private Queue<UI_TechnologyItem> TecItemLs = new Queue<UI_TechnologyItem>();

    private bool isDisplayGem;
    private bool isDrawingList;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Reset on enable, because disabling the object stops a running draw coroutine before it
        // can clear the flag.
        isDrawingList = false;
        DrawArmy();
        DrawCrystalCount();
        main = this;
    }

    public void DrawArmy()
    {
        // Ignored while a list is still drawing, so tabs cannot start overlapping draws.
        if (!isDrawingList)
        {
            StartCoroutine(DrawTecList(TechnologyType.Army));
            SetScale(TagArmy);
        }
    }

    public void DrawHero()
    {
        if (!isDrawingList)
        {
            StartCoroutine(DrawTecList(TechnologyType.Hero));
            SetScale(TagHero);
        }
    }

    public void DrawFacility()
    {
        if (!isDrawingList)
        {
            StartCoroutine(DrawTecList(TechnologyType.Facility));
            SetScale(TagFacility);
        }
    }

    public void DrawSpecial()
    {
        if (!isDrawingList)
        {
            StartCoroutine(DrawTecList(TechnologyType.Special));
            SetScale(TagSpecial);
        }
    }

    private void SetScale(RectTransform target)
    {
        TagArmy.localScale = 
        TagHero.localScale =
        TagFacility.localScale = 
        TagSpecial.localScale = Vector3.one;
        // The chosen tab is enlarged to 1.1 times, and the others go back to 1.
        target.localScale = Vector3.one * 1.1f;
    }

    public void DrawCrystalCount()
    {
        isDisplayGem = false;
        ItemTexture.sprite = Crystal;
        // Shows the count of item ID 1 next to the Crystal sprite.
        CrystalCount.text = "x" + ItemSystem.ItemCount(1);
    }

    public void DrawGemCount()
    {
        isDisplayGem = true;
        ItemTexture.sprite = Gem;
        CrystalCount.text = "x" + MainData.GetGem();
    }

    public IEnumerator DrawTecList(TechnologyType type)
    {
        isDrawingList = true;
        // Waits a frame before clearing and another before spawning rows.
        yield return 0;
        CurrentTag = type;
        ClearTec();
        float height = 70;
        float space = 10;
        Vector2 Pos = Vector2.zero;
        yield return 0;

        foreach (Data_Technology i in TechnologySystem.GetTechnologyList(type))
        {
            GameObject drawTec = Instantiate(TecItem.gameObject);
            UI_TechnologyItem tecScr = drawTec.GetComponent<UI_TechnologyItem>();
            RectTransform rect = tecScr.GetComponent<RectTransform>();
            rect.SetParent(TecItem.transform.parent);
            rect.localScale = Vector3.one;
            rect.anchoredPosition = Pos;
            // Each row sits 80 units below the previous one, giving y values of 0, -80 and -160
            // for three rows.
            Pos += Vector2.down * (height + space);
            tecScr.SetTec(this, i);
            tecScr.gameObject.SetActive(true);
            TecList.Add(tecScr);
            // One row is added per frame, so a long list spreads over several frames while
            // isDrawingList stays true.
            yield return 0;
        }

        yield return 0;
        Slider.LoadSubs();

        isDrawingList = false;
    }

    private UI_TechnologyItem getTecItem()
    {
        if (TecItemLs.Count > 0)
        {
            return TecItemLs.Dequeue();
        }
        else
        {
            GameObject tec = Instantiate(TecItem.gameObject);
            UI_TechnologyItem tecScr = tec.GetComponent<UI_TechnologyItem>();
            return tecScr;
        }
    }

    private void DelTecItem(UI_TechnologyItem item)
    {
        item.gameObject.SetActive(false);
        TecItemLs.Enqueue(item);
    }

    public void TecButtonDown(Data_Technology tec, UI_TechnologyItem item)
    {
       
        // The counter switches to the currency this technology spends.
        UpgradeView.Display(this, tec, item);
      
        if (tec.isCostGem)
        {
            DrawGemCount();
        }
        else
        {
            DrawCrystalCount();
        }
    }

    private void ClearTec()
    {
        foreach (UI_TechnologyItem i in TecList)
        {
            Destroy(i.gameObject);
        }

        TecList.Clear();
        // The slider reloads right after clearing, and again in DrawTecList once the rows exist.
        Slider.LoadSubs();
    }

    /// <summary>
    /// 確保目前介面是顯示寶石的狀態，準備刷新寶石數量
    /// </summary>
    public static void UpdateGem()
    {
        // Refreshes only while the counter shows gems, so a crystal view is left alone.
        if (main != null && main.isDisplayGem)
        {
            main.DrawGemCount();
        }
    }
}
