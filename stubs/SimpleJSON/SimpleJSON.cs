// Stand-in for the SimpleJSON library (JSON.Parse and JSONNode). Parsing is handed on to System.Text.Json;
// malformed text throws, as AppUpdateScript's catch expects.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }
    }

    // One value of a parsed document, or a missing one (a key the object does not hold).
    public class JSONNode
    {
        private JsonElement element;
        private bool missing;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        private JSONNode()
        {
            missing = true;
        }

        // A missing key gives a missing node, so lookups can be chained; it reads as null.
        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                if (!missing && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
                {
                    return new JSONNode(child);
                }
                return new JSONNode();
            }
        }

        // A string's value, a number's (or true/false's) text, the JSON text of an object or array,
        // null for JSON null or a missing key.
        public static implicit operator string(JSONNode node)
        {
            if (node == null || node.missing)
            {
                return null;
            }
            switch (node.element.ValueKind)
            {
                case JsonValueKind.String:
                    return node.element.GetString();
                case JsonValueKind.Null:
                    return null;
                default:
                    return node.element.GetRawText();
            }
        }

        public override string ToString()
        {
            return (string)this;
        }
    }
}
