/*
 * Scales this element's size, and its Text font size if there is one, once by screen height
 * relative to testViewHeight. isSet stops repeated Set calls from compounding the scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SetScalePerView : MonoBehaviour 
{
    public static float testViewHeight = 480;
    bool isSet = false;

    void Start()
    {
        Set();
    }

    public void Set()
    {
        if (isSet)
            return;

        RectTransform rect = GetComponent<RectTransform>();
        Vector2 size = rect.sizeDelta;
        // On a 960-pixel-high screen the ratio is 960/480 = 2, which doubles both the size and the
        // font.
        size *= (float)Screen.height / (float)testViewHeight;
        rect.sizeDelta = size;
        Text text = GetComponent<Text>();
        if (text != null)
        {
            float size2 = text.fontSize;
            size2 *= (float)Screen.height / (float)testViewHeight;
            text.fontSize = Mathf.RoundToInt(size2);
        }
        isSet = true;
    }

	void Update () 
    {

	}
}
