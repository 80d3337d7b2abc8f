// Stand-in for the engine's UI package (UnityEngine.UI): a plain replacement so the game's code
// runs; no rendering/audio. Graphics are ordered by the canvas hierarchy for hit tests; Text
// measures itself with a fixed per-character estimate.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public int depth
        {
            get
            {
                Canvas c = canvas;
                return c == null ? -1 : GraphicRegistry.GetGraphicsForCanvas(c).IndexOf(this);
            }
        }
        /// <summary>
        /// Here only Mask components on this object and its parents can reject the point, while
        /// Unity consults every ICanvasRaycastFilter, such as an Image's alpha test.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (var m in t.GetComponents<Mask>())
                    if (m.isActiveAndEnabled && !RectTransformUtility.RectangleContainsScreenPoint(m.rectTransform, sp, eventCamera)) return false;
            return true;
        }
        // Nothing is drawn, so a fade has nothing to change.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }

    public static class GraphicRegistry
    {
        static readonly Dictionary<Canvas, (int frame, List<Graphic> list)> s_Cache = new Dictionary<Canvas, (int, List<Graphic>)>();

        // Enabled graphics on active objects whose nearest canvas is this one, in drawing order.
        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
        {
            if (s_Cache.TryGetValue(canvas, out var e) && e.frame == Time.frameCount) return e.list;
            var list = new List<Graphic>();
            if (canvas.isActiveAndEnabled) Collect(canvas.transform, canvas, list);
            foreach (var k in new List<Canvas>(s_Cache.Keys)) if (k == null) s_Cache.Remove(k);
            s_Cache[canvas] = (Time.frameCount, list);
            return list;
        }
        static void Collect(Transform t, Canvas canvas, List<Graphic> list)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (t != canvas.transform && t.GetComponent<Canvas>() != null) return;
            foreach (var g in t.GetComponents<Graphic>()) if (g.enabled) list.Add(g);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), canvas, list);
        }
    }

    public class Text : Graphic
    {
        static readonly Regex s_Tags = new Regex(@"</?(b|i|color|size|material|quad)(=[^>]*)?>");
        string m_Text = "";
        public int fontSize = 14;
        public string text { get => m_Text; set => m_Text = value ?? ""; }

        float CharWidth(char c) => fontSize * (c >= 0x2E80 ? 1f : 0.55f);
        string Plain => s_Tags.Replace(m_Text, "");
        public float preferredWidth
        {
            get
            {
                float best = 0f;
                foreach (var line in Plain.Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line) w += CharWidth(c);
                    best = Math.Max(best, w);
                }
                return best;
            }
        }
        public float preferredHeight
        {
            get
            {
                float limit = rectTransform != null ? rectTransform.rect.width : float.PositiveInfinity;
                int lines = 0;
                foreach (var para in Plain.Split('\n')) lines += Lines(para, limit);
                return lines * fontSize * 1.15f;
            }
        }
        // Greedy wrap: breaks after spaces and between wide (CJK) characters, else mid-word.
        int Lines(string para, float limit)
        {
            int lines = 1;
            float w = 0f, word = 0f;
            foreach (char c in para)
            {
                float cw = CharWidth(c);
                if (w + cw > limit && w > 0f)
                {
                    lines++;
                    w = word <= limit && word < w ? word : 0f;
                    word = w;
                }
                w += cw;
                word = c == ' ' || c >= 0x2E80 ? 0f : word + cw;
            }
            return lines;
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    /// <summary>
    /// This stub has no onClick event, unlike Unity's Button, so clicks cannot be listened for.
    /// </summary>
    public class Button : Selectable { }

    public class InputField : Selectable
    {
        string m_Text = "";
        // The Text that shows what the field holds.
        public Text textComponent;
        /// <summary>
        /// Setting the text raises no onValueChanged event here, unlike Unity's InputField.
        /// </summary>
        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
            }
        }
    }

    public class Slider : Selectable
    {
        float m_Min, m_Max = 1f, m_Value;
        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }
        /// <summary>
        /// Unlike Unity's Slider, there is no whole-number rounding and no onValueChanged event.
        /// </summary>
        void Set(float v) => m_Value = Mathf.Clamp(v, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
    }

    public class ScrollRect : UIBehaviour { }

    public class CanvasScaler : UIBehaviour { }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Outline : UIBehaviour { }
}
