/*
 * One configured kind of note, placed in the scene. It holds the sprites, flags, sound names and
 * rating messages, plus virtual hooks that do nothing and can be overridden. Events finds every
 * instance in the scene on first access and caches it in a static list. GetEvent and
 * GetEventByLink pick a random entry that is not an event symbol, and GetEventByLink also requires
 * it to be linkable. PlayHitMsg maps a rating string to its message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FallingSymbolEvent : MonoBehaviour {
    public Sprite Icon;
    public Sprite Base;
    public Sprite Effect;
    public bool isEventSymbol;
    public bool isMayLink;
    public bool isMayLong;
    public bool isTeachMode;
    public float Weight;


    


    public string Sound_Perfect = "SymbolPerfect";
    public string Sound_Great = "SymbolGreat";
    public string Sound_Good = "SymbolGood";
    public string Sound_Bad = "SymbolBad";
    public string Sound_LongHit = "SymbolLongHit";
    public string Sound_Miss = "SymbolMiss";
    public SymbolMsg Message;
    static List<FallingSymbolEvent> _Events;
    public static List<FallingSymbolEvent> Events
    {
        get
        {
            // The list is built only while it is null, so instances created after the first access
            // are not picked up.
            if(_Events == null)
            {
                _Events = new List<FallingSymbolEvent>();
                foreach(FallingSymbolEvent tt in FindObjectsOfType<FallingSymbolEvent>())
                {
                    // Reading Events here re-enters the getter, but _Events is already assigned,
                    // so the getter returns the same list.
                    Events.Add(tt);
                }
            }
            return _Events;
        }
    }

    public static FallingSymbolEvent GetEvent()
    {
        List<FallingSymbolEvent> ls = new List<FallingSymbolEvent>();
        foreach(FallingSymbolEvent ts in Events)
        {
            if(ts.isEventSymbol == false)
            ls.Add(ts);
        }
        // The random index is taken uniformly. If no entry qualifies, Random.Range(0, 0) returns 0
        // and indexing the empty list throws.
        return ls[Random.Range(0, ls.Count)];
    }

    public static FallingSymbolEvent GetEventByLink()
    {
        List<FallingSymbolEvent> ls = new List<FallingSymbolEvent>();
        foreach (FallingSymbolEvent ts in Events)
        {
            if (ts.isEventSymbol == false && ts.isMayLink)
                ls.Add(ts);
        }
        return ls[Random.Range(0, ls.Count)];
    }

    public virtual void OnPerfect()
    {

    }

    public virtual void OnGreat()
    {

    }

    public virtual void OnGood()
    {

    }

    public virtual void OnBad()
    {

    }

    public virtual void OnLongHit()
    {

    }

    public virtual void OnHit(GameUnitValue val,float score)
    {

    }

    public virtual void OnMiss()
    {

    }

    public void PlayHitMsg(string info)
    {
        // A string that matches none of the cases plays nothing.
        switch (info)
        {
            case "Perfect":
                Message.Perfect.Play();
                break;
            case "Great":
                Message.Great.Play();
                break;
            case "Good":
                Message.Good.Play();
                break;
            case "Bad":
                Message.Bad.Play();
                break;
            case "Miss":
                Message.Miss.Play();
                break;
        }
    }

    [System.Serializable]
    public class SymbolMsg
    {
        [System.Serializable]
        public class HitMsgValue
        {
            public string Msg = string.Empty;
            public Color color = Color.white;
            public void Play()
            {
                // Shows the text in the given colour on the "HitMsg" channel of MsgDisplayer.
                MsgDisplayer.Display("HitMsg", Msg, color);
            }
        }

        public HitMsgValue Perfect;
        public HitMsgValue Great;
        public HitMsgValue Good;
        public HitMsgValue Bad;
        public HitMsgValue Miss;
    }
}
