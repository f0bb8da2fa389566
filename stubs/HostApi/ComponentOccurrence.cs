// Stand-in for the CAD host's API: a component placed in an assembly.
namespace Inventor
{
    public interface ComponentOccurrence
    {
        string Name { get; }
        bool Suppressed { get; }
        ComponentDefinition Definition { get; }
        string ActiveModelState { get; set; }
        Matrix Transformation { get; }
        void CreateGeometryProxy(object Geometry, out object Result);
        bool OccurrencePropertySetsEnabled { get; set; }
        PropertySets OccurrencePropertySets { get; }
        bool Grounded { get; set; }
        ComponentOccurrencesEnumerator SubOccurrences { get; }
        Asset Appearance { get; set; }
        DocumentTypeEnum DefinitionDocumentType { get; }
        BOMStructureEnum BOMStructure { get; set; }
        bool Transparent { get; set; }
        bool Excluded { get; }
        ObjectTypeEnum Type { get; }
        string ActiveLevelOfDetailRepresentation { get; }
        bool IsPatternElement { get; }
        bool Adaptive { get; }
        bool Reference { get; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        bool Flexible { get; }
        string ActivePositionalRepresentation { get; }
        string ActivePositionalState { get; }
        string ActiveDesignViewRepresentation { get; }
        bool IsAssociativelyImported { get; }
        bool IsiAssemblyMember { get; }
        bool IsiPartMember { get; }
        bool IsSubstituteOccurrence { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        FileDescriptor ReferencedFileDescriptor { get; }
        ComponentOccurrencesEnumerator OccurrencePath { get; }
        void Suppress(bool SkipDocumentSave = false);
        void Unsuppress();
    }
}
