using UnityEngine;
public class LightMask : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Holds a point and the sprite renderer tied to it; nothing in this class reads it yet.
    /// </summary>
    public class lightPoint
    {
        public Vector2 point;
        public SpriteRenderer sr;
    }
}
