// Stand-in for the engine's UI package (UnityEngine.UI, UnityEngine.Events): a plain replacement so
// the game's code runs; no rendering/audio. Graphics are ordered by the canvas hierarchy for hit
// tests; Text measures itself with a fixed per-character estimate.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call stored with the scene: a method (any visibility, 0 or 1 parameter) on a target object,
    // with an optional fixed argument. Instantiate copies it, pointing targets inside the copied
    // tree at the copies, as the engine does.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
        public Object objectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void AddPersistentListener(Object target, string methodName, string argument = null, Object objectArgument = null)
            => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, objectArgument = objectArgument });

        protected void InvokePersistent(object dynamicArg, bool hasDynamic)
        {
            foreach (var c in m_PersistentCalls.ToArray())
            {
                if (c.target == null || string.IsNullOrEmpty(c.methodName)) continue;
                MethodInfo m = null;
                for (var t = c.target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == c.methodName && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m == null) { Debug.LogError("Missing method " + c.methodName + " on " + c.target); continue; }
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    object v = c.objectArgument != null ? c.objectArgument
                        : c.argument != null ? (pt.IsEnum ? Enum.Parse(pt, c.argument) : Convert.ChangeType(c.argument, pt, CultureInfo.InvariantCulture))
                        : hasDynamic ? dynamicArg : pt.IsValueType ? Activator.CreateInstance(pt) : null;
                    args = new[] { v };
                }
                m.Invoke(c.target, args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke() { InvokePersistent(null, false); foreach (var c in m_Calls.ToArray()) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke(T0 arg0) { InvokePersistent(arg0, true); foreach (var c in m_Calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class CanvasRenderer
    {
        float m_From = 1f, m_To = 1f, m_Start, m_Duration;
        bool m_Unscaled;
        float Now => m_Unscaled ? Time.unscaledTime : Time.time;
        public float GetAlpha() => m_Duration <= 0f ? m_To : Mathf.Lerp(m_From, m_To, (Now - m_Start) / m_Duration);
        public void SetAlpha(float alpha) { m_From = m_To = alpha; m_Duration = 0f; }
        internal void Fade(float to, float duration, bool ignoreTimeScale)
        {
            m_From = GetAlpha();
            m_To = to;
            m_Unscaled = ignoreTimeScale;
            m_Start = Now;
            m_Duration = duration;
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        readonly CanvasRenderer m_CanvasRenderer = new CanvasRenderer();
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public CanvasRenderer canvasRenderer => m_CanvasRenderer;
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
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (var m in t.GetComponents<Mask>())
                    if (m.isActiveAndEnabled && !RectTransformUtility.RectangleContainsScreenPoint(m.rectTransform, sp, eventCamera)) return false;
            return true;
        }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => m_CanvasRenderer.Fade(alpha, duration, ignoreTimeScale);
    }

    public abstract class MaskableGraphic : Graphic { }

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

    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public class Text : MaskableGraphic
    {
        static readonly Regex s_Tags = new Regex(@"</?(b|i|color|size|material|quad)(=[^>]*)?>");
        string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public bool supportRichText = true;
        public HorizontalWrapMode horizontalOverflow;
        public string text { get => m_Text; set => m_Text = value ?? ""; }

        float CharWidth(char c) => fontSize * (c >= 0x2E80 ? 1f : 0.55f);
        string Plain => supportRichText ? s_Tags.Replace(m_Text, "") : m_Text;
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
                float limit = horizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : float.PositiveInfinity;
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

    public class Image : MaskableGraphic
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
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        // What a completed left click on this button does (the input module calls it).
        internal void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        // The Text that shows what the field holds.
        public Text textComponent;
        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float m_Min, m_Max = 1f, m_Value;
        bool m_Whole;
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_Whole; set { m_Whole = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }
        void Set(float v)
        {
            v = Mathf.Clamp(v, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
            if (m_Whole) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public ScaleMode uiScaleMode;
        public float scaleFactor = 1f;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;

        internal float ScaleFor(float w, float h)
        {
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
            float sw = w / referenceResolution.x, sh = h / referenceResolution.y;
            switch (screenMatchMode)
            {
                case ScreenMatchMode.Expand: return Math.Min(sw, sh);
                case ScreenMatchMode.Shrink: return Math.Max(sw, sh);
                default: return (float)Math.Pow(2, Mathf.Lerp((float)Math.Log(sw, 2), (float)Math.Log(sh, 2), matchWidthOrHeight));
            }
        }
    }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Shadow : UIBehaviour { }

    public class Outline : Shadow { }
}
