// Stand-in for the CAD host's API: a named set of attributes that an add-in keeps on an object; 1-based index or name.
namespace Inventor
{
    using System.Runtime.CompilerServices;

    public interface AttributeSet : System.Collections.IEnumerable
    {
        string Name { get; }
        int Count { get; }
        [IndexerName("ItemByIndex")]
        Attribute this[object Index] { get; }
        Attribute get_Item(object Index);
        bool get_NameIsUsed(string AttributeName);
        Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value);
        void Delete();
    }
}
