// Stand-in for the CAD host's API: a part document and its component definition.
namespace Inventor
{
    public interface PartDocument : Document
    {
        PartComponentDefinition ComponentDefinition { get; }
        Materials Materials { get; }
    }
}
