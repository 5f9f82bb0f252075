// Stand-in for what Unity's serializer does to a new component or a JSON-read object: every null
// serialized field (public or [SerializeField]) of a string, list, array or [Serializable] class
// gets an empty value, as a scene or prefab would give it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Walks an object's serialized fields, including inherited private ones below MonoBehaviour,
    /// and gives each null string, one-dimensional array, List&lt;T&gt; or constructible
    /// [Serializable] class an empty value. It then goes into those objects and their list
    /// elements, stopping beyond a fixed depth.
    /// </summary>
    internal static class Serializer
    {
        private const int MaxDepth = 7;

        internal static void FillDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        private static void FillDefaults(object target, int depth)
        {
            if (target == null || depth > MaxDepth)
                return;
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                object value = field.GetValue(target);
                if (value == null)
                {
                    value = EmptyValue(field.FieldType);
                    if (value == null)
                        continue;
                    field.SetValue(target, value);
                }
                if (value is IList list)
                {
                    foreach (object element in list)
                    {
                        if (element != null && IsSerializableClass(element.GetType()))
                            FillDefaults(element, depth + 1);
                    }
                }
                else if (IsSerializableClass(value.GetType()))
                {
                    FillDefaults(value, depth + 1);
                }
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly)
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        yield return field;
                }
            }
        }

        private static object EmptyValue(Type type)
        {
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray && type.GetArrayRank() == 1)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (IsSerializableClass(type))
                return Activator.CreateInstance(type, true);
            return null;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition
                && (type.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(Object).IsAssignableFrom(type)
                && type.Assembly != typeof(object).Assembly
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }
}
