/*
 * Asset describing one guide book: an icon, a localized title looked up from TitleKey on every
 * read, and the page sprites in order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_GameGuideDataBook : ScriptableObject
{
    public Sprite Icon;
    public string Title
    {
        get
        {
            return Language.GetText(TitleKey);
        }
    }

    public List<Sprite> Books;

    public int TitleKey;
}
