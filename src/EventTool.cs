/*
 * A first-in, first-out queue of string-array events: AddEvent appends, and GetNewEvent removes
 * and returns the oldest. An empty queue yields the pair "null","null" instead of nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventTool
{
    List<string[]> DoEvent = new List<string[]>(); //存放ＵＩ事件．

    //新增ＵＩ作业．
    public void AddEvent(string[] InEvent)
    {
        DoEvent.Add(InEvent);
    }

    //取得最新一项做业．
    public string[] GetNewEvent()
    {
        if (DoEvent.Count == 0)
        {
            return new string[] { "null","null"};
        }
        string[] CurEvent = DoEvent[0];
        DoEvent.RemoveAt(0);
        return CurEvent;
    }

    public int GetEventLen()
    {
        return DoEvent.Count;
    }

    public void EventClear()
    {
        DoEvent.Clear();
    }
}
