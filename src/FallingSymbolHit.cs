/*
 * A hit flash. Create clones this object under the same parent at the given anchored position.
 * Update starts each instance at scale 2, shrinks it by five times BulletTime.NormalTime per
 * frame, and destroys it at 0 or below.
 */
using UnityEngine;
using UnityEngine.UI;
public class FallingSymbolHit : MonoBehaviour
{
    public Image Hit;

    /// <summary>
    /// Looks up the component again on every read.
    /// </summary>
    public RectTransform rectTransform
    { get { return GetComponent<RectTransform>(); } }
    float scale = 2;
    public FallingSymbolLink Create(Vector3 position)
    {
        GameObject obj = Instantiate(gameObject);
        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.SetParent(transform.parent);
        rt.localScale = Vector3.one;
        position.z = 0;
        rt.anchoredPosition3D = position;
        rt.sizeDelta = rectTransform.sizeDelta;
        obj.SetActive(true);
        return obj.GetComponent<FallingSymbolLink>();
    }

    void Update()
    {
        scale -= BulletTime.NormalTime * 5f;
        transform.localScale = Vector3.one * scale;
        if (scale <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
