// Stand-in for the CAD host's API: a positional representation object, with the members that the callers read.
namespace Inventor
{
    public interface PositionalRepresentation
    {
        bool Master { get; }
        string Name { get; set; }
        void Activate();
        void Delete();
        object Parent { get; }
    }
}
