// Stand-in for Unity's JsonUtility, handed on to System.Text.Json: the fields that Unity would
// serialize (public or [SerializeField]), engine object references left out.
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
        };

        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            info.Properties.Clear();
            HashSet<string> names = new HashSet<string>();
            foreach (FieldInfo field in Serializer.SerializedFields(info.Type))
            {
                if (typeof(Object).IsAssignableFrom(field.FieldType) || !names.Add(field.Name))
                    continue;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }

        public static T FromJson<T>(string json)
        {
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
                        if (field.Name == property.Name && !typeof(Object).IsAssignableFrom(field.FieldType))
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
    }
}
