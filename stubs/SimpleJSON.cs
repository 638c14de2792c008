// Stand-in for SimpleJSON: the nodes the game reads from the bridges' answers, parsed by System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JsonElement element;
        public JSONNode AsObject { get { return this; } }
        public JSONArray AsArray { get { return new JSONArray { element = element }; } }
        public int Count { get { return element.GetArrayLength(); } }
        /// <summary>
        /// A missing key throws KeyNotFoundException here; SimpleJSON instead returns an empty
        /// placeholder node.
        /// </summary>
        public JSONNode this[string key] { get { return new JSONNode { element = element.GetProperty(key) }; } }
        public JSONNode this[int index] { get { return new JSONNode { element = element[index] }; } }
        public static implicit operator string(JSONNode node) { return node.ToString(); }
        public override string ToString() { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); }
    }

    public class JSONArray : JSONNode { }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return new JSONNode { element = JsonDocument.Parse(text).RootElement }; }
    }
}
