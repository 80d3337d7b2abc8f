/*
 * Fills the stage from a MapStyle: it sets the light color, stores the width in StageScene.Width,
 * then draws the main ground, the other ground layers, the object layers and the smoke layers in
 * that order. Each pass fetches its layer from StageScene, by float or int id depending on
 * style.FloatLayer. It sizes the layer to at least one screen wide, names it, and places clones in
 * the layer's local space. Ground layers tile pieces end to end, object layers step across with
 * random gaps, and smoke layers scatter a random count at fractional positions.
 */
using System;
using UnityEngine;

public class MapStyleCustom
{
    /// <summary>
    /// 製作地圖圖層
    /// </summary>
    public static void MapCreate(MapStyle style, float width)
    {
        StageLighting.SetColor(style.light);
        // StageScene.size and the camera clamp both read this static width.
        StageScene.Width = width;
        DrawMainGround(style, width);
        DrawOtherGroundLayer(style, width);
        DrawMapObjectLayers(style, width);
        DrawSmokeLayers(style, width);
    }
    static void DrawMainGround(MapStyle style, float width)
    {
        float length = 0;
        SceneLayer layer;
        if (style.FloatLayer)
        {
            layer = StageScene.GetFloatLayer(style.MainGroundLayerFloat);
        }
        else
        {
            // The int id must match an existing SceneLayer, because GetLayer returns null when
            // none matches.
            layer = StageScene.GetLayer(style.MainGroundLayer);
        }
        layer.name = "MainGround";
        // Height is fixed at 9 to match StageScene.size.y; width 12 on a screen 17.8 wide gives
        // 17.8.
        layer.size = new Vector2(Mathf.Max(width, ViewInfo.ScreenWorldSize.x), 9);
        MapStyleGround last = null;
        // Pieces are laid end to end: each piece starts where the previous ended, the amount
        // Create returns is added to length, and the previous piece is passed in as last.
        while (length < layer.size.x)
        {
            // The int Random.Range excludes Count, so any index from 0 to Count-1 can be picked;
            // the list must not be empty.
            var ground = style.MainGrounds[UnityEngine.Random.Range(0, style.MainGrounds.Count)];
            length += ground.Create(Vector3.right * length, layer.transform, length, width, last);
            last = ground;
        }
    }
    static void DrawOtherGroundLayer(MapStyle style, float width)
    {
        foreach (MapStyleGroundLayers layers in style.GroundLayers)
        {
            float length = 0;
            SceneLayer layer;
            if (style.FloatLayer)
            {
                layer = StageScene.GetFloatLayer(layers.FloatLayer);
            }
            else
            {
                layer = StageScene.GetLayer(layers.Layer);
            }
            layer.size = new Vector2(Mathf.Max(width * layers.LayerScale, ViewInfo.ScreenWorldSize.x), 9);
            layer.name = layers.LayerTag;
            MapStyleGround last = null;
            while (length < layer.size.x)
            {
                var ground = layers.Grounds[UnityEngine.Random.Range(0, layers.Grounds.Count)];
                // Y_Offset raises the whole row; the flip and scale settings are handed to each
                // piece.
                Vector3 pos = Vector3.right * length + Vector3.up * layers.Y_Offset;
                length += ground.Create(pos, layer.transform, length, width, last, layers.isFlip, layers.ObjectScale);
                last = ground;
            }
        }
    }
    static void DrawMapObjectLayers(MapStyle style, float width)
    {
        foreach (MapStyleMapObjectLayers layers in style.ObjectLayers)
        {
            SceneLayer layer;
            if (style.FloatLayer)
            {
                layer = StageScene.GetFloatLayer(layers.FloatLayer);
            }
            else
            {
                layer = StageScene.GetLayer(layers.Layer);
            }
            layer.size = new Vector2(Mathf.Max(width * layers.LayerScale, ViewInfo.ScreenWorldSize.x), 9);
            layer.name = layers.LayerTag;
            // After an object is placed, length first grows by its scaled width, then by a random
            // gap × LayerScale. For example, width 3 at scale 1.2 adds 3.6, then 2 to 5 more.
            for (float length = 0; length < layer.size.x; length += UnityEngine.Random.Range(layers.SpaceMin, layers.SpaceMax) * layers.LayerScale)
            {
                // Only the slot at exactly 0 counts as the start position.
                bool noPut = length == 0 && layers.DontCreateOnStartPos;
                // A skipped slot still advances by the gap alone.
                if (UnityEngine.Random.Range(0f, 1f) > layers.Rate || noPut)
                    continue;

                var obj = layers.Objects[UnityEngine.Random.Range(0, layers.Objects.Count)];
                Vector3 pos = Vector3.right * length + Vector3.up * layers.Y_Offset;
                pos += Vector3.forward * UnityEngine.Random.Range(0f, 0.05f);
                Vector3 randomScale = Vector3.one * UnityEngine.Random.Range(layers.ObjectScaleMin, layers.ObjectScaleMax);
                // A negative x scale mirrors the object; Abs below keeps the advance positive.
                if (layers.RadmonFlip && UnityEngine.Random.Range(0f, 1f) < 0.5f)
                    randomScale.x *= -1;
                // A negative y scale turns the object upside down for flipped layers.
                if (layers.isFlip)
                    randomScale.y *= -1;
                obj.Create(pos, layer.transform).transform.localScale = randomScale;
                length += obj.width * Mathf.Abs(randomScale.x);
            }
        }
    }
    static void DrawSmokeLayers(MapStyle style, float width)
    {
        foreach (MapStyleSmokeLayer layers in style.SmokeLayers)
        {
            SceneLayer layer;
            if (style.FloatLayer)
            {
                layer = StageScene.GetFloatLayer(layers.FloatLayer);
            }
            else
            {
                layer = StageScene.GetLayer(layers.Layer);
            }
            layer.name = layers.LayerTag;
            layer.size = new Vector2(Mathf.Max(width * layers.LayerScale, ViewInfo.ScreenWorldSize.x), 9);
            foreach (MapStyleSmokeData data in layers.Objects)
            {
                // The upper bound is excluded here as well, unless CountMin equals CountMax.
                int count = UnityEngine.Random.Range(data.CountMin, data.CountMax);
                for (int i = 0; i < count; i++)
                {
                    float x = UnityEngine.Random.Range(data.RandomRangeMin.x, data.RandomRangeMax.x);
                    float y = UnityEngine.Random.Range(data.RandomRangeMin.y, data.RandomRangeMax.y);
                    // A random fraction in each axis scales the layer size; x 0.25 and y 0.5 on a
                    // 40 × 9 layer give (10, 4.5).
                    Vector3 pos = new Vector3(layer.size.x * x, layer.size.y * y, 0);
                    Vector3 randomScale = Vector3.one * UnityEngine.Random.Range(data.ObjectScaleMin, data.ObjectScaleMax);
                    SceneObject obj = data.Obj;
                    var newObj = obj.Create(pos, layer.transform);
                    newObj.transform.localScale = randomScale;
                }
            }
        }
    }
}
