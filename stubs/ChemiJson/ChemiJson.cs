// Stand-in for the ChemiJson JSON library: named JSON values, objects and arrays, written as real
// JSON and parsed from real JSON by handing on to .NET's System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace ChemiJson
{
    public abstract class JsonObject
    {
        public string Name { get; set; }
        public abstract object GetValue();
        internal abstract void Write(Utf8JsonWriter w);

        /// <summary>The value as JSON text.</summary>
        public override string ToString()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(w);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }

    public class JsonNumericValue : JsonObject
    {
        public double Value { get; set; }
        public JsonNumericValue(string name, double value) { Name = name; Value = value; }
        public override object GetValue() { return Value; }
        internal override void Write(Utf8JsonWriter w) { w.WriteNumberValue(Value); }
    }

    public class JsonStringValue : JsonObject
    {
        public string Value { get; set; }
        public JsonStringValue(string name, string value) { Name = name; Value = value; }
        public override object GetValue() { return Value; }
        internal override void Write(Utf8JsonWriter w) { w.WriteStringValue(Value); }
    }

    public class JsonBooleanValue : JsonObject
    {
        public bool Value { get; set; }
        public JsonBooleanValue(string name, bool value) { Name = name; Value = value; }
        public override object GetValue() { return Value; }
        internal override void Write(Utf8JsonWriter w) { w.WriteBooleanValue(Value); }
    }

    public class JsonNullValue : JsonObject
    {
        public JsonNullValue(string name) { Name = name; }
        public override object GetValue() { return null; }
        internal override void Write(Utf8JsonWriter w) { w.WriteNullValue(); }
    }

    public abstract class JsonCollection : JsonObject, IEnumerable<JsonObject>
    {
        protected readonly List<JsonObject> m_lItems = new List<JsonObject>();
        public int Count { get { return m_lItems.Count; } }
        public void Add(JsonObject item) { m_lItems.Add(item); }
        public override object GetValue() { return m_lItems; }
        public IEnumerator<JsonObject> GetEnumerator() { return m_lItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_lItems.GetEnumerator(); }
    }

    public class JsonObjectCollection : JsonCollection
    {
        public JsonObjectCollection() { }
        public JsonObjectCollection(string name) { Name = name; }

        /// <summary>The member of that name, or null.</summary>
        public JsonObject this[string name]
        {
            get { return m_lItems.Find(o => o.Name == name); }
        }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (JsonObject o in m_lItems) { w.WritePropertyName(o.Name ?? ""); o.Write(w); }
            w.WriteEndObject();
        }
    }

    public class JsonArrayCollection : JsonCollection
    {
        public JsonArrayCollection(string name) { Name = name; }

        public JsonObject this[int index] { get { return m_lItems[index]; } }

        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (JsonObject o in m_lItems) o.Write(w);
            w.WriteEndArray();
        }
    }

    public class JsonTextParser
    {
        /// <summary>Parses JSON text; malformed text throws System.Text.Json.JsonException.</summary>
        public JsonObject Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
                return Convert(null, doc.RootElement);
        }

        static JsonObject Convert(string name, JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObjectCollection obj = new JsonObjectCollection(name);
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Add(Convert(p.Name, p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JsonArrayCollection arr = new JsonArrayCollection(name);
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(Convert(null, item));
                    return arr;
                case JsonValueKind.Number: return new JsonNumericValue(name, e.GetDouble());
                case JsonValueKind.String: return new JsonStringValue(name, e.GetString());
                case JsonValueKind.True: return new JsonBooleanValue(name, true);
                case JsonValueKind.False: return new JsonBooleanValue(name, false);
                default: return new JsonNullValue(name);
            }
        }
    }
}

namespace ChemiProtocol { }
namespace Resources2DDL { }
