// Stand-in for the CAD host's API: a design view representation object, with the members that the callers read.
namespace Inventor
{
    public interface DesignViewRepresentation
    {
        void Delete();
        string Name { get; set; }
        object Parent { get; }
        void Activate();
    }
}
