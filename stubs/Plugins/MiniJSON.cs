// Stands in for the MiniJSON libraries (MiniJSON.Json, MiniJSONV.Json): parsing is handed to System.Text.Json.
// Objects come back as Dictionary<string,object>, arrays as List<object>, numbers as long or double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Read(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement v in e.EnumerateArray()) list.Add(Read(v));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // Exponent forms and integers beyond the long range come back as double here;
                    // MiniJSON parses any number without a dot as long and gives 0 when that parse
                    // fails.
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream))
                Write(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) w.WriteNullValue();
            else if (v is string) w.WriteStringValue((string)v);
            else if (v is bool) w.WriteBooleanValue((bool)v);
            else if (v is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry kv in (IDictionary)v)
                {
                    w.WritePropertyName(kv.Key.ToString());
                    Write(w, kv.Value);
                }
                w.WriteEndObject();
            }
            else if (v is IEnumerable)
            {
                // Any IEnumerable is written as an array here; MiniJSON does this only for an
                // IList and writes any other such object as its ToString text.
                w.WriteStartArray();
                foreach (object o in (IEnumerable)v) Write(w, o);
                w.WriteEndArray();
            }
            else if (v is char) w.WriteStringValue(v.ToString());
            else if (v is float) w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is double || v is decimal) w.WriteRawValue(Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is int || v is uint || v is long || v is ulong || v is short || v is ushort || v is byte || v is sbyte)
                w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
            else w.WriteStringValue(v.ToString());
        }
    }
}

namespace MiniJSONV
{
    public static class Json
    {
        public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
    }
}
