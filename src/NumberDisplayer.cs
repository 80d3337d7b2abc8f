/*
 * Shows floating damage numbers as one sprite per digit. Display scales the value by
 * GameSetting.DamageDisplayMultiples and rounds it up. Play then builds a pooled parent at z -60
 * with one pooled digit child per character and starts a coroutine that lifts, shrinks and fades
 * the group, then returns every piece to the pool. Awake must run before Display, because Display
 * goes through the static Main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NumberDisplayer : MonoBehaviour
{
    static NumberDisplayer Main;
    public List<Sprite> numList;
    public GameObject NumSub;
    GameObject Content;
    public float DisplayTime = 1;
    public float scale = 2;
    public float space = 0.4f;

	void Update () {
	
	}

    void Awake()
    {
        Main = this;
        Content = new GameObject("NumDis");
        // Hidden from the hierarchy; it is passed to ObjectPool.Create as the source for each
        // number's parent.
        Content.hideFlags = HideFlags.HideInHierarchy;
    }

    public static void Display(float msg, Vector3 target,Color color)
    {
        // Rounds up: 12.1 with a multiple of 1 shows 13.
        int Numint = Mathf.CeilToInt(msg*GameSetting.DamageDisplayMultiples);
        Main.Play(Numint, target,color);
    }

    void Play(int numInt, Vector3 pos, Color color)
    {
        pos.z = -60;
        string sign = numInt + "";
        // Shifts the row left by half its width; 3 digits with space 0.4 sit at -0.6, -0.2 and
        // 0.2.
        float interval =  -(space * sign.Length) / 2;
        GameObject newOne = ObjectPool.Create(Content, pos);
        SpriteRenderer[] srLs = new SpriteRenderer[sign.Length];
        for (int i = 0; i < sign.Length; i++)
        {
            GameObject obj = ObjectPool.Create(NumSub, pos+Vector3.right* interval);
            SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
            // Each decimal digit indexes numList, so the list needs sprites for 0 to 9 in order.
            sr.sprite = numList[int.Parse(sign[i]+"")];
            obj.transform.localScale = Vector3.one;
            obj.transform.SetParent(newOne.transform);
            srLs[i] = sr;
            interval += space;
        }
        StartCoroutine(Display(newOne.transform, srLs, color,pos));
    }

    IEnumerator Display(Transform trs, SpriteRenderer[] srLs,Color color,Vector3 pos)
    {
        // The random start has x in -0.5 to 0.5 and y in -0.5 to 0, then is lifted one unit.
        Vector3 offset = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0), 0);

        offset += Vector3.up;
        
        // Yellow numbers last 2 seconds and others 1; the shared DisplayTime field is overwritten
        // for each number.
        if (color == Color.yellow)
        {
            DisplayTime = 2;
        }
        else
        {
            DisplayTime = 1;
        }


        // Unscaled time keeps the motion running when timeScale is slowed or zero.
        for (float i = 0; i < DisplayTime; i += Time.unscaledDeltaTime)
        {
            float port = i / DisplayTime;

            offset += Vector3.up * Time.unscaledDeltaTime * 0.5f;
            Vector3 targetPos = pos + offset;
            trs.position = targetPos;
            // Scale and alpha fall linearly with progress but stop at half: from port 0.5 onward
            // both stay at 0.5.
            trs.localScale = Vector3.one * scale * Mathf.Max(1 - port, 0.5f);
            Color c = color;
            c.a = Mathf.Max(1- port, 0.5f);
            SetColor(srLs, c);
            
            yield return 0;
        }
            
            

        // Digits go back to the pool first, then their parent.
        for (int i = 0; i < srLs.Length; i++)
            srLs[i].GetComponent<ObjectPoolRecovery>().Kill();
        trs.GetComponent<ObjectPoolRecovery>().Kill();
    }

    void SetColor(SpriteRenderer[] sr,Color c)
    {
        for (int i = 0; i < sr.Length; i++)
            sr[i].color = c;
    }
}
