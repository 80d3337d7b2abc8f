/*
 * Creates a child shadow sprite once in Start. Each LateUpdate, it places the shadow on the ground
 * line y=2 at depth 9, shifted sideways in proportion to the owner's height above that line.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
    private Transform shadowObj;
    public Sprite shadow;
    public Color ShadowColor = new Color(0, 0, 0, 0.1f);
    private float ground = 2;
    private float ShadowLayer = 9;
    public float scale = 1;
    public float LightDirection = -0.2f;

    private void Start()
    {
        if (this.shadowObj != null)
            return;
        var ShadowObj = new GameObject("Shadow");
        this.shadowObj = ShadowObj.transform;
        var sprite = ShadowObj.AddComponent<SpriteRenderer>();
        sprite.color = ShadowColor;
        sprite.sprite = shadow;
        ShadowObj.transform.localScale = Vector3.one * scale;
        shadowObj.transform.SetParent(transform);
        
    }
    /// <summary>
    /// LateUpdate runs after this frame's movement, so the shadow follows the final position.
    /// </summary>
    void LateUpdate()
    {
        if (shadowObj == null)
            return;
        var vec = transform.position;
        vec.z = ShadowLayer;
        // With defaults, an owner at y=4 gets its shadow shifted by (4-2)*-0.2 = -0.4 in x.
        vec.x += (vec.y - (ground)) * LightDirection;
        vec.y = ground;
        shadowObj.position = vec;
    }
}
