// Stand-in for the CAD host's API: an assembly document (the stand-in's documents have no component definition).
namespace Inventor
{
    public interface AssemblyDocument : Document
    {
        AssemblyComponentDefinition ComponentDefinition { get; }
    }
}
