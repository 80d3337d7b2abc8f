/*
 * Create clones this object under parent at pos + offset in local space, replaces z with a random
 * step of 0.001 between 0 and -0.1, and strips SceneObject from the clone; width tells map
 * builders how far to advance.
 */
using System;
using UnityEngine;

public class SceneObject : MonoBehaviour
{
    public Vector3 offset;
    public float width;
	public GameObject Create(Vector3 pos, Transform parent)
    {
        GameObject clone = (GameObject)Instantiate(gameObject);
        clone.transform.parent = parent;

        Vector3 p = pos + offset;
        p.z = Mathf.Round((UnityEngine.Random.Range(0f, -100f))) / 1000f;
        clone.transform.localPosition = p;
        Destroy(clone.GetComponent<SceneObject>());
        return clone;
    }

}
