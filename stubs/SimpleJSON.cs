// Stand-in for SimpleJSON: JSON.Parse and the node members the plugin callbacks read, parsed by System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode AsObject
        {
            get { return element.ValueKind == JsonValueKind.Object ? this : null; }
        }

        public JSONNode AsArray
        {
            get { return element.ValueKind == JsonValueKind.Array ? this : null; }
        }

        /// <summary>
        /// A missing key gives null.
        /// </summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement value;
                return element.TryGetProperty(aKey, out value) ? new JSONNode(value) : null;
            }
        }

        public JSONNode this[int aIndex]
        {
            get { return new JSONNode(element[aIndex]); }
        }

        public int Count
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array:
                        return element.GetArrayLength();
                    case JsonValueKind.Object:
                        return element.EnumerateObject().Count();
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The node's JSON text as it stands in the message, so a string keeps its quotes.
        /// </summary>
        public override string ToString()
        {
            return element.GetRawText();
        }

        /// <summary>
        /// A string gives its value without quotes; anything else gives its JSON text.
        /// </summary>
        public static implicit operator string(JSONNode d)
        {
            if (ReferenceEquals(d, null))
                return null;
            return d.element.ValueKind == JsonValueKind.String ? d.element.GetString() : d.element.GetRawText();
        }
    }
}
