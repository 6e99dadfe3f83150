// Replacement for the JSONObject library that the game ships (namespace JSON): only the members that
// SaveWrapper calls, handing the JSON work on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JSON
{
    public class JSONObject
    {
        public enum Type
        {
            OBJECT
        }

        readonly JsonObject fields;

        public JSONObject(Type type)
        {
            fields = new JsonObject();
        }

        public JSONObject(string text)
        {
            fields = JsonNode.Parse(text).AsObject();
        }

        public static implicit operator bool(JSONObject json)
        {
            return json != null;
        }

        public bool HasField(string name)
        {
            return fields.ContainsKey(name);
        }

        public void RemoveField(string name)
        {
            fields.Remove(name);
        }

        public void AddField<T>(string name, T value)
        {
            fields.Add(name, Value(value));
        }

        public void SetField<T>(string name, T value)
        {
            fields[name] = Value(value);
        }

        /// <summary>
        /// Sets value and returns true only when the field is there and holds that kind of value.
        /// </summary>
        public bool GetField<T>(ref T value, string name)
        {
            if (fields[name] is JsonValue field && field.TryGetValue(out T found)) {
                value = found;
                return true;
            }
            return false;
        }

        public string Print()
        {
            return fields.ToJsonString();
        }

        // Values are kept as parsed JSON, so a field set in this run reads back as one read from text.
        static JsonValue Value<T>(T value)
        {
            return JsonValue.Create(JsonSerializer.SerializeToElement(value));
        }
    }
}
