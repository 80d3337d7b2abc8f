/*
 * Base toggle that shows BooleanState by moving the knob Btn to the positive or negative side of
 * x. Subclasses override BooleanState to read and write a setting. The base setter ignores writes,
 * so Btn_OnSwDown only moves the knob when an override's setter calls DisplaySw.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Switch : MonoBehaviour {

    public RectTransform Btn;

    /// <summary>
    /// 請覆寫此參數
    /// </summary>
    protected virtual bool BooleanState
    {
        get
        {
            return true;
        }
        set
        {
        }
    }

	void OnEnable()
    {
        DisplaySw();
    }

    protected void DisplaySw()
    {
        Vector2 temp = Btn.anchoredPosition;

        // The magnitude of x is kept and only its sign changes: true puts the knob on the positive
        // side.
        if (BooleanState)
            temp.x = Mathf.Abs(temp.x);
        else
            temp.x = -Mathf.Abs(temp.x);

        Btn.anchoredPosition = temp;
    }

    /// <summary>
    /// 當滑鼠按下時
    /// </summary>
    public void Btn_OnSwDown()
    {
        BooleanState = !BooleanState;
    }
}
