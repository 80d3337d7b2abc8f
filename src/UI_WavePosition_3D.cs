using UnityEngine;

public class UI_WavePosition_3D : MonoBehaviour
{

    public Vector2 WaveForce = Vector2.up;
    public float Speed = 2f;

    private RectTransform rect;
    private float time;
    private Vector2 startPos;

    // Use this for initialization
    void Start()
    {
        // Only x and y of the start position are kept.
        startPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Here Speed multiplies, so the period is 2 / Speed seconds, which is 1 s at Speed 2. The
        // z of localPosition is written as 0.
        transform.localPosition = startPos + WaveForce * Mathf.Sin(time * Mathf.PI * Speed);
    }
}
