/*
 * Spawns pooled effect prefabs at a fixed depth of -50, either by prefab or by name. Names are
 * looked up in a cache filled lazily from every GameObject under the Resources folder Effect, and
 * Attach also parents the new effect to a target.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEffect : MonoBehaviour
{
    static float EffectLayer = -50;

    static Dictionary<string, GameObject> _Effects = new Dictionary<string, GameObject>();

    static Dictionary<string, GameObject> Effects
    {
        get
        {
            // Loading happens whenever the cache is empty, so an empty folder is rescanned on each
            // lookup; among prefabs sharing a name, the last one loaded wins.
            if (_Effects.Count == 0)
            {
                GameObject[] effects = Resources.LoadAll<GameObject>("Effect");

                foreach (GameObject e in effects)
                {
                    _Effects[e.name] = e;
                }
            }
            return _Effects;
        }
    }

    public static GameObject Attach(string effect, Component target)
    {
        return Attach(effect, target, Vector3.zero);
    }

    public static GameObject Attach(string effect, Component target, Vector3 offset)
    {
        // Unknown names return null instead of throwing, so callers must check.
        if (!Effects.ContainsKey(effect))
        {
            return null;
        }
        GameObject result = Attach(Effects[effect], target, offset);
        return result;
    }

    public static GameObject Attach(GameObject effect, Component target, Vector3 offset)
    {
        GameObject result = Create(effect, target.transform.position + offset);
        result.transform.SetParent(target.transform);

        return result;
    }

    public static GameObject Create(string effect, Vector3 pos)
    {
        if (!Effects.ContainsKey(effect))
        {
            return null;
        }

        GameObject result = Create(Effects[effect], pos);

        return result;
    }

    public static GameObject Create(GameObject effect, Vector3 pos)
    {
        Transform t = effect.transform;
        pos.z = EffectLayer;
        GameObject result = ObjectPool.Create(t.gameObject, pos);
        return result;
    }

    void Update()
    {

    }
}
