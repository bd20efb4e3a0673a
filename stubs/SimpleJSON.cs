// Stand-in for the SimpleJSON library: JSON nodes read through System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }

    /// <summary>
    /// A missing key or position gives a node of kind Undefined: "" as Value, null as string, 0 as a number.
    /// </summary>
    public class JSONNode
    {
        protected JsonElement e;

        public JSONNode(JsonElement element)
        {
            e = element;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement v;
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v))
                {
                    return new JSONNode(v);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                // An object gives Undefined for any index here, while SimpleJSON's JSONObject
                // returns its value at that position.
                if (e.ValueKind == JsonValueKind.Array && index >= 0 && index < e.GetArrayLength())
                {
                    return new JSONNode(e[index]);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        public int Count
        {
            // An object counts 0 here, while SimpleJSON's JSONObject gives its number of keys.
            get { return e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0; }
        }

        public string Value
        {
            get
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.String:
                        return e.GetString();
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null:
                        return "";
                    default:
                        return e.GetRawText();
                }
            }
        }

        public double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
        }

        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }

        /// <summary>
        /// Wraps any node, even one that is not an array, where SimpleJSON returns null.
        /// </summary>
        public JSONArray AsArray { get { return new JSONArray(e); } }

        public static implicit operator string(JSONNode n)
        {
            return n == null || n.e.ValueKind == JsonValueKind.Undefined || n.e.ValueKind == JsonValueKind.Null ? null : n.Value;
        }

        public static implicit operator int(JSONNode n) { return n.AsInt; }
        public static implicit operator float(JSONNode n) { return n.AsFloat; }
    }

    public class JSONArray : JSONNode
    {
        public JSONArray(JsonElement element) : base(element)
        {
        }
    }
}
