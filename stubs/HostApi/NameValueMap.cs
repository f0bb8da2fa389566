// Stand-in for the CAD host's API: an ordered, one-based map of names to values.
namespace Inventor
{
    public interface NameValueMap
    {
        int Count { get; }
        string get_Name(int Index);
        NameValueMapNames Name { get; }
        object get_Value(string Name);
        void Add(string Name, object Value);
        void set_Value(string Name, object Value);
        [System.Runtime.CompilerServices.IndexerName("ItemByIndex")]
        object this[object Index] { get; }
        object get_Item(object Index);
        NameValueMapValues Value { get; }
    }
}
