/*
 * Shows floating damage numbers on the UI, using pooled copies of one template instance. The first
 * instance to run Start becomes the static template and is deactivated, so Display can only be
 * called after that. Display clones the template through ObjectPool under the template's parent
 * and calls Play on the copy, which sets text, color and size and starts a coroutine. That
 * coroutine drifts the label upward above a world point and shrinks and fades it to half over
 * DisplayTime in unscaled time, then calls Kill.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DamageDisplay : OPObject {
    /// <summary>
    /// Template instance that every Display call clones; it is set only once, by the first Start.
    /// </summary>
    private static DamageDisplay Mono;
    public Camera cam;

    private Vector3 startPos;

    /// <summary>
    /// Up carries the given color; text gets the same alpha with black RGB and is the label that is
    /// positioned.
    /// </summary>
    public Text Up;
    public Text text;
    public Font TwFont;
    public Font EnFont;
    public float time = 2;
    float DisplayTime = 0;
    public float scale = 2;
    /// <summary>
    /// Play adds a random leftward amount to this on every call, so the value keeps growing on a
    /// reused pooled copy.
    /// </summary>
    public Vector3 force = Vector3.up * 9.8f;


	// Use this for initialization
	void Start () {
	    if(Mono == null)
        {
            Mono = this;
            gameObject.SetActive(false);
        }
	}

    public static Text Display(float msg , Vector3 target ,Color color)
    {
        // Rounded up after scaling, e.g. 3.25 with a multiple of 10 shows "33".
        string damageText = Mathf.Ceil( msg * GameSetting.DamageDisplayMultiples) + string.Empty;

        return Display(damageText, target, color, true);
    }

    public static Text Display(string msg, Vector3 target, Color color, bool isEnglishFront)
    {
        GameObject g = ObjectPool.Create(Mono.gameObject, Vector3.zero);
        g.transform.SetParent(Mono.transform.parent);

        return g.GetComponent<DamageDisplay>().Play(msg, target, color, isEnglishFront);
    }

    public Text Play(string msg,Vector3 target , Color color ,bool isEnglishFront)
    {
        force += Vector3.left * Random.Range(1,1.5f);
        Up.text = text.text = msg;
        Up.color = color;

        // Exact yellow marks a larger, longer-lived number: twice the time and 1.5 times the
        // template's font size, rounded to an int.
        if(color == Color.yellow)
        {
            DisplayTime = time * 2;
            Up.fontSize = text.fontSize = Mathf.RoundToInt( Mono.text.fontSize * 1.5f);
        }
        else
        {
            DisplayTime = time;
            Up.fontSize = text.fontSize = Mono.text.fontSize;
        }

        StartCoroutine(Display(target));


        return text;
    }

    private IEnumerator Display(Vector3 target)
    {
        // Starts at a random spread of ±0.5 across and up to 0.5 down, then is raised 1 unit above
        // the target.
        Vector3 offset = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0), 0);
        offset += Vector3.up;

        // Unscaled time keeps the animation running when Time.timeScale is changed.
        for (float t = 0; t < DisplayTime; t += Time.unscaledDeltaTime)
        {
            float port = t / DisplayTime;

            offset += Vector3.up * Time.unscaledDeltaTime * 0.5f;


            Vector3 targetPos = target + offset;

            text.rectTransform.anchoredPosition = ViewInfo.WorldToUiView(cam, targetPos);
            // Scale and alpha fall linearly to half at the midpoint of DisplayTime and stay at 0.5
            // after that.
            this.transform.localScale = Vector3.one * scale * Mathf.Max(1 - port, 0.5f);


            Color color = Up.color;
            color.a = Mathf.Max(1 - port, 0.5f);
            Up.color = color;

            color.r = color.g = color.b = 0;
            text.color = color;


            yield return 0;
        }

        Kill();
    }
}
