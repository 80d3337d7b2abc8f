using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a paged guide book. A static entry point hands a UI_GameGuideDataBook to the instance
/// registered with SetMainObject, which resets to the first page and displays it. The arrow buttons
/// then flip pages while the arrows bob sideways.
/// </summary>
public class UI_GameGuide : UI_View
{
    /// <summary>
    /// When false, only requests coming from the wiki list show a book.
    /// </summary>
    public bool ActiveSystem;

    private static UI_GameGuide main;

    public Image BookPage;

    public Text Title;

    public RectTransform ArrowPev;
    /// <summary>
    /// Rest position cached in Start; the bobbing offset is added to it every frame.
    /// </summary>
    private Vector2 ArrowPevPos;

    public RectTransform ArrowNext;
    private Vector2 ArrowNextPos;

    public static void SetMainObject(UI_GameGuide obj)
    {
        main = obj;
    }

    public void Start()
    {
        ArrowPevPos = ArrowPev.anchoredPosition;
        ArrowNextPos = ArrowNext.anchoredPosition;
    }

    private UI_GameGuideDataBook CurrentPlay;
    private int index;

    public static void DisplayGameGuide(UI_GameGuideDataBook book, bool isWiki)
    {
        main.SetBook(book, isWiki);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Outside a running game, UnitLayer is switched off while the guide is open and switched
        // back on when it closes.
        if (!Game.isGameStart)
        {
            UnitLayer.enabled = false;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (!Game.isGameStart)
        {
            UnitLayer.enabled = true;
        }        
    }

    private void SetBook(UI_GameGuideDataBook book, bool isWiki)
    {
        if(!ActiveSystem && !isWiki)
        {
            return;
        }

        CurrentPlay = book;
        Title.text = CurrentPlay.Title;
        index = 0;

        UpdateState();
        Display();
    }

    private void UpdateState()
    {
        BookPage.sprite = CurrentPlay.Books[index];
        // The arrows hide on the first and last page, which keeps Btn_Pev and Btn_Next inside the
        // list; a one-page book shows neither arrow.
        ArrowPev.gameObject.SetActive(index != 0);        
        ArrowNext.gameObject.SetActive(index != (CurrentPlay.Books.Count - 1));
    }

    private float time = 0;
    void Update()
    {
        time += Time.deltaTime;

        // Offset of up to 5 units outward with a 2 s period, in scaled time, so the motion stops
        // when timeScale is 0.
        ArrowPev.anchoredPosition = ArrowPevPos + (Vector2.left * (Mathf.Sin(Mathf.PI * time) * 5));
        ArrowNext.anchoredPosition = ArrowNextPos + (Vector2.right * (Mathf.Sin(Mathf.PI * time) * 5));
    }

    public void Btn_Next()
    {
        index++;
        UpdateState();
    }

    public void Btn_Pev()
    {
        index--;
        UpdateState();
    }

    public void Btn_Close()
    {
        Hide();
    }
}
