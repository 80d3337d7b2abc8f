/*
 * Finds child objects by name. The single-name form checks only the direct children of the given
 * object and returns the first match or null. The array form follows the names as a path, one
 * level per name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonTool : MonoBehaviour
{
    public static GameObject GetChildByFa(GameObject InFa, string ChindName)
    {
        foreach (Transform body in InFa.gameObject.GetComponentInChildren<Transform>())
        {
            if (body.gameObject.name == ChindName)
            {
                return body.gameObject;
            }
        }
        return null;
    }

    public static GameObject GetChildByFa(GameObject InFa, string[] ChindName)
    {
        GameObject t = InFa;
        for (int i = 0; i < ChindName.Length; i++)
        {
            t = GetChildByFa(t, ChindName[i]);
        }
        return t;
    }
}
