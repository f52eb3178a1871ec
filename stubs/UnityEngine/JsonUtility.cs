// Stand-in for Unity's JsonUtility over System.Text.Json, with Unity's rules: public and
// [SerializeField] fields of [Serializable] types, no properties, and no nulls after reading
// (strings become "", arrays and lists empty, nested serializable objects new instances).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Only this compact form exists in the stub; Unity also has ToJson with a prettyPrint
        /// flag, FromJson with a Type argument and FromJsonOverwrite.
        /// </summary>
        public static string ToJson(object obj)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
                Write(writer, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            // A JSON array is read into an array or List type T here, unlike Unity, which accepts
            // only an object at the top level.
            using (var document = JsonDocument.Parse(json))
                return (T)Read(document.RootElement, typeof(T), 0);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null));
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        private static bool IsObject(Type type)
        {
            return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(decimal)
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void Write(Utf8JsonWriter writer, object value, Type type)
        {
            var elementType = ElementType(type);
            if (value == null)
            {
                if (type == typeof(string))
                    writer.WriteStringValue("");
                else if (elementType != null)
                {
                    writer.WriteStartArray();
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                }
            }
            else if (type == typeof(string))
                writer.WriteStringValue((string)value);
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(double))
                writer.WriteNumberValue((double)value);
            else if (type.IsPrimitive)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (elementType != null)
            {
                writer.WriteStartArray();
                foreach (var item in (IEnumerable)value)
                    Write(writer, item, elementType);
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStartObject();
                foreach (var field in Fields(type).Where(f => IsSupported(f.FieldType)))
                {
                    writer.WritePropertyName(field.Name);
                    Write(writer, field.GetValue(value), field.FieldType);
                }
                writer.WriteEndObject();
            }
        }

        private static bool IsSupported(Type type)
        {
            var elementType = ElementType(type);
            if (elementType != null)
                return ElementType(elementType) == null && IsSupported(elementType);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || IsObject(type);
        }

        private static object Read(JsonElement element, Type type, int depth)
        {
            var elementType = ElementType(type);
            if (type == typeof(string))
                return element.ValueKind == JsonValueKind.String ? element.GetString() : "";
            if (type == typeof(bool))
                return element.ValueKind == JsonValueKind.True;
            if (type.IsEnum)
                return Enum.ToObject(type, element.GetInt64());
            if (type.IsPrimitive)
                return Convert.ChangeType(element.GetDouble(), type);
            if (elementType != null)
            {
                var items = element.ValueKind == JsonValueKind.Array
                    ? element.EnumerateArray().Select(e => Read(e, elementType, depth + 1)).ToList()
                    : new List<object>();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                items.ForEach(item => list.Add(item));
                return list;
            }
            var obj = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var field in Fields(type).Where(f => IsSupported(f.FieldType)))
            {
                JsonElement value;
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(field.Name, out value) && value.ValueKind != JsonValueKind.Null)
                    field.SetValue(obj, Read(value, field.FieldType, depth + 1));
                else if (depth < 7 && (!field.FieldType.IsValueType || IsObject(field.FieldType)) && field.GetValue(obj) == null)
                    field.SetValue(obj, Read(default(JsonElement), field.FieldType, depth + 1));
            }
            return obj;
        }
    }
}
