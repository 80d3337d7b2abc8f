// Stand-in for the engine's UI event system (UnityEngine.EventSystems): a plain replacement so the
// game's code runs; no rendering/audio. Each frame the EventSystem lays out the canvases and runs its
// input module. The game's buttons are worked through their handlers (listeners are not kept), so
// the standalone module has no pointer events to send.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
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

        void OnEnable() { if (s_Current == null) s_Current = this; }
        void Update()
        {
            if (s_Current == null || !s_Current.isActiveAndEnabled) s_Current = FindObjectOfType<EventSystem>();
            if (s_Current != this) return;
            Canvas.ForceUpdateCanvases();
            foreach (var m in GetComponents<StandaloneInputModule>())
                if (m.isActiveAndEnabled) { m.Process(); break; }
        }
    }

    public class StandaloneInputModule : UIBehaviour
    {
        public virtual void Process() { }
    }
}
