using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One wiki list entry: Set shows the book's icon on both images and its title, and pressing the
/// entry opens the book with isWiki true, so ActiveSystem is ignored.
/// </summary>
public class UI_GameGuideWikiSub : MonoBehaviour
{
    public Text Title;
    public Image IconLeft;
    public Image IconRight;
    public UI_GameGuideDataBook Book;

    public void Set(UI_GameGuideDataBook book)
    {
        Book = book;
        Sprite spr;
        spr = IconRight.sprite = Book.Icon;
        IconLeft.sprite = spr;
        Title.text = Book.Title;
    }

    public void Btn_Down()
    {
        UI_GameGuide.DisplayGameGuide(Book, true);
    }
}
