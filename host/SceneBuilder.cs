// The engine player's part: builds scene N from host/Scenes/sceneN*.json (the asset data format of
// the engine stand-in) and wires what the file leaves empty as the editor would have stored it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

static class SceneBuilder
{
    const int MaxDepth = 2;
    public static string ScenesDir;
    static readonly Assembly Game = typeof(HeroG_Process).Assembly;
    static List<Component> s_Placed;
    static HashSet<(Component, string)> s_Given;

    static readonly FieldInfo s_Objects = typeof(Runtime).GetField("s_Objects", BindingFlags.Static | BindingFlags.NonPublic);
    /// <summary>Every object of the scene, inactive ones included.</summary>
    public static IEnumerable<GameObject> AllObjects() => ((List<GameObject>)s_Objects.GetValue(null)).Where(g => g != null).ToList();

    // Scene N: host/Scenes/sceneN.json and its parts sceneN.<part>.json (trees whose roots' children
    // are the scene's roots), then the values of sceneN[.<part>].values.json, by type.
    public static void Build(int index)
    {
        var files = Directory.GetFiles(ScenesDir, "scene" + index + ".*json").OrderBy(f => f.Length).ThenBy(f => f, StringComparer.Ordinal).ToList();
        if (files.Count == 0) { Debug.LogError("Host: no scene " + index); return; }
        var pending = new List<(Component, JsonElement)>();
        var root = new GameObject("Scene" + index, true) { m_ActiveSelf = false };
        foreach (var file in files.Where(f => !f.EndsWith(".values.json")))
        {
            var part = Json.BuildObject(JsonDocument.Parse(File.ReadAllText(file)).RootElement, root.transform, pending);
            foreach (var child in part.transform.m_Children) { child.m_Parent = root.transform; root.transform.m_Children.Add(child); }
            root.transform.m_Children.Remove(part.transform);
        }
        foreach (var (c, f) in pending) Json.SetFields(c, f, root);
        s_Given = new HashSet<(Component, string)>(pending.SelectMany(p => p.Item2.EnumerateObject().Select(x => (p.Item1, x.Name))));
        s_Placed = root.GetComponentsInChildren<Component>(true).ToList();
        foreach (var c in s_Placed.ToArray()) Wire(c, c.gameObject, 0);
        // A button made in the editor shows itself with the Image on its own object.
        foreach (var sel in root.GetComponentsInChildren<UnityEngine.UI.Selectable>(true))
            if (sel.targetGraphic == null) sel.targetGraphic = sel.GetComponent<UnityEngine.UI.Graphic>() ?? sel.gameObject.AddComponent<UnityEngine.UI.Image>();
        foreach (var file in files.Where(f => f.EndsWith(".values.json")))
            foreach (var entry in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
            {
                var target = s_Placed.FirstOrDefault(c => c.GetType().Name == entry.Name);
                if (target == null) Debug.LogWarning("Host: scene " + index + " has no " + entry.Name);
                else Json.SetFields(target, entry.Value, root);
            }
        Runtime.GoLive(root);
        root.m_ActiveSelf = true;
        foreach (var t in s_Placed.Select(c => c.GetType()).Distinct())
            t.GetMethod("Data_LoadFidles", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(null, null);
        root.m_ActiveSelf = false;
        // The file's root only holds the scene's roots: they become roots and wake in file order.
        foreach (var child in root.transform.m_Children.ToArray())
        {
            child.m_Parent = null;
            Runtime.SyncTree(child.gameObject);
        }
        root.transform.m_Children.Clear();
        Object.DestroyImmediate(root);
    }

    // Fills the serialized fields that the scene file left empty.
    static void Wire(object target, GameObject owner, int depth)
    {
        foreach (var f in Serial.Fields(target.GetType()))
        {
            var t = f.FieldType;
            var v = f.GetValue(target);
            if (depth == 0 && s_Given.Contains(((Component)target, f.Name))) continue;
            if (v is Object o ? o != null : v != null)
            {
                if (Serial.IsCustomSerializable(t) && !t.IsValueType && depth < MaxDepth) Wire(v, owner, depth + 1);
                continue;
            }
            if (t == typeof(string)) f.SetValue(target, "");
            else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
            else if (Serial.ElementType(t) != null) f.SetValue(target, Activator.CreateInstance(t));
            else if (Serial.IsCustomSerializable(t))
            {
                var n = Serial.New(t);
                if (depth < MaxDepth) Wire(n, owner, depth + 1);
                f.SetValue(target, n);
            }
            else if (t == typeof(GameObject)) f.SetValue(target, Child(owner, f.Name, false).gameObject);
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(target, Component(t, f.Name, owner, depth));
        }
    }

    static Component Component(Type t, string name, GameObject owner, int depth)
    {
        if (t.Assembly != Game)
        {
            var go = Child(owner, name, true);
            if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t) || owner.transform is RectTransform) go.gameObject.AddComponent<RectTransform>();
            return t == typeof(Transform) ? go.gameObject.transform : go.gameObject.AddComponent(t);
        }
        var placed = s_Placed.FirstOrDefault(c => t.IsInstanceOfType(c));
        if (placed != null || depth >= MaxDepth) return placed;
        // No such object in the scene: a template or helper of its own, inactive.
        var holder = Child(owner, name, false).gameObject;
        if (owner.transform is RectTransform) holder.AddComponent<RectTransform>();
        var c = holder.AddComponent(t);
        Wire(c, c.gameObject, depth + 1);
        return c;
    }

    static Transform Child(GameObject owner, string name, bool active)
    {
        var go = new GameObject(name, true) { m_ActiveSelf = active };
        go.transform.m_Parent = owner.transform;
        owner.transform.m_Children.Add(go.transform);
        return go.transform;
    }
}
