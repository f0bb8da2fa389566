// Stand-in for the CAD host's API: the names of a name-value map by their one-based index (a map's Name[i]).
namespace Inventor
{
    public class NameValueMapNames
    {
        private readonly NameValueMap m_map;

        internal NameValueMapNames(NameValueMap map)
        {
            m_map = map;
        }

        [System.Runtime.CompilerServices.IndexerName("Item")]
        public string this[int Index] => m_map.get_Name(Index);
    }
}
