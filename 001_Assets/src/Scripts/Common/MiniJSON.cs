/*
 * Parses json text with System.Text.Json and rebuilds it as untyped collections, recursing through
 * objects and arrays. Null, empty or invalid text gives null, and so does a json null.
 */
using System.Collections;
using System.Text.Json;

namespace Pritaza
{
    // json text -> Hashtable (object), ArrayList (array), string, double, bool; null when the text is not json
    public static class MiniJSON
    {
        public static object jsonDecode(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Decode(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Decode(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    // Repeated property names keep the last value.
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject())
                        table[p.Name] = Decode(p.Value);
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement v in e.EnumerateArray())
                        list.Add(Decode(v));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    // Every number becomes a double, so 3 comes back as 3.0 and callers convert to
                    // int themselves. Integers beyond 2^53 lose precision.
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // Only Null and Undefined reach here.
                default:
                    return null;
            }
        }
    }
}
