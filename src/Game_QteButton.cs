/*
 * A tappable marker that floats beside a linked transform. When tapped while no jump or falling
 * sequence runs, it hands its symbol group to FallingSystem, then greys out and ignores taps for
 * BtnCD seconds. It destroys itself once the linked transform is gone.
 */
using UnityEngine;
using System.Collections;

public class Game_QteButton : TouchableObject
{
    public Transform Link;
    public Vector3 offset;
    public GameObject MsgTarget;
    public FallingSymbolGroup SymbolGroup;
    /// <summary>
    /// Message name passed to FallingSystem together with MsgTarget.
    /// </summary>
    public string SengMsg_FallingEnd = "QteEvent";
    public float BtnCD = 4;
    // Use this for initialization
    public override void OnEnable()
    {
        base.OnEnable();
        SetColor(Color.white);
        GetComponent<Collider2D>().enabled = true;
        transform.SetParent(null);
        transform.localScale = Vector3.one;
		
    }

    public override void OnInputDown()
    {


        if (JumpSystem.isJumping || FallingSystem.isPlay) {
            return;
        }
        FallingSystem.main.AddSymbolGroup(SymbolGroup, MsgTarget, SengMsg_FallingEnd);
        StartCoroutine(DoBtnCD());
    }

    /// <summary>
    /// Counts scaled time, so a lowered Time.timeScale lengthens the cooldown; disabling the
    /// collider is what blocks taps in the meantime.
    /// </summary>
    IEnumerator DoBtnCD() {
        GetComponent<Collider2D>().enabled = false;
        SetColor(new Color(0.7f, 0.7f, 0.7f, 0.5f) );
        StopTip();
        float t = 0;
        while (t < BtnCD) {
            yield return 0;
            t += Time.deltaTime;
        }
        PlayTip();
        SetColor(Color.white);
        GetComponent<Collider2D>().enabled = true;
    }
    void SetColor(Color c) {
        SpriteRenderer[] sr = transform.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer a in sr){
            a.color = c;
        }
    }
    void Update()
    {


        if (Link == null) {
            Destroy(this.gameObject);
            return;
        }

        // Bobs 0.2 units up and down with a 2 second period, stays at z = -55 with x capped at
        // Game.GameLength - 1, then eases toward that point at a rate of ten times the frame time.
        Vector3 np = Link.position + offset + Vector3.up * Mathf.Sin(Time.time * Mathf.PI) * 0.2f;
        np.z = -55;
        np.x =Mathf.Min( np.x, Game.GameLength-1);
        transform.position = Vector3.Lerp(transform.position, np, Time.deltaTime * 10);        
    }

    public void Display(Vector3 pos)
    {
       
        pos.z = -55;
        transform.position = pos;
        gameObject.SetActive(true);
    }
    public void Hide(){
        gameObject.SetActive(false);
    }
}
