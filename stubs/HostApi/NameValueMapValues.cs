// Stand-in for the CAD host's API: a map's values by name (the map's indexed Value property as callers write it).
namespace Inventor
{
    public class NameValueMapValues
    {
        private readonly NameValueMap m_map;

        internal NameValueMapValues(NameValueMap map)
        {
            m_map = map;
        }

        [System.Runtime.CompilerServices.IndexerName("Item")]
        public object this[string Name]
        {
            get => m_map.get_Value(Name);
            set => m_map.set_Value(Name, value);
        }
    }
}
