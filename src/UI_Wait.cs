/*
 * A loading indicator. Display shows the root and starts a coroutine that marks the panel open and
 * plays "Loading" one frame later. Hide plays "LoadingOK" and waits before hiding. Close hides at
 * once with no animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Wait : UI_UPBase {

    static UI_Wait main;

    public GameObject Root;
    public Animator Ani;


    public static bool isDisplaying
    {
        get { return main.Root.activeInHierarchy; }
    }

    //===========================================================


    void Awake()
    {
        main = this;
    }

    public static void Display()
    {
        main.Root.SetActive(true);
        main.StartCoroutine(DisplayCoro());
    }

    static IEnumerator DisplayCoro()
    {
        main.isOpen = true;
        yield return 0;
        main.Ani.Play("Loading");
    }

    public static IEnumerator Hide()
    {
        main.Ani.Play("LoadingOK");
        float t = 0;
        // Unscaled time lets the wait finish even while timeScale is 0, as after a locked server
        // message.
        while (t < 0.75f) { yield return 0; t += Time.unscaledDeltaTime; }
        
        main.isOpen = false;
        main.Root.SetActive(false);
    }

    public static void Close()
    {
        main.isOpen = false;
        main.Root.SetActive(false);
    }
}
