// Stand-in for the CAD host's API: a part document (the stand-in's documents have no component definition).
namespace Inventor
{
    public interface PartDocument : Document
    {
        PartComponentDefinition ComponentDefinition { get; }
    }
}
