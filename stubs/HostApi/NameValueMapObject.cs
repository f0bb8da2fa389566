// Stand-in for the CAD host's API: a one-based list of name/value pairs.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public partial class NameValueMapObject : NameValueMap
    {
        private readonly List<KeyValuePair<string, object>> m_entries = new List<KeyValuePair<string, object>>();

        public int Count => m_entries.Count;

        public string get_Name(int Index) => m_entries[Index - 1].Key;
        public NameValueMapNames Name => new NameValueMapNames(this);
        public NameValueMapValues Value => new NameValueMapValues(this);

        public object get_Value(string Name)
        {
            foreach (var entry in m_entries)
            {
                if (entry.Key == Name)
                {
                    return entry.Value;
                }
            }
            throw new ArgumentException("No entry named " + Name);
        }

        /// <summary>By one-based index or by name; a missing name reads as null.</summary>
        [System.Runtime.CompilerServices.IndexerName("ItemByIndex")]
        public object this[object Index] => Index is int i ? m_entries[i - 1].Value : m_entries.Find(e => e.Key == (string)Index).Value;

        public void Add(string Name, object Value) => m_entries.Add(new KeyValuePair<string, object>(Name, Value));

        /// <summary>Sets the entry of that name, or adds it.</summary>
        public void set_Value(string Name, object Value)
        {
            int index = m_entries.FindIndex(e => e.Key == Name);
            if (index < 0)
            {
                Add(Name, Value);
            }
            else
            {
                m_entries[index] = new KeyValuePair<string, object>(Name, Value);
            }
        }
        public object get_Item(object Index) => this[Index];
    }
}
