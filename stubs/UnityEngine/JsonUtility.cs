// Stand-in for Unity's JsonUtility, handed on to System.Text.Json: the fields that Unity would
// serialize (public or [SerializeField]); an engine object reference is the name of an object,
// the loaded scene's first, or its component of the field's type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
            Converters = { new References() }
        };

        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            info.Properties.Clear();
            HashSet<string> names = new HashSet<string>();
            foreach (FieldInfo field in Serializer.SerializedFields(info.Type))
            {
                if (!names.Add(field.Name))
                    continue;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }

        public static T FromJson<T>(string json)
        {
            // Any type is built here, components included, while Unity's FromJson throws for types
            // derived from MonoBehaviour or ScriptableObject.
            T value = JsonSerializer.Deserialize<T>(json, options);
            Serializer.FillDefaults(value);
            return value;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    foreach (FieldInfo field in Serializer.SerializedFields(objectToOverwrite.GetType()))
                    {
                        if (field.Name == property.Name)
                        {
                            field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
                            break;
                        }
                    }
                }
            }
            Serializer.FillDefaults(objectToOverwrite);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        private class References : JsonConverterFactory
        {
            public override bool CanConvert(Type type)
            {
                return typeof(Object).IsAssignableFrom(type);
            }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(Reference<>).MakeGenericType(type));
            }
        }

        private class Reference<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                string name = reader.GetString();
                if (name == null)
                    return null;
                // Sorting on keptOnLoad puts the loaded scene's objects (false) ahead of kept
                // ones; a named object that lacks a component of the field's type gives null
                // without a warning.
                foreach (GameObject go in Engine.AllObjects().OrderBy(o => o.transform.Root().gameObject.keptOnLoad))
                {
                    if (go.name == name)
                        return (T)(type == typeof(GameObject) ? go : (Object)go.GetComponent(type));
                }
                Debug.LogWarning("No object named " + name);
                return null;
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                // Unity writes an object reference as an instance ID, not a name.
                if (value)
                    writer.WriteStringValue(value.name);
                else
                    writer.WriteNullValue();
            }
        }
    }
}
