// Stand-in for the engine's UI event system (UnityEngine.EventSystems): a plain replacement so the
// game's code runs; no rendering/audio. Each frame the EventSystem lays out the canvases and runs its
// input module; the standalone module turns a left-button press and release over the same enabled
// Button into onClick.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        protected EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority => int.MinValue;
        public virtual int renderOrderPriority => int.MinValue;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            get => s_Current != null && s_Current.isActiveAndEnabled ? s_Current : (s_Current = FindObjectOfType<EventSystem>());
        }
        public BaseInputModule currentInputModule
        {
            get { foreach (var m in GetComponents<BaseInputModule>()) if (m.isActiveAndEnabled) return m; return null; }
        }

        void OnEnable() { if (s_Current == null) s_Current = this; }
        void Update()
        {
            if (current != this) return;
            Canvas.ForceUpdateCanvases();
            currentInputModule?.Process();
        }

        // Every active raycaster's hits, best first: camera depth, the raycasters' priorities, then
        // graphic depth, distance and index.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<BaseRaycaster>())
                if (r.IsActive()) r.Raycast(eventData, raycastResults);
            raycastResults.Sort(Compare);
        }
        static int Compare(RaycastResult a, RaycastResult b)
        {
            if (a.module != b.module)
            {
                Camera ca = a.module.eventCamera, cb = b.module.eventCamera;
                if (ca != null && cb != null && ca.depth != cb.depth) return cb.depth.CompareTo(ca.depth);
                if (a.module.sortOrderPriority != b.module.sortOrderPriority) return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                if (a.module.renderOrderPriority != b.module.renderOrderPriority) return b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
            }
            if (a.sortingLayer != b.sortingLayer) return b.sortingLayer.CompareTo(a.sortingLayer);
            if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
            if (a.depth != b.depth) return b.depth.CompareTo(a.depth);
            if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
            return a.index.CompareTo(b.index);
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule { }

    public class StandaloneInputModule : PointerInputModule
    {
        readonly List<RaycastResult> m_Results = new List<RaycastResult>();
        [NonSerialized] Button m_Pressed;

        Button ButtonUnder(Vector2 position)
        {
            var es = eventSystem;
            if (es == null) return null;
            var data = new PointerEventData(es) { position = position };
            es.RaycastAll(data, m_Results);
            if (m_Results.Count == 0) return null;
            GameObject top = m_Results[0].gameObject;
            for (Transform t = top != null ? top.transform : null; t != null; t = t.parent)
                foreach (var b in t.GetComponents<Button>()) if (b.isActiveAndEnabled) return b;
            return null;
        }

        public override void Process()
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) m_Pressed = ButtonUnder(pos);
            if (Input.GetMouseButtonUp(0))
            {
                Button up = ButtonUnder(pos), pressed = m_Pressed;
                m_Pressed = null;
                if (up != null && up == pressed) up.Press();
            }
        }
    }
}
