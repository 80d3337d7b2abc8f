/*
 * Moves a UI element back and forth along WaveForce around its starting anchored position,
 * following a sine wave.
 */
using UnityEngine;

public class UI_WavePosition : MonoBehaviour
{
    public  Vector2 WaveForce = Vector2.up;
    public float Speed = 2f;

    private RectTransform rect;
    private Vector2 startPos;
    private float time;

    // Use this for initialization
    void Start()
    {
        rect = GetComponent<RectTransform>();
        startPos = rect.anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Speed is the half-period in seconds: with Speed 2, the sine peaks at 1 s and completes a
        // full cycle at 4 s.
        rect.anchoredPosition = startPos + WaveForce * Mathf.Sin(time * Mathf.PI / Speed);
    }
}
