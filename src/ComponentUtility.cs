/*
 * Copies a component's public field values by reflection, either onto a new component of the same
 * runtime type added to a GameObject or onto an existing component. Properties and non-public
 * fields are not copied.
 */
using UnityEngine;
using System.Reflection;

public class ComponentUtility : MonoBehaviour
{
    public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        // Copied fields can be restricted with BindingFlags
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields) {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }

    /// <summary>
    /// target must be an instance of original's runtime type, or FieldInfo.SetValue rejects it.
    /// </summary>
    public static void CopyComponentValue<T>(T original, T target) where T : Component
    {
        System.Type type = original.GetType();
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields) {
            field.SetValue(target, field.GetValue(original));
        }
    }
}
