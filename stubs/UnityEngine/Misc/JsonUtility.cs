// Stand-in for Unity's UnityEngine.JsonUtility (Unity engine): JSON of the fields Unity serializes (public or [SerializeField], not static/readonly/[NonSerialized]), written and read with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Unity stops serializing nested plain classes past this depth.
        private const int MaxDepth = 10;

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (obj is Object && !(obj is MonoBehaviour) && !(obj is ScriptableObject))
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");

            using MemoryStream stream = new MemoryStream();
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                SkipValidation = true
            };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                WriteFields(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            Type type = typeof(T);
            if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type == typeof(string) || type.IsEnum || type.IsArray)
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");

            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                object target = NewInstance(type);
                return (T)ReadFields(document.RootElement, target);
            }
        }

        // Reads the JSON's fields into an existing object (the fields it lacks keep their values).
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Malformed JSON here reaches the caller as System.Text.Json's JsonException, not
            // wrapped in an ArgumentException as FromJson above and Unity do, and this parse does
            // not use FromJson's trailing-comma and comment options.
            if (string.IsNullOrEmpty(json)) return;
            using JsonDocument document = JsonDocument.Parse(json);
            // Unlike Unity, which throws ArgumentNullException for a null objectToOverwrite and
            // ArgumentException for engine types other than MonoBehaviour and ScriptableObject,
            // this stub checks neither, so with non-empty JSON a null object fails at
            // target.GetType() with a NullReferenceException.
            ReadFields(document.RootElement, objectToOverwrite);
        }

        // ---- which fields and types Unity serializes ----

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                // The engine's own base classes (Object, Component, MonoBehaviour...) add no data here.
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(JsonUtility).Assembly) break;
                chain.Add(t);
            }
            chain.Reverse();
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializableType(field.FieldType, true)) continue;
                    yield return field;
                }
            }
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (IsLeaf(type) || typeof(Object).IsAssignableFrom(type)) return true;
            Type element = CollectionElement(type);
            if (element != null) return allowCollection && IsSerializableType(element, false);
            return IsPlainSerializable(type);
        }

        private static bool IsLeaf(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string);

        private static Type CollectionElement(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        private static bool IsPlainSerializable(Type type)
        {
            if (type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            string ns = type.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal)) return false;
            if (type.IsDefined(typeof(SerializableAttribute), false)) return true;
            // The engine's value types (Vector3, Color, Rect...) serialize their fields.
            return type.IsValueType && ns.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        private static object NewInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // ---- writing ----

        private static void WriteFields(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo field in SerializedFields(obj.GetType()))
                {
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.FieldType, field.GetValue(obj), depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsFinite(number))
                {
                    if (type == typeof(float)) writer.WriteNumberValue((float)value);
                    else writer.WriteNumberValue(number);
                }
                else
                {
                    writer.WriteStringValue(number.ToString(CultureInfo.InvariantCulture));
                }
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type.IsEnum || type.IsPrimitive)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                Object reference = value as Object;
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", reference == null ? 0 : reference.GetInstanceID());
                writer.WriteEndObject();
            }
            else if (CollectionElement(type) is Type element)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value) WriteValue(writer, element, item, depth);
                }
                writer.WriteEndArray();
            }
            else
            {
                // Unity has no null for plain serializable classes: a missing one is written with its defaults.
                WriteFields(writer, value ?? NewInstance(type), depth + 1);
            }
        }

        // ---- reading ----

        private static object ReadFields(JsonElement element, object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (!element.TryGetProperty(field.Name, out JsonElement value)) continue;
                if (TryRead(value, field.FieldType, field.GetValue(target), out object result)) field.SetValue(target, result);
            }
            return target;
        }

        private static bool TryRead(JsonElement element, Type type, object current, out object result)
        {
            result = null;
            switch (element.ValueKind)
            {
                case JsonValueKind.String when type == typeof(string):
                    result = element.GetString();
                    return true;
                case JsonValueKind.String when type == typeof(float) || type == typeof(double):
                    if (!double.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double special)) return false;
                    result = Convert.ChangeType(special, type, CultureInfo.InvariantCulture);
                    return true;
                case JsonValueKind.True when type == typeof(bool):
                case JsonValueKind.False when type == typeof(bool):
                    result = element.GetBoolean();
                    return true;
                case JsonValueKind.Number when type.IsEnum:
                    result = Enum.ToObject(type, element.GetInt64());
                    return true;
                case JsonValueKind.Number when type.IsPrimitive && type != typeof(bool):
                    if (type == typeof(float) || type == typeof(double)) result = Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
                    else if (type == typeof(ulong)) result = element.GetUInt64();
                    else if (type == typeof(char)) result = (char)element.GetInt64();
                    else result = Convert.ChangeType(element.TryGetInt64(out long whole) ? whole : (long)element.GetDouble(), type, CultureInfo.InvariantCulture);
                    return true;
                case JsonValueKind.Array when CollectionElement(type) != null:
                    Type elementType = CollectionElement(type);
                    List<object> items = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        items.Add(TryRead(item, elementType, null, out object read) ? read : DefaultOf(elementType));
                    }
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(elementType, items.Count);
                        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                        result = array;
                    }
                    else
                    {
                        IList list = (IList)Activator.CreateInstance(type);
                        foreach (object item in items) list.Add(item);
                        result = list;
                    }
                    return true;
                case JsonValueKind.Object when !IsLeaf(type) && !typeof(Object).IsAssignableFrom(type) && CollectionElement(type) == null:
                    result = ReadFields(element, current ?? NewInstance(type));
                    return true;
                default:
                    // References to engine objects (by instance id) and mismatched kinds leave the field as it is.
                    return false;
            }
        }

        private static object DefaultOf(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type)) return null;
            return NewInstance(type);
        }
    }
}
