using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件响应控制台
/// </summary>
public class EventConsole : MonoBehaviour
{
    [System.Serializable]
    public class EventInfo
    {
        public string Key;
        public GameObject Target;
        public string Method;
    }
    public List<EventInfo> Events = new List<EventInfo>();
    /// <summary>
    /// Static, so entries from every EventConsole awakened stay registered until that console is
    /// destroyed.
    /// </summary>
    static List<EventInfo> _Events = new List<EventInfo>();

    void Awake()
    {
        foreach (var eve in Events) { _Events.Add(eve); }
    }

    void OnDestroy()
    {
        foreach (var eve in Events) { _Events.Remove(eve); }
    }

    /// <summary>
    /// Calls every entry whose key matches; a destroyed Target throws when SendMessage is used on
    /// it.
    /// </summary>
    public static void CallEvent(string key)
    {
        foreach (var eve in _Events)
        {
            // DontRequireReceiver makes a missing method name do nothing instead of logging an
            // error.
            if (eve.Key == key) { eve.Target.SendMessage(eve.Method, SendMessageOptions.DontRequireReceiver); }
        }
    }
}
