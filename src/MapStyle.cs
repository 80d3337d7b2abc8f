/*
 * Serializable data assets that describe how a map is generated; MapStyleCustom.MapCreate reads
 * every list here to fill ground, object and smoke layers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class MapStyle : ScriptableObject {
    /// <summary>
    /// When true, every layer in this style is found by its float id through GetFloatLayer, which
    /// creates missing layers; when false, int ids are used and must match existing layers.
    /// </summary>
    public bool FloatLayer;
    //地面
    public int MainGroundLayer;
    public float MainGroundLayerFloat;
    public List<MapStyleGround> MainGrounds;
    //其他地面層
    public List<MapStyleGroundLayers> GroundLayers;
    //物件層
    public List<MapStyleMapObjectLayers> ObjectLayers;
    //煙幕層
    public List<MapStyleSmokeLayer> SmokeLayers;
    //光源
    public Color light = Color.white;
}

[Serializable]
public class MapStyleGroundLayers
{
    public string LayerTag;
    public int Layer;
    public float FloatLayer;
    public List<MapStyleGround> Grounds;
    public float Y_Offset;
    public bool isFlip;
    /// <summary>
    /// Layer width is max(map width × LayerScale, screen width); for example width 40 with 0.5
    /// gives 20 unless the screen is wider.
    /// </summary>
    public float LayerScale = 1;
    public float ObjectScale = 1;
}

[Serializable]
public class MapStyleMapObjectLayers
{
    public string LayerTag;
    public int Layer;
    public float FloatLayer;
    public List<SceneObject> Objects;
    /// <summary>
    /// A slot gets an object when a random value in [0,1] is not above Rate, so 1 fills every slot
    /// and 0 fills almost none.
    /// </summary>
    public float Rate = 1;
    /// <summary>
    /// The random gap between slots, multiplied by LayerScale before it is added.
    /// </summary>
    public float SpaceMin = 2;
    public float SpaceMax = 5;
    public float Y_Offset;
    public bool isFlip;
    /// <summary>
    /// Mirrors an object horizontally about half the time.
    /// </summary>
    public bool RadmonFlip;
    public bool DontCreateOnStartPos;
    public float LayerScale = 1;
    public float ObjectScaleMin = 1;
    public float ObjectScaleMax = 1;
}

[Serializable]
public class MapStyleSmokeLayer
{
    public string LayerTag;
    public int Layer;
    public float FloatLayer;
    public List<MapStyleSmokeData> Objects;
    public float LayerScale = 1;
}
[Serializable]
public class MapStyleSmokeData
{
    public string Tag;
    public SceneObject Obj;
    /// <summary>
    /// Fractions of the layer size; x 0.5 on a 40-wide layer places the object at 20.
    /// </summary>
    public Vector2 RandomRangeMin;
    public Vector2 RandomRangeMax;
    /// <summary>
    /// The int Random.Range excludes its upper bound, so CountMin 1 and CountMax 3 give 1 or 2, and
    /// equal values give CountMin.
    /// </summary>
    public int CountMax = 1;
    public int CountMin = 1;
    public float ObjectScaleMin = 1;
    public float ObjectScaleMax = 1;
}
