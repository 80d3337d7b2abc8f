/*
 * Map building starts here: Create empties every child SceneLayer, stores the requested width in
 * Length, then passes the style to MapStyleCustom.MapCreate. The static main is only set once
 * Start has run.
 */
using UnityEngine;

public class MapCreater : MonoBehaviour
{
    public static MapCreater main;
    public float Length;
    // Use this for initialization
	void Start () {
        main = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI()
    {
        
    }
    public void Create(MapStyle style, float width)
    {
        Clear();
        Length = width;
        MapStyleCustom.MapCreate(style, width);
    }
    public void Clear()
    {
        var Layers = GetComponentsInChildren<SceneLayer>();
        foreach (SceneLayer l in Layers)
        {
            for (int i = 0; i < l.transform.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays fixed while
                // this loop walks the indices.
                Destroy(l.transform.GetChild(i).gameObject);
            }
        }
    }
}
