// Stand-in for the CAD host's API: one document property.
namespace Inventor
{
    public interface Property
    {
        string Name { get; }
        object Value { get; set; }
        string DisplayName { get; }
        int PropId { get; }
        void Delete();
        string Expression { get; }
    }
}
