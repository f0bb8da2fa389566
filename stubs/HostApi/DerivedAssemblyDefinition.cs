// Stand-in for the CAD host's API: what a part derives from an assembly.
namespace Inventor
{
    public interface DerivedAssemblyDefinition
    {
        string ActiveDesignViewRepresentation { get; set; }
        string ActivePositionalRepresentation { get; set; }
        bool ReducedMemoryMode { get; set; }
    }
}
