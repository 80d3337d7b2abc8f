/*
 * A depth layer that holds an int or float id and a size; StageScene uses these to place it, and
 * UpdateLayerObjectZ spreads direct children over tiny z steps so they get different depths.
 */
using System;
using UnityEngine;

public class SceneLayer : MonoBehaviour
{
    public int Layer;
    public float FloatLayer;
    public Vector2 size;
    public bool isFloat;

    public void UpdateLayerObjectZ()
    {
        foreach (Transform t in transform)
        {
            Vector3 localPos = t.localPosition;
            // z falls on steps of 0.0001 between 0 and -0.01.
            localPos.z = Mathf.Round(UnityEngine.Random.Range(0f, -100f)) / 10000f;
            t.localPosition = localPos;
        }
    }
}
