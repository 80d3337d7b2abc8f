/*
 * A message box reached through static calls. It shows a main text, a subtext set beforehand that
 * applies only once, and an optional URL that opens when the box closes. A locked message hides
 * the OK button and sets the time scale to 0, which freezes scaled time until other code changes
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ServerMsg : UI_UPBase {

    static UI_ServerMsg main;

    public Text Txt;
    public Text SubTxt;
    public GameObject Root;
    public GameObject OKBtn;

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

    public static void Display(string info, bool isLock)
    {
        main.isOpen = true;
        main.SetText(info, isLock);
    }

    public static void Display(int languageKey, bool isLock)
    {
        Display(Language.GetText(languageKey), isLock);
    }

    public static void SetUrl(string url)
    {
        GoToUrl = url;
    }

    public static void SetSubText(string text)
    {
        subtxt = text;
    }

    void SetText(string info, bool isLock)
    {
        Txt.text = info;
        SubTxt.text = subtxt;
        // Cleared after use, so SetSubText affects only the next Display.
        subtxt = string.Empty;

        OKBtn.SetActive(!isLock);

        Root.SetActive(true);
        if (isLock) Time.timeScale = 0;
    }

    public void Close()
    {
        isOpen = false;
        Root.SetActive(false);
        // The URL opens once and is then cleared, so later closes open nothing.
        if (GoToUrl != string.Empty)
        {
            Application.OpenURL(GoToUrl); GoToUrl = string.Empty;
        }
    }
}
