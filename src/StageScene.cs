/*
 * Positions depth layers from the camera's scroll fraction, so narrower layers slide and keep
 * their edges aligned with the stage. Locate only sets a flag, and LateUpdate acts on it once. The
 * isGameStage instance registers itself in Awake as the static GameStage, which GetLayer and
 * GetFloatLayer use. Width is static and shared, and MapCreate sets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageScene : MonoBehaviour
{
    static StageScene GameStage;
    List<SceneLayer> LayerLs = new List<SceneLayer>();
    Dictionary<float , SceneLayer> FloatLayerLs = new Dictionary<float,SceneLayer>();
    public Camera TargetCamera;
    bool isLocate;
    public static float Width = 0;
    
    public Vector2 size
    {
        get
        {
            return new Vector2(Width, 9);
        }
    }
    public bool isGameStage;//如果是主場景
    // Use this for initialization
    void Awake()
    {
        SceneLayer[] Layers = GetComponentsInChildren<SceneLayer>();
        foreach (var layer in Layers)
        {
            LayerLs.Add(layer);
            // Only layers present at Awake are collected here; GetFloatLayer appends later ones.
            layer.UpdateLayerObjectZ();
        }
        if (isGameStage)
        {
            GameStage = this;
        }
    }
    /// <summary>
    /// Returns how far the camera has scrolled as 0 to 1 per axis: stage 40, view 16, camera x 20
    /// gives (20-8)/24 = 0.5. When the stage is no larger than the view, that axis stays 0.
    /// </summary>
    Vector2 CamPort()
    {
        Vector2 campos = TargetCamera.transform.position;
        Vector2 view_size = ViewInfo.ScreenWorldSize;

        float w = size.x - view_size.x;
        float h = size.y - view_size.y;

        float xPort = 0;
        float yPort = 0;
        if (w > 0)
            xPort = (campos.x - (view_size.x / 2)) / w;
        if (h > 0)
            yPort = (campos.y - (view_size.y / 2)) / h;


        return new Vector2(Mathf.Clamp(xPort, 0f, 1f)
                , Mathf.Clamp(yPort, 0f, 1f));
    }

    public void Locate()
    {
        isLocate = true;
    }
    /// <summary>
    /// Runs after Update, so it uses the camera position from this frame.
    /// </summary>
    public void LateUpdate()
    {
        if (!isLocate)
            return;
        isLocate = false;
        // The flag is already cleared, so a disabled camera drops this request.
        if (!TargetCamera.enabled)
            return;
        Vector2 port = CamPort();
        for (int i = 0; i < LayerLs.Count; i++)
        {
            float Layer = LayerLs[i].isFloat ? LayerLs[i].FloatLayer : LayerLs[i].Layer;
            SceneLayer layer = LayerLs[i];
            Transform layerTransform = layer.transform;

            // The offset is the leftover size times the port: a 20-wide layer on a 40-wide stage
            // at 0.5 sits at x 10, and a full-width layer stays at 0.
            Vector3 posvec = size - layer.size;
            posvec.x = posvec.x * port.x;
            posvec.y = posvec.y * port.y;
            // Pushes z away from zero by 10: layer 2 gives 12 and layer -3 gives -13.
            if (Layer >= 0f)
                posvec.z = Layer + 10f;
            else
                posvec.z = Layer - 10f;
            layerTransform.position = posvec;
        }
    }

    /// <summary>
    /// Returns the first layer whose int id matches, or null.
    /// </summary>
    public static SceneLayer GetLayer(int id)
    {
        for (int i = 0; i < GameStage.LayerLs.Count; i++)
        {
            if (GameStage.LayerLs[i].Layer == id)
            {
                return GameStage.LayerLs[i];
            }
        }
        return null;
    }
    public static SceneLayer GetFloatLayer(float id)
    {
        // Keys need exact float equality; a missing id creates a new layer, stored in both
        // collections so LateUpdate moves it too.
        if (!GameStage.FloatLayerLs.ContainsKey(id))
        {
            var newLayerObj = new GameObject("FloatLayer:" + id);
            var newLayerComp = newLayerObj.AddComponent<SceneLayer>();
			newLayerComp.isFloat = true;
            newLayerComp.FloatLayer = id;
            newLayerComp.transform.SetParent( GameStage.transform);
            GameStage.FloatLayerLs[id] = newLayerComp;
            GameStage.LayerLs.Add(newLayerComp);
        }
        return GameStage.FloatLayerLs[id];
    }
}
