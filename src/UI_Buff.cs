/*
 * Shows one active rune buff as an icon with a draining cooldown fill and a stack count. SetBuff
 * binds the data and duration. AttachCount stacks a repeat of the same buff. Update advances the
 * timer and passes itself to BuffSystem.BuffEnd once the timer is full.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;
using System.Collections.Generic;

public class UI_Buff : MonoBehaviour
{
    float currentTime = 0;
    public Image ImageCd;
    public Image ImageIcon;
    public Text TextBuffCount;
    public Text TextBuffCount_Shadow;
    Data_RuneBuff Buff;
    float endTime = 10;
    int BuffCount = 1;

    public Dictionary<string,float> Tags
    {
        get
        {
            var ret = new Dictionary<string, float>();
            foreach (var tag in Buff.Tags)
            {
                // Each tag grows linearly with every stack past the first: value 5 with growing 2
                // at three stacks gives 5 + 2 * 2 = 9.
                ret[tag.tag] = tag.value + (BuffCount - 1) * tag.growing;
            }
            return ret;
        }
    }

    public bool AttachCount(Data_RuneBuff buff)
    {
        if (buff == this.Buff)
        {
            this.BuffCount++;
            // Stacks stop at MaxCount, but the timer restarts either way.
            this.BuffCount = Mathf.Min(this.BuffCount,this.Buff.MaxCount);
            currentTime = 0;
            TextBuffCount.text = TextBuffCount_Shadow.text = BuffCount + "";
            // Switching the object off and on again fires its disable and enable events once more.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            return true;
        }
        return false;
    }

    public void SetBuff(Data_RuneBuff buff)
    {
        this.Buff = buff;
        ImageIcon.sprite = buff.Icon;
        endTime = buff.time;
        TextBuffCount.text = TextBuffCount_Shadow.text = BuffCount + "";
    }

    void Update()
    {
        // A zero duration means the buff never expires, and returning here also avoids dividing by
        // zero below.
        if (endTime == 0)
            return;

        currentTime = Mathf.Min(currentTime + Time.deltaTime, endTime);
        ImageCd.fillAmount = 1 - currentTime / endTime;

        if (currentTime == endTime)
        {
            BuffSystem.BuffEnd(this);
        }

    }
}
