/*
 * Drives one rock golem hand that follows the Hand transform while it has HP. When OnDie runs, the
 * hand detaches, shows the Broken texture, turns on Projection and sinks toward its starting
 * rotation. After RepairTime seconds of being dead, StartLife restores HP and texture and jumps
 * back to Hand. The Link flag is shared with subclasses: while it is false, LateUpdate keeps
 * copying the rotation but hands positioning to UnLinkMove and to their attack coroutines. Back
 * makes the hand glide onto Hand, then hides itself and shows Hand's renderer.
 */
using UnityEngine;
using System.Collections;

//巨石傀儡 手 体
public class BossRockGolemHand : MonoBehaviour
{
    public GameUnitValue  Root;//绑定root
    public Transform Hand;    //与手对齐的障碍物
    public Texture2D Broken;  //损坏后贴图


    /// <summary>
    /// Captured in Awake so StartLife can put the normal texture back after Broken was shown.
    /// </summary>
    Texture2D InitTexture;
    GameUnitValue Value;
    Transform  initParent;
    Quaternion initRota;
    float RepairCount = 0;
    protected bool Link = true;//是否跟随手
    public float RepairTime = 10f;

    void Awake()
    {
        InitTexture = (Texture2D)GetComponent<Renderer>().material.mainTexture;
        initParent = transform.parent;
        Value = GetComponent<GameUnitValue>();
        // Hand's rotation when Awake ran; a dead hand eases toward it each frame.
        initRota = Hand.transform.rotation;
    }
    
	void LateUpdate ()
    {
        // Once the root is dead, the hand freezes in place and repair never starts.
        if (Root.isDead)
            return;

        if (Value.isDead)// 死亡
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, initRota, Time.deltaTime * 10f);//手掉落到地上
            RepairCount += Time.deltaTime;
            // RepairCount is reset to 0 in OnDie and only grows on dead frames while the root
            // lives. With RepairTime 10, repair starts about 10 seconds after destruction.
            if (RepairCount >= RepairTime)// 修复时间到了 修复
            {
                StartCoroutine(StartLife());  
            }
        }
        else
        {
            transform.rotation = Hand.rotation;
            // Link is false during StartLife, DoBack and subclass attacks, so those can move the
            // hand without being snapped to Hand each frame.
            if (Link)
            {
                transform.position = Hand.position;
                transform.localScale = Hand.localScale;
            }
            else
            {
                UnLinkMove();
            }
        }
	}
    //修复后
    IEnumerator StartLife()
    {
        // Link is cleared first so LateUpdate stops overwriting position while the hand lerps
        // back. Each step lerps from the current position with a growing fraction, so it closes on
        // Hand within about 0.75 seconds.
        GetComponent<Projection>().enabled = false;
        Link = false;
        Value.HpNow = Value.HpMax;
        transform.SetParent(initParent);
        Material mat = GetComponent<Renderer>().material;
        mat.mainTexture = InitTexture;
        mat.color = Color.white;
        for (float i = 0; i < 0.75f; i+=Time.deltaTime)
        {
            transform.position = Vector3.Lerp(transform.position,Hand.position,i/0.75f);//跳回去
            transform.localScale = Hand.localScale;
            yield return 0;
        }
        Link = true;
        GetComponent<Collider2D>().enabled = true;
    }

    protected virtual void UnLinkMove()
    {

    }

    //当手被破坏
    void OnDie()
    {
        // OnDie stops any attack or return coroutine, unparents the hand so it stays where it
        // fell, and greys it out.
        if (Root.isDead)//root 死了的话 血量就不用恢复了所以就不变化了
            return;

        StopAllCoroutines();

        Material mat = GetComponent<Renderer>().material;
        mat.mainTexture = Broken;
        mat.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        RepairCount = 0;
        transform.SetParent(null);
        GetComponent<Projection>().enabled = true;
    }

    void Back()
    {
        StopAllCoroutines();
        StartCoroutine(DoBack());
    }
    
    //和原本手对齐
    IEnumerator DoBack()
    {
        Link = false;
        Value.HpNow = 0;
        GetComponent<Projection>().enabled = false;
        transform.SetParent(initParent);
        for (float i = 0; i < 0.75f; i += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(transform.position, Hand.position, i / 0.75f);
            transform.localScale = Hand.localScale;
            transform.rotation = Hand.rotation;
            yield return 0;
        }
        Link = true;
        GetComponent<Renderer>().enabled = false;
        Hand.GetComponent<Renderer>().enabled = true;
    }
}
