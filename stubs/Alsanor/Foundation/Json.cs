// Stand-in for Alsanor.Foundation.Json (the maker's JSON tree): a small node tree over Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Foundation.Json
{
    /// <summary>
    /// Text to node tree and object to text.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JSONNode.Wrap(JToken.Parse(json));
        }

        public static string Serialize(object obj)
        {
            var node = obj as JSONNode;
            if (node != null)
            {
                return node.ToString();
            }
            return JsonConvert.SerializeObject(obj, Formatting.None);
        }
    }

    /// <summary>
    /// One JSON value: object members and array items are reached through the indexers; a missing
    /// member reads as null. Converts to and from string.
    /// </summary>
    public class JSONNode
    {
        internal readonly JToken Token;

        internal JSONNode(JToken token)
        {
            Token = token;
        }

        internal static JSONNode Wrap(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            if (token is JObject)
            {
                return new JSONObject((JObject) token);
            }
            if (token is JArray)
            {
                return new JSONArray((JArray) token);
            }
            return new JSONNode(token);
        }

        public JSONNode this[string key]
        {
            get
            {
                var obj = Token as JObject;
                return obj == null ? null : Wrap(obj[key]);
            }
            set
            {
                var obj = Token as JObject;
                if (obj != null)
                {
                    obj[key] = value == null ? JValue.CreateNull() : value.Token;
                }
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                var array = Token as JArray;
                return array == null || index < 0 || index >= array.Count ? null : Wrap(array[index]);
            }
            set
            {
                var array = Token as JArray;
                if (array != null)
                {
                    array[index] = value == null ? JValue.CreateNull() : value.Token;
                }
            }
        }

        public bool HasKey(string key)
        {
            var obj = Token as JObject;
            return obj != null && obj.ContainsKey(key);
        }

        /// <summary>
        /// A plain value as its text (strings without quotes); objects and arrays as JSON text.
        /// </summary>
        public string AsString()
        {
            var value = Token as JValue;
            if (value != null)
            {
                return value.Value == null ? null : System.Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return Token.ToString(Formatting.None);
        }

        public string GetString(string key)
        {
            var node = this[key];
            return node == null ? null : node.AsString();
        }

        public int GetInt(string key)
        {
            var node = this[key];
            if (node == null)
            {
                return 0;
            }
            int result;
            return int.TryParse(node.AsString(), System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public override string ToString()
        {
            return Token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.AsString();
        }

        public static implicit operator JSONNode(string text)
        {
            return new JSONNode(text == null ? JValue.CreateNull() : new JValue(text));
        }
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JObject token) : base(token)
        {
        }

        public JSONObject() : base(new JObject())
        {
        }

        public System.Collections.Generic.IEnumerable<string> Keys
        {
            get
            {
                foreach (var property in ((JObject) Token).Properties())
                {
                    yield return property.Name;
                }
            }
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JArray token) : base(token)
        {
        }

        public JSONArray() : base(new JArray())
        {
        }
    }
}
