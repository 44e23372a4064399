// Stand-in for Unity's serializer defaults (Unity engine): a new component's serialized fields are never null (empty string, array, list, event, [Serializable] class).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Nested [Serializable] values stop being filled past this depth, unlike Unity, whose
        /// serializer allows ten levels.
        /// </summary>
        const int MaxDepth = 7;

        /// <summary>Fills the null serialized fields of a new object, as Unity's serializer does when it creates a component or asset.</summary>
        internal static void Fill(object target, int depth = 0)
        {
            if (target == null || depth > MaxDepth) return;
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object current = f.GetValue(target);
                    if (current != null)
                    {
                        if (IsSerializableClass(current.GetType())) Fill(current, depth + 1);
                        continue;
                    }
                    object value = DefaultOf(f.FieldType, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object DefaultOf(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (!IsSerializableClass(type)) return null;
            object value = Activator.CreateInstance(type);
            Fill(value, depth + 1);
            return value;
        }

        static bool IsSerializableClass(Type type) =>
            type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
            && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null;
    }
}
