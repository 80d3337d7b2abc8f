/*
 * Spawns, places and keys a stage's traps and relays keyed board events to them. The trap list and
 * tip registry are static and shared by every TrapSystem. LoadTrap spreads random traps over the
 * stage, then LoadFiexdTrap adds fixed ones at set fractions of its length. Clear empties the list
 * and destroys the children.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapSystem : MonoBehaviour
{
    static List<Trap> Traps = new List<Trap>();



    /// <summary>
    /// Components currently asking for a trap tip; isDisplayTrapTip is true while any are
    /// registered.
    /// </summary>
    static List<Component> TipObjs = new List<Component>();

    public static bool isDisplayTrapTip
    {
        get
        {
            return TipObjs.Count > 0;
        }
    }

    public static void OnEventDown(string key)
    {
        if (key == string.Empty)
            return;

        for (int i = 0; i < Traps.Count; i++)
        {
            var _t = Traps[i];
            // Destroyed traps compare equal to null in Unity and are skipped.
            if (_t == null)
                continue;
            if (!_t.isActiveAndEnabled)
                continue;
            if (key != _t.Key)
                continue;

            // A match forwards the event to that trap; nested traps are in the list themselves.
            _t.SendMessage("OnBoardDown", SendMessageOptions.DontRequireReceiver);
        }
    }


    public static void OnEventUp(string key)
    {
        if (key == string.Empty)
            return;

        for (int i = 0; i < Traps.Count; i++)
        {
            var _t = Traps[i];
            if (_t == null)
                continue;
            if (!_t.isActiveAndEnabled)
                continue;
            if (key != _t.Key)
                continue;

            _t.SendMessage("OnBoardUp", SendMessageOptions.DontRequireReceiver);
        }
    }

    static float TrapLayer = -1;

    public static void AddTipObj(Component obj)
    {
        TipObjs.Add(obj);
    }

    public static void RemoveTipObj(Component obj)
    {
        TipObjs.Remove(obj);
    }

    public void LoadTrap(Data_Stage stage, StageGroup Group)
    {
        foreach (var _trap in stage.TrapObjects)
        {
            var trap = _trap.CreateObject;
            // The integer Random.Range excludes the maximum, so CountMin 1 and CountMax 3 give 1
            // or 2 copies.
            var count = Random.Range(_trap.CountMin, _trap.CountMax);
            for (int i = 0; i < count; i++)
            {
                GameObject go = Instantiate(trap.gameObject);
                var comp = go.GetComponent<Trap>();


                comp.SetDamageScale(stage.TrapAtkScale * Group.TrapAtkScale);

                Traps.Add(comp);
            }
        }
        // Spacing uses the stage length minus one screen width, or the full length if that is not
        // positive.
        float min = ViewInfo.ScreenWorldSize.x;
        float len = stage.Length - min;
        if (len <= 0)
        {
            len = stage.Length;
        }
        // Even gaps with up to 20% jitter: length 40 and 3 traps give 10, 20 and 30, each plus or
        // minus 2.
        float blank = len / (Traps.Count + 1);

        int id = 1;
        foreach (var trap in Traps)
        {
            float pos = (blank * id);
            pos += blank * Random.Range(-1f, 1f) * 0.2f;
            Vector3 i = new Vector3(pos, trap.transform.position.y, TrapLayer);
            trap.transform.position = i;
            trap.transform.SetParent(transform);
            id++;
        }

        // Runs after the spacing loop, so fixed traps keep their set positions.
        LoadFiexdTrap(stage, Group);
    }

    public void LoadFiexdTrap(Data_Stage stage, StageGroup Group)
    {
        foreach (var _trap in stage.FiexdTrapObjects)
        {

            // port is a fraction of the stage length, mirrored when the game is flipped: 0.2
            // becomes 0.8.
            float p = Game.isFlip ? 1 - _trap.port : _trap.port;

            var i = new Vector3(stage.Length * p, _trap.CreateObject.transform.position.y, TrapLayer);
            var go = Instantiate(_trap.CreateObject, i, _trap.CreateObject.transform.rotation) as GameObject;
            go.transform.SetParent(transform);

            foreach (var trap in go.GetComponentsInChildren<Trap>())
            {
                trap.SetDamageScale(stage.TrapAtkScale * Group.TrapAtkScale);

                Traps.Add(trap);
                // Every Trap under the fixed object gets the entry's Key, so OnEventDown and
                // OnEventUp can reach it.
                trap.Key = _trap.Key;
            }
        }
    }

    public void Clear()
    {
        Traps.Clear();
        // Drops destroyed tip objects, stepping i back after each removal so the shifted entry is
        // not skipped.
        for (int i = 0; i < TipObjs.Count; i++)
        {
            if (TipObjs[i] == null)
            {
                TipObjs.RemoveAt(i);
                i--;
            }
        }
        // Destroys every child, including each trap the two load methods parented here.
        foreach (Transform i in transform)
        {
            Destroy(i.gameObject);
        }
    }
}
