/*
 * Composites textures on the CPU pixel by pixel. Blender creates an empty output texture at once
 * and hands the per-pixel work to a coroutine. The coroutine runs on the scene instance stored in
 * Awake, so that instance must have woken before Blender is called. The caller keeps the
 * TextureBlender and waits for isBlenderOk. At most five coroutines blend at once and the rest
 * wait a frame at a time, while BlenderSmooth runs synchronously and fades one texture into half
 * of another's width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Blender2D : MonoBehaviour
{
    /// <summary>
    /// Result holder shared with the caller: texture is assigned before blending starts, and
    /// isBlenderOk turns true only after the pixels have been applied.
    /// </summary>
    public class TextureBlender
    {
        public Texture2D texture;
        public bool isBlenderOk;
    }
    static Blender2D main;

    /// <summary>
    /// BlendingCount counts the coroutines that are blending right now, and BlendingCountMax is the
    /// cap they wait on.
    /// </summary>
    static int BlendingCountMax = 5;
    static int BlendingCount =0;
    public static bool isBlending { get { return BlendingCount != 0; } }

    void Awake()
    {
        main = this;
    }
    /// <summary>
    /// Copies size, format, wrap and filter settings and pixels, without mipmaps; the source must
    /// be readable for GetPixels32.
    /// </summary>
    public static Texture2D Clone(Texture2D c)
    {
        Texture2D S = new Texture2D(c.width, c.height, c.format, false);
        S.wrapMode = c.wrapMode;
        S.filterMode = c.filterMode;
        Color32[] cs = c.GetPixels32();
        S.SetPixels32(cs);
        S.Apply();

        return S;
    }
    /// <summary>
    /// Same settings as Clone, but the pixels are left as created instead of copied.
    /// </summary>
    public static Texture2D NewTexture(Texture2D c)
    {
        Texture2D S = new Texture2D(c.width, c.height, c.format, false);
        S.wrapMode = c.wrapMode;
        S.filterMode = c.filterMode;
        S.Apply();
        return S;
    }



    public static Texture2D Blender(Texture2D down, Texture2D[] up, TextureBlender outObj)
    {

        outObj.texture = Blender2D.NewTexture(down);

        main.StartCoroutine(BlenderCoro(outObj.texture, down, up, outObj));

        return outObj.texture;
    }



    /// <summary>
    /// Each up texture is laid over the running color in array order at the same x and y, so every
    /// up texture must cover the size of down.
    /// </summary>
    static IEnumerator BlenderCoro(Texture2D blender, Texture2D down, Texture2D[] up, TextureBlender outObj)
    {
        

        while (BlendingCount >= BlendingCountMax) {
            yield return 0;
        }

        BlendingCount += 1;

        for (int y = 0; y < down.height; y++) {
            for (int x = 0; x < down.width; x++) {
                Color cDown =down.GetPixel(x, y);

                for (int i = 0; i < up.Length; i++) {
                    Color cUp = up[i].GetPixel(x, y);
                    // A fully transparent base takes the upper color as it is, so the first
                    // visible layer is not blended against nothing.
                    if (cDown.a == 0) {
                        cDown = cUp;
                        continue;
                    }
                    if(cUp.a == 0)continue;
                    // Standard over blend: with base (1,0,0,1) and upper (0,0,1,0.5), R = 0.5, B =
                    // 0.5 and A = 1·0.5 + 0.5 = 1.
                    float UPA = 1 - cUp.a;
                    float R = cDown.r * UPA + cUp.r * cUp.a;
                    float G = cDown.g * UPA + cUp.g * cUp.a;
                    float B = cDown.b * UPA + cUp.b * cUp.a;
                    float A = cDown.a * UPA + cUp.a ;
                    cDown = new Color(R, G, B, A);


                }
                    blender.SetPixel(x, y, cDown);                
            }
            // Yields a frame every 15 rows, counting row 0, to spread the cost; the texture stays
            // unapplied until every row is done.
            if (y % 15 == 0) {
                yield return 0;
            }
        }
        blender.Apply();

        BlendingCount -= 1;
        outObj.isBlenderOk = true;



        

    }


    /// <summary>
    /// Clones right and blends left over it on one half of the width only, with left's alpha capped
    /// by a ramp, by its own alpha and by right's alpha.
    /// </summary>
    public static Texture2D BlenderSmooth(Texture2D left, Texture2D right, bool isLeft)
    {
        right = Blender2D.Clone(right);

        for (int y = 0; y < right.height; y++) {
            if (isLeft) {
                // Right half: for width 100 the half is 50, and scale runs from 0.5 at x = 100
                // down to 0.01 at x = 51.
                for (int x = right.width; x > Mathf.Round(right.width / 2f); x--) {
                    Color cRight = right.GetPixel(x, y);
                    Color cLeft = left.GetPixel(x, y);

                    float scale = (float)(x - Mathf.Round(right.width / 2f)) / Mathf.Round(right.width / 2f) / 2f;
                    cLeft.a = Mathf.Min(Mathf.Min(scale, cLeft.a), cRight.a);

                    float UPA = 1 - cLeft.a;
                    float R = cRight.r * UPA + cLeft.r * cLeft.a;
                    float G = cRight.g * UPA + cLeft.g * cLeft.a;
                    float B = cRight.b * UPA + cLeft.b * cLeft.a;
                    float A = cRight.a * UPA + cLeft.a;
                    right.SetPixel(x, y, new Color(R, G, B, A));
                }
            }
            else {
                for (int x = 0; x < Mathf.Round(right.width / 2f); x++) {
                    Color cRight = right.GetPixel(x, y);
                    Color cLeft = left.GetPixel(x, y);

                    // Left half: scale is 0.5 at x = 0 and falls toward 0, e.g. 0.25 at x = 25
                    // with width 100.
                    float scale = (1f - (float)x / Mathf.Round(right.width / 2f)) / 2f;
                    cLeft.a = Mathf.Min(Mathf.Min(scale, cLeft.a), cRight.a);

                    float UPA = 1 - cLeft.a;
                    float R = cRight.r * UPA + cLeft.r * cLeft.a;
                    float G = cRight.g * UPA + cLeft.g * cLeft.a;
                    float B = cRight.b * UPA + cLeft.b * cLeft.a;
                    float A = cRight.a * UPA + cLeft.a;
                    right.SetPixel(x, y, new Color(R, G, B, A));
                }
            }
        }
        right.Apply();

        return right;
    }
}
