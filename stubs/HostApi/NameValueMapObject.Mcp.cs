// Stand-in for the CAD host's API: setting a value by name (added when the name is new).
namespace Inventor
{
    public partial class NameValueMapObject
    {
        public void set_Value(string Name, object Value)
        {
            int index = m_entries.FindIndex(e => e.Key == Name);
            if (index < 0)
            {
                Add(Name, Value);
            }
            else
            {
                m_entries[index] = new System.Collections.Generic.KeyValuePair<string, object>(Name, Value);
            }
        }
    }
}
