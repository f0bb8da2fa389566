// Stand-in for the CAD host's API: an assembly document and its component definition.
namespace Inventor
{
    public interface AssemblyDocument : Document
    {
        AssemblyComponentDefinition ComponentDefinition { get; }
        Materials Materials { get; }
        DocumentsEnumerator AllReferencedDocuments { get; }
        bool IsOpenExpress { get; }
    }
}
