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
            // Rounding a value in the range 0 to -0.01 always gives 0, so every child ends up at z
            // 0.
            localPos.z = Mathf.Round((UnityEngine.Random.Range(0f, -100f) / 10000f));
            t.localPosition = localPos;
        }
    }
}
