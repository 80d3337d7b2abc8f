/*
 * A banner reached through static calls, like the server message box but with no lock and no OK
 * button. SetSubText and SetUrl store values for the next display only. Close hides the root,
 * opens any stored URL once, and then clears isOpen, which makes the manager recompute raycasting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopInfo : UI_UPBase
{

    static UI_TopInfo main;

    public Text Txt;
    public Text SubTxt;
    public GameObject Root;

    static string GoToUrl = string.Empty;

    static string subtxt = string.Empty;

    public static bool isDisplay
    {
        get { return main.Root.activeInHierarchy; }
    }
    //==============================================


    void Awake()
    {
        main = this;
    }

    public static void Display(string info)
    {
        // The text is set before isOpen, so the manager sees the panel open only after its content
        // is filled.
        main.SetText(info);
        main.isOpen = true;
    }

    public static void Display(int languageKey)
    {
        Display(Language.GetText(languageKey));
    }

    public static void SetUrl(string url)
    {
        GoToUrl = url;
    }

    public static void SetSubText(string text)
    {
        subtxt = text;
    }

    void SetText(string info)
    {
        Txt.text = info;
        SubTxt.text = subtxt;
        subtxt = string.Empty;

        Root.SetActive(true);
    }

    public void Close()
    {
        Root.SetActive(false);
        if (GoToUrl != string.Empty)
        {
            Application.OpenURL(GoToUrl); GoToUrl = string.Empty;
        }
        isOpen = false;
    }
}
