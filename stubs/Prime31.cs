// Stand-in for Prime31's JSON string extension (`dictionaryFromJson`); the parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Prime31
{
    public static class JsonExtensions
    {
        // Objects become Dictionary<string, object>, arrays List<object>, whole numbers long, other
        // numbers double, true/false bool, null null.
        public static Dictionary<string, object> dictionaryFromJson(this string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return (Dictionary<string, object>)toObject(document.RootElement);
            }
        }

        static object toObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = toObject(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(toObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    if (element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
