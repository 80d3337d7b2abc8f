// Stand-in for the engine's serialization rules and Instantiate (deep copy of a GameObject tree): a plain replacement so the game's code runs; no rendering/audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies objects the way Instantiate does. Serial picks the fields a type would serialize and
    /// copies their values. Cloner rebuilds a GameObject tree in two passes: it first creates every
    /// GameObject, Transform and component and records each original-to-copy pair in a map, then
    /// copies the fields through that map, so references inside the tree point at the copies.
    /// </summary>
    internal static class Serial
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(object) || t == typeof(ValueType);

        internal static bool IsEngineType(Type t) => t.Assembly == s_Engine;

        // [Serializable] classes/structs of the game (not the runtime's own collections, delegates...).
        internal static bool IsCustomSerializable(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
            || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && IsEngineType(t)) || IsCustomSerializable(t);

        internal static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static bool IsSerializableType(Type t)
        {
            var e = ElementType(t);
            return e != null ? IsLeaf(e) && ElementType(e) == null : IsLeaf(t);
        }

        // The fields the engine would serialize: public or [SerializeField], not static/readonly/[NonSerialized],
        // of a serializable type. The stand-in's own engine classes keep all their state.
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializableType(f.FieldType)) continue;
                    bool engine = IsEngineType(t);
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
                    l.Add(f);
                }
            return s_Fields[type] = l.ToArray();
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // A copy of a serialized value: Object references go through the map (references into the
        // copied tree point at the copies), arrays/lists and [Serializable] classes are copied by value.
        internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && IsEngineType(t))) return v;
            if (depth > 7) return null; // the engine's serialization depth limit
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (ElementType(t) != null)
            {
                var src = (IList)v;
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in src) n.Add(Copy(x, map, depth + 1));
                return n;
            }
            if (IsCustomSerializable(t))
            {
                var n = New(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, position, rotation);
            if (original is Component comp)
            {
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                CloneTree(comp.m_GameObject, position, rotation, map);
                return map[comp];
            }
            var copy = (Object)Serial.New(original.GetType());
            Serial.CopyFields(original, copy, null, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Vector3? position, Quaternion? rotation, Dictionary<Object, Object> map = null)
        {
            map ??= new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = Build(src, null, map, pairs);
            foreach (var (from, to) in pairs) Serial.CopyFields(from, to, map, 0);
            root.name = src.name + "(Clone)";
            if (position.HasValue) root.m_Transform.m_LocalPosition = position.Value;
            if (rotation.HasValue) root.m_Transform.m_LocalRotation = rotation.Value;
            Runtime.GoLive(root);
            return root;
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, true) { layer = src.layer, hideFlags = src.hideFlags };
            g.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = g;
            if (src.m_Transform is RectTransform srt)
            {
                var rt = (RectTransform)g.AddComponent(typeof(RectTransform));
                rt.CopyRect(srt);
            }
            var t = g.m_Transform;
            t.m_LocalPosition = src.m_Transform.m_LocalPosition;
            t.m_LocalRotation = src.m_Transform.m_LocalRotation;
            t.m_LocalScale = src.m_Transform.m_LocalScale;
            map[src.m_Transform] = t;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var n = g.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                n.hideFlags = c.hideFlags;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.m_Transform.m_Children) Build(ch.m_GameObject, t, map, pairs);
            return g;
        }
    }
}
