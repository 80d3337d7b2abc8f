/*
 * Converts between screen pixels, world units and a UI space 800 units wide. It assumes the camera
 * shows a fixed 16 by 9 world area.
 */
using System.Linq;
using UnityEngine;

/// <summary> 畫面資訊類別 </summary>
class ViewInfo
{
    /// <summary> UI畫面大小 </summary>
    public static Vector2 UiViewScale
    {
        get
        {
            float width = 800; //y/x = 0.5625; x/y =1.7777777777777777777777777777778
            // Height follows the screen's aspect: a 1920×1080 screen gives 800×450.
            float height = width * ((float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width);
            return new Vector2(width, height);
        }
    }
    /// <summary>螢幕世界維度大小</summary>
    public static Vector2 ScreenWorldSize { get { return new Vector2(16, 9); } }
    /// <summary>用螢幕座標取得世界座標</summary>
    public static Vector3 GetWorld(Camera cam, Vector2 pos)
    {
        Vector2 size = ScreenWorldSize;
        // At 1920×1080, pixel (960,540) gives (8,4.5), and subtracting half the area leaves 0, so
        // the screen centre maps to the camera's position with z set to 0.
        Vector3 add = new Vector3(size.x * pos.x / Screen.width, size.y * pos.y / Screen.height);
        add -= new Vector3(size.x / 2, size.y / 2);
        Vector3 outvec = (cam.transform.position + add);
        outvec.z = 0;
        return outvec;
    }

    /// <summary>世界座標轉成UI座標</summary>
    public static Vector3 WorldToUiView(Camera cam, Vector3 pos)
    {
        Vector2 vec = UiViewScale;
        Vector2 viewPos = cam.WorldToViewportPoint(pos);
        vec.x *= viewPos.x;
        vec.y *= viewPos.y;
        float ypos = vec.y * cam.rect.height;
        vec.y = ypos;
        return vec;
    }

    public static Vector2 FarScale(float width, float scale)
    {
        Vector2 size = ScreenWorldSize;
        // Widths below 16 are raised to 16; width 32 with scale 0.5 gives (24, 9).
        width = Mathf.Max(width, size.x);
        return new Vector2(size.x + (width - size.x) * scale, size.y);
    }
}
