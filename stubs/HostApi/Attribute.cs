// Stand-in for the CAD host's API: one named value of an attribute set.
namespace Inventor
{
    public interface Attribute
    {
        string Name { get; }
        ValueTypeEnum ValueType { get; }
        object Value { get; set; }
        void Delete();
    }
}
