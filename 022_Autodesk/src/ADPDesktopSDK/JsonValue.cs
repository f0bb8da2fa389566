using System.Text.Encodings.Web;
using System.Text.Json;

namespace Autodesk.ADPDesktopSDK
{
    /// <summary>
    /// A JSON value as the SDK's messages carry it: an object (a new value is an empty one), a list or a single value,
    /// read and written through System.Text.Json. Its members are plain objects: Dictionary&lt;string, object&gt;,
    /// List&lt;object&gt;, string, bool, int, long, double or null. A value set as a member is kept by reference, so a
    /// value changed after it was set shows in its container.
    /// </summary>
    public class JsonValue
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private object m_value;

        public JsonValue()
        {
            m_value = new Dictionary<string, object>();
        }

        /// <summary>
        /// A copy of another value's members; a value that is no object gives an empty object.
        /// </summary>
        public JsonValue(JsonValue other) : this()
        {
            if (other?.m_value is Dictionary<string, object>)
            {
                m_value = Copy(other.m_value);
            }
        }

        private JsonValue(object plainValue)
        {
            m_value = plainValue;
        }

        /// <summary>
        /// A member, or null when there is none. Setting a member on a null value makes it an object.
        /// </summary>
        public object this[string key]
        {
            get => m_value is Dictionary<string, object> members && members.TryGetValue(key, out object member) ? member : null;
            set => Members[key] = Plain(value);
        }

        public object this[int index]
        {
            get => ((List<object>)m_value)[index];
            set => ((List<object>)m_value)[index] = Plain(value);
        }

        public bool IsNull => m_value == null;

        /// <summary>
        /// The number of members of an object or items of a list; 0 for any other value.
        /// </summary>
        public int Count => m_value is Dictionary<string, object> members ? members.Count : m_value is List<object> items ? items.Count : 0;

        public bool IsList() => m_value is List<object>;

        public bool ContainsKey(string key) => m_value is Dictionary<string, object> members && members.ContainsKey(key);

        /// <summary>
        /// Sets a member; one of that name is replaced.
        /// </summary>
        public void Add(string key, object value) => this[key] = value;

        public bool Remove(string key) => m_value is Dictionary<string, object> members && members.Remove(key);

        /// <summary>
        /// A member as T (a JsonValue shares the member's contents); with <paramref name="create"/> a missing member is
        /// added as an empty object first, else it gives default(T).
        /// </summary>
        public T GetObject<T>(string key, bool create = false)
        {
            if (!ContainsKey(key))
            {
                if (!create)
                {
                    return default(T);
                }
                Members[key] = new Dictionary<string, object>();
            }
            object member = this[key];
            return typeof(T) == typeof(JsonValue) ? (T)(object)FromObject(member) : (T)member;
        }

        public T GetObjectForKey<T>(string key) => GetObject<T>(key);

        public string GetJsonString() => JsonSerializer.Serialize(m_value, Options);

        public override string ToString() => GetJsonString();

        public static JsonValue FromJsonString(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return new JsonValue(FromElement(document.RootElement));
            }
        }

        /// <summary>
        /// A value around a plain object (sharing it); any other object is taken as System.Text.Json writes it.
        /// </summary>
        public static JsonValue FromObject(object value) => value as JsonValue ?? new JsonValue(Plain(value));

        /// <summary>
        /// A deep copy; null gives an empty object.
        /// </summary>
        public static JsonValue Clone(JsonValue value) => value == null ? new JsonValue() : new JsonValue(Copy(value.m_value));

        public static implicit operator JsonValue(bool value) => new JsonValue((object)value);

        public static implicit operator JsonValue(string value) => new JsonValue((object)value);

        private Dictionary<string, object> Members => (Dictionary<string, object>)(m_value ?? (m_value = new Dictionary<string, object>()));

        private static object Plain(object value)
        {
            switch (value)
            {
                case JsonValue json:
                    return json.m_value;
                case null:
                case string _:
                case bool _:
                case int _:
                case long _:
                case double _:
                case Dictionary<string, object> _:
                case List<object> _:
                    return value;
                default:
                    return FromElement(JsonSerializer.SerializeToElement(value, Options));
            }
        }

        private static object FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(property => property.Name, property => FromElement(property.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(FromElement).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt32(out int number) ? number : element.TryGetInt64(out long bigNumber) ? bigNumber : (object)element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }

        private static object Copy(object value)
        {
            switch (value)
            {
                case Dictionary<string, object> members:
                    return members.ToDictionary(member => member.Key, member => Copy(member.Value));
                case List<object> items:
                    return items.Select(Copy).ToList();
                default:
                    return value;
            }
        }
    }
}
