// Stand-in for the engine's player loop (lifecycle messages, coroutines, Invoke, Destroy, scene loads): a plain replacement so the game's code runs; no rendering/audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal string m_Name;        // the method's name when started by name
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;        // what the coroutine waits for (null = the next frame)
        internal int m_WaitFrame;      // frame in which it yielded
        internal float m_ResumeAt;     // for WaitForSeconds (scaled time)
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // Resumes in the next frame, as any other value does here: there is no rendering to wait for.
    public sealed class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal bool m_Done;
        public bool isDone => m_Done;
    }

    internal static class Runtime
    {
        internal static bool s_BuildingAsset;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float time; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        // ---------- registry ----------
        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            if (mb.m_GameObject.m_IsAsset) return;
            s_Behaviours.Add(mb);
            Sync(mb);
        }

        // A template (Resources prefab or a clone under construction) becomes a live scene object tree.
        internal static void GoLive(GameObject root)
        {
            var all = new List<GameObject>();
            Walk(root, all);
            foreach (var go in all)
            {
                go.m_IsAsset = false;
                s_Objects.Add(go);
                foreach (var c in go.m_Components) if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            }
            SyncTree(root);
        }

        static void Walk(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var c in go.m_Transform.m_Children.ToArray()) Walk(c.m_GameObject, into);
        }

        // ---------- lifecycle ----------
        internal static void SyncTree(GameObject root)
        {
            var all = new List<GameObject>();
            Walk(root, all);
            foreach (var go in all)
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Sync(mb);
        }

        // Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's state.
        internal static void Sync(MonoBehaviour mb)
        {
            var go = mb.m_GameObject;
            if (go == null || go.m_IsAsset) return;
            bool active = !mb.m_Destroyed && go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                SendLifecycle(mb, "Awake");
                active = !mb.m_Destroyed && go.activeInHierarchy;
            }
            bool want = active && mb.enabled;
            if (want && !mb.m_OnEnableCalled) { mb.m_OnEnableCalled = true; SendLifecycle(mb, "OnEnable"); }
            else if (!want && mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; SendLifecycle(mb, "OnDisable"); }
            if (!active) StopCoroutines(mb, c => true);
        }

        // ---------- reflection ----------
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

        // Every method of that name on the type or its bases (any visibility), most derived first.
        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var r)) return r;
            var l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
            return s_Methods[(type, name)] = l.ToArray();
        }

        internal static MethodInfo NoArg(Type type, string name)
        {
            foreach (var m in Methods(type, name)) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        internal static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static void SendLifecycle(Object target, string name)
        {
            var m = NoArg(target.GetType(), name);
            if (m == null) return;
            var r = Call(target, m, null);
            if (r is IEnumerator e && target is MonoBehaviour mb && !mb.m_Destroyed) StartCoroutine(mb, e);
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            var ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            foreach (var m in ms)
            {
                var ps = m.GetParameters();
                bool fits = value == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value);
                if (fits) { pick = m; break; }
            }
            pick ??= ms[0];
            var r = Call(mb, pick, value);
            if (r is IEnumerator e && !mb.m_Destroyed) StartCoroutine(mb, e);
            return true;
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = mb };
            co.m_Stack.Push(routine);
            mb.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in mb.m_Coroutines.ToArray())
                if (which(co)) { co.m_Done = true; mb.m_Coroutines.Remove(co); }
        }

        // Runs the coroutine up to its next yield; nested IEnumerators run inside it.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co, false); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator inner) { co.m_Stack.Push(inner); continue; }
                co.m_Wait = cur;
                co.m_WaitFrame = Time.frameCount;
                if (cur is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
                else if (cur is Coroutine c)
                {
                    if (c.m_Done) co.m_Wait = null; else c.m_Waiters.Add(co);
                }
                return;
            }
        }

        static void Finish(Coroutine co, bool completed)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            if (!completed) return;
            foreach (var w in co.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Wait == co) Advance(w);
            co.m_Waiters.Clear();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case null: return co.m_WaitFrame < Time.frameCount;
                case WaitForSeconds _: return co.m_WaitFrame < Time.frameCount && Time.time >= co.m_ResumeAt;
                case Coroutine _: return false; // resumed by the inner coroutine's end
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return co.m_WaitFrame < Time.frameCount; // 0, 0f and any other value: the next frame
            }
        }

        static void RunCoroutines()
        {
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co)) Advance(co);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            if (NoArg(mb.GetType(), name) == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            // The repeat argument is never stored, so each entry fires once and is then removed,
            // unlike Unity, where InvokeRepeating calls the method again every repeatRate seconds
            // until it is cancelled.
            s_Invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            s_Invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i) || Time.time < i.time) continue;
                s_Invokes.Remove(i);
                if (!i.mb.m_Destroyed) Call(i.mb, NoArg(i.mb.GetType(), i.name), null);
            }
        }

        // ---------- Destroy ----------
        internal static void QueueDestroy(Object o) { if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o); }

        static void FlushDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var o = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                if (!o.m_Destroyed) DestroyNow(o);
            }
            // Destroyed entries are dropped here, once a frame, rather than one by one.
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go) DestroyTree(go);
            else if (o is Transform t) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) Kill(mb);
                c.m_GameObject?.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else o.m_Destroyed = true;
        }

        static void DestroyTree(GameObject root)
        {
            if (root.m_Destroyed) return;
            var all = new List<GameObject>();
            Walk(root, all);
            var mbs = new List<MonoBehaviour>();
            foreach (var go in all) foreach (var c in go.m_Components) if (c is MonoBehaviour mb) mbs.Add(mb);
            foreach (var mb in mbs)
                if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; SendLifecycle(mb, "OnDisable"); }
            foreach (var mb in mbs) Kill(mb);
            root.m_Transform.m_Parent?.m_Children.Remove(root.m_Transform);
            root.m_Transform.m_Parent = null;
            foreach (var go in all)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
        }

        static void Kill(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; SendLifecycle(mb, "OnDisable"); }
            StopCoroutines(mb, c => true);
            CancelInvoke(mb, null);
            if (mb.m_Awoken) SendLifecycle(mb, "OnDestroy");
            mb.m_Destroyed = true;
        }

        // ---------- frame ----------
        static float s_FixedAccum;

        static void Each(string message, bool needStarted)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.isActiveAndEnabled || (needStarted && !mb.m_Started)) continue;
                var m = NoArg(mb.GetType(), message);
                if (m != null) Call(mb, m, null);
            }
        }

        static void RunStarts()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Started && !mb.m_Destroyed && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    SendLifecycle(mb, "Start");
                }
        }

        internal static void Step(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0)
            {
                s_FixedAccum += Time.deltaTime;
                while (s_FixedAccum >= Time.fixedDeltaTime)
                {
                    s_FixedAccum -= Time.fixedDeltaTime;
                    Time.s_InFixed = true;
                    Each("FixedUpdate", true);
                    Time.s_InFixed = false;
                }
            }
            RunStarts();
            Each("Update", true);
            // This runs once per frame, after every Update, unlike Unity, whose 2D physics steps
            // with each FixedUpdate by default, so trigger and collision messages arrive at a
            // different point in the frame and at most once per frame.
            Physics2D.Simulate(); // trigger/collision messages of the 2D physics stand-in
            RunInvokes();
            RunCoroutines();
            RunStarts();
            Each("LateUpdate", true);
            FlushDestroys();
            Internal.Player.RunPendingLoads();
        }

        // Scene change: every scene object goes (OnDisable/OnDestroy run) but roots flagged DontSave.
        // On quit those go too, and every behaviour is disabled before any goes, so OnDisable still
        // finds the others.
        internal static void ClearScene(bool quit = false)
        {
            var roots = new List<GameObject>();
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && (quit || (go.hideFlags & HideFlags.DontSave) != HideFlags.DontSave)) roots.Add(go);
            if (quit)
                foreach (var root in roots)
                {
                    var all = new List<GameObject>();
                    Walk(root, all);
                    foreach (var go in all) foreach (var c in go.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; SendLifecycle(mb, "OnDisable"); }
                }
            foreach (var go in roots) DestroyTree(go);
            FlushDestroys();
        }
    }
}
