// Stand-in for the engine's Resources, TextAsset and asset placeholders: a plain replacement so the game's code runs; no rendering/audio.
// Assets are files under the resources root (env GAME_RESOURCES_DIR, else the src/Resources folder found
// above the program): .txt/.xml/.bytes/.csv are TextAssets, .json a ScriptableObject or a prefab
// (format in the project's asset data notes). Art and sound are not shipped: blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    internal static class Assets
    {
        static readonly Dictionary<(string, Type), Object> s_Placeholders = new Dictionary<(string, Type), Object>();

        internal static T Placeholder<T>(string name) where T : Object => (T)Placeholder(typeof(T), name);

        // A blank stand-in for art or sound that is not shipped, named after the asset.
        internal static Object Placeholder(Type type, string name)
        {
            var o = type == typeof(Sprite)
                ? Sprite.Create((Texture2D)Create(typeof(Texture2D)), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f)
                : Create(type == typeof(Texture) ? typeof(Texture2D) : type);
            o.name = name;
            return o;
        }

        internal static Object CachedPlaceholder(string path, Type type)
        {
            var key = (path.ToLowerInvariant(), type);
            if (!s_Placeholders.TryGetValue(key, out var o)) s_Placeholders[key] = o = Placeholder(type, Path.GetFileName(path));
            return o;
        }

        // Parameterless constructor if there is one, else the shortest one with blank arguments (sizes 4).
        static Object Create(Type type)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetConstructor(any, null, Type.EmptyTypes, null) != null) return (Object)Activator.CreateInstance(type, true);
            var ctor = type.GetConstructors(any).OrderBy(c => c.GetParameters().Length).First();
            var args = ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? 4 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            return (Object)ctor.Invoke(args);
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var r)) return r;
            Type shortMatch = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    if (t.FullName == name) return s_Types[name] = t;
                    if (t.Name == name && (shortMatch == null || t.Namespace == null)) shortMatch = t;
                }
            }
            return s_Types[name] = shortMatch;
        }
    }

    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExt = { ".txt", ".xml", ".bytes", ".csv" };

        internal static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                var env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                if (!string.IsNullOrEmpty(env)) return s_Root = env;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    var p = Path.Combine(d.FullName, "src", "Resources");
                    if (Directory.Exists(p)) return s_Root = p;
                }
                return s_Root = Path.Combine(AppContext.BaseDirectory, "Resources");
            }
        }

        static bool IsArt(Type t) => Serial.IsEngineType(t) && t != typeof(Object) && !t.IsAbstract && !typeof(GameObject).IsAssignableFrom(t)
            && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t) && t != typeof(TextAsset) && t != typeof(AssetBundle);

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/').Trim('/');
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = null;
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)
                        && Fits(AssetOf(f), systemTypeInstance) != null) { file = f; break; }
            if (file != null) return Fits(AssetOf(file), systemTypeInstance);
            // A missing art or sound asset gives a blank placeholder, and the same object for the
            // same path and type on later calls, whereas Unity returns null when no asset is
            // found.
            return IsArt(systemTypeInstance) ? Assets.CachedPlaceholder(path, systemTypeInstance) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(Root, path.Replace('\\', '/').Trim('/'));
            var l = new List<Object>();
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var ext = Path.GetExtension(f).ToLowerInvariant();
                    if (ext != ".json" && !s_TextExt.Contains(ext)) continue;
                    var a = Fits(AssetOf(f), systemTypeInstance);
                    if (a != null) l.Add(a);
                }
            return l.ToArray();
        }

        /// <summary>
        /// The load runs at once and the request is already done when returned, unlike Unity, where
        /// LoadAsync completes over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { m_Asset = Load(path, typeof(T)), m_Done = true };

        // Loaded assets stay cached (the same object on every load), so there is nothing to free.
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };

        // The asset, or the component of that type on a prefab's root, if it is of the asked type.
        static Object Fits(Object asset, Type type)
        {
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object AssetOf(string file)
        {
            if (s_Cache.TryGetValue(file, out var a)) return a;
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            if (s_TextExt.Contains(ext)) return s_Cache[file] = new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (ext != ".json") return s_Cache[file] = null;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                var e = doc.RootElement;
                if (e.TryGetProperty("components", out _) || e.TryGetProperty("children", out _) || !e.TryGetProperty("type", out _))
                    return BuildPrefab(file, name, e);
                var type = Assets.FindType(e.GetProperty("type").GetString());
                if (type == null || !typeof(Object).IsAssignableFrom(type)) { Debug.LogError("Resources: unknown asset type in " + file); return s_Cache[file] = null; }
                var so = (Object)Serial.New(type);
                so.name = name;
                s_Cache[file] = so; // before the fields, so references back to it resolve
                if (e.TryGetProperty("fields", out var fields)) Json.SetFields(so, fields, null);
                return so;
            }
            catch (Exception ex) { Debug.LogError("Resources: cannot read " + file + ": " + ex.Message); return s_Cache[file] = null; }
        }

        static GameObject BuildPrefab(string file, string name, JsonElement e)
        {
            var pending = new List<(Component, JsonElement)>();
            var root = Json.BuildObject(e, null, pending);
            root.name = name;
            s_Cache[file] = root;
            foreach (var (c, f) in pending) Json.SetFields(c, f, root);
            return root;
        }
    }

    // Reads field values of the asset data format into objects.
    internal static class Json
    {
        internal static GameObject BuildObject(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            if (e.TryGetProperty("active", out var a)) go.m_ActiveSelf = a.GetBoolean();
            if (e.TryGetProperty("layer", out var l)) go.layer = l.GetInt32();
            if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            if (e.TryGetProperty("components", out var comps))
                foreach (var ce in comps.EnumerateArray())
                {
                    var tn = ce.GetProperty("type").GetString();
                    var type = Assets.FindType(tn);
                    if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("Resources: unknown component type " + tn); continue; }
                    var c = go.AddComponent(type);
                    if (ce.TryGetProperty("enabled", out var en) && c is Behaviour b) b.m_Enabled = en.GetBoolean();
                    if (ce.TryGetProperty("fields", out var f)) pending.Add((c, f));
                }
            var t = go.m_Transform;
            if (e.TryGetProperty("position", out var p)) t.m_LocalPosition = (Vector3)Value(p, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out var r)) t.m_LocalRotation = (Quaternion)Value(r, typeof(Quaternion), null);
            if (e.TryGetProperty("scale", out var s)) t.m_LocalScale = (Vector3)Value(s, typeof(Vector3), null);
            if (e.TryGetProperty("children", out var ch))
                foreach (var ce in ch.EnumerateArray()) BuildObject(ce, t, pending);
            return go;
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void SetFields(object target, JsonElement fields, GameObject root)
        {
            foreach (var prop in fields.EnumerateObject())
            {
                FieldInfo f = null; PropertyInfo pi = null;
                for (var t = target.GetType(); t != null && f == null && pi == null; t = t.BaseType)
                {
                    f = t.GetField(prop.Name, All | BindingFlags.DeclaredOnly);
                    if (f == null) { pi = t.GetProperty(prop.Name, All | BindingFlags.DeclaredOnly); if (pi != null && !pi.CanWrite) pi = null; }
                }
                if (f == null && pi == null) { Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + prop.Name); continue; }
                try
                {
                    if (f != null) f.SetValue(target, Value(prop.Value, f.FieldType, root));
                    else pi.SetValue(target, Value(prop.Value, pi.PropertyType, root));
                }
                catch (Exception ex) { Debug.LogWarning("Resources: " + target.GetType().Name + "." + prop.Name + ": " + ex.Message); }
            }
        }

        static object Value(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t, root);
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                var d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Quaternion))
            {
                var q = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                return q.Length == 4 ? new Quaternion(q[0], q[1], q[2], q[3]) : Quaternion.Euler(q[0], q.Length > 1 ? q[1] : 0, q.Length > 2 ? q[2] : 0);
            }
            var et = Serial.ElementType(t);
            if (et != null)
            {
                var items = v.EnumerateArray().Select(x => Value(x, et, root)).ToArray();
                if (t.IsArray) { var arr = Array.CreateInstance(et, items.Length); for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i); return arr; }
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            var o = Serial.New(t);
            if (v.ValueKind == JsonValueKind.Array)
            {
                // Vector2/3/4, Color, Rect...: the array fills the struct's fields in order.
                var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (var x in v.EnumerateArray()) { if (i >= fs.Length) break; fs[i].SetValue(o, Value(x, fs[i].FieldType, root)); i++; }
            }
            else SetFields(o, v, root);
            return o;
        }

        // "@path" = an asset in Resources; "#" / "#Child/GrandChild" = an object of the same prefab.
        static Object Reference(string s, Type t, GameObject root)
        {
            if (string.IsNullOrEmpty(s)) return null;
            if (s[0] == '@') return Resources.Load(s.Substring(1), t);
            if (s[0] != '#' || root == null) { Debug.LogWarning("Resources: bad reference " + s); return null; }
            var tr = s.Length == 1 ? root.m_Transform : root.m_Transform.Find(s.Substring(1));
            if (tr == null) { Debug.LogWarning("Resources: no object " + s); return null; }
            if (t == typeof(GameObject)) return tr.m_GameObject;
            if (t.IsInstanceOfType(tr)) return tr;
            return tr.m_GameObject.GetComponent(t);
        }
    }
}
