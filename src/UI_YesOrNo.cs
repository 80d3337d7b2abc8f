/*
 * A yes/no prompt. StartSelect runs Show, which opens the panel and forces the camera on. Show
 * then waits until Btn_Yes or Btn_No hides the root, and restores the camera's earlier state.
 * Callers read Anser after the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_YesOrNo : UI_UPBase {

    static UI_YesOrNo main;

    public Text text;
    public GameObject Root;

    public Camera cam;

	//===============================

    static bool _anser;
    public static bool Anser { get { return _anser; } }

    static object _pevFunction;
    public static object PevFunction { get { return _pevFunction; } }


    void Awake()
    {
        main = this;
    }

    public static IEnumerator StartSelect(object function, string Info)
    {
        yield return main.StartCoroutine(main.Show(Info));
        // This is set only after the answer, so while the prompt waits PevFunction still holds the
        // object from the previous call.
        _pevFunction = function;
    }

    IEnumerator Show(string Info)
    {
        main.isOpen = true;
        bool camstate = cam.gameObject.activeSelf;
        cam.gameObject.SetActive(true);
        text.text = Info;
        Root.SetActive(true);
        while(Root.activeInHierarchy)
        {
            yield return 0;
        }
        cam.gameObject.SetActive(camstate);
        isOpen = false;
    }

    public void Btn_Yes()
    {
        _anser = true;
        Root.SetActive(false);

    }

    public void Btn_No()
    {
        _anser = false;
        Root.SetActive(false);
    }
}
