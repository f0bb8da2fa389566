// Stand-in for the CAD host's API: a component placed in an assembly.
namespace Inventor
{
    public interface ComponentOccurrence
    {
        string Name { get; set; }
        bool Suppressed { get; }
        ComponentDefinition Definition { get; }
        string ActiveModelState { get; set; }
        Matrix Transformation { get; }
        ComponentOccurrencesEnumerator OccurrencePath { get; }
        void CreateGeometryProxy(object Geometry, out object Result);
        void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext);
        SurfaceBodies SurfaceBodies { get; }
        bool IsPatternElement { get; }
        bool IsAssociativelyImported { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        AssemblyComponentDefinition Parent { get; }
    }
}
