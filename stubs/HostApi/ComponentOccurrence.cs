// Stand-in for the CAD host's API: a component placed in an assembly.
namespace Inventor
{
    public interface ComponentOccurrence
    {
        string Name { get; set; }
        bool Suppressed { get; }
        ComponentDefinition Definition { get; }
        string ActiveModelState { get; set; }
        ComponentOccurrencesEnumerator OccurrencePath { get; }
        void CreateGeometryProxy(object Geometry, out object Result);
        void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext);
        SurfaceBodies SurfaceBodies { get; }
        Matrix Transformation { get; set; }
        bool Adaptive { get; }
        AssemblyConstraintsEnumerator Constraints { get; }
        DocumentTypeEnum DefinitionDocumentType { get; }
        void Delete();
        bool Flexible { get; }
        void GetDegreesOfFreedom(out int TranslationDegreesCount, out ObjectsEnumerator TranslationDegreesVectors, out int RotationDegreesCount, out ObjectsEnumerator RotationDegreesVectors, out Point DOFCenter);
        bool Grounded { get; set; }
        bool IsAssociativelyImported { get; }
        bool IsMirrorPatternMirroredOccurrence { get; }
        bool IsSubstituteOccurrence { get; }
        bool IsiAssemblyMember { get; }
        ComponentOccurrence ParentOccurrence { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        void Replace2(string FileName, bool ReplaceAll, bool SaveDocument, bool KeepAdaptivity);
        void SetTransformWithoutConstraints(Matrix Matrix);
        bool ShowDegreesOfFreedom { get; set; }
        ComponentOccurrencesEnumerator SubOccurrences { get; }
        ObjectTypeEnum Type { get; }
        bool OccurrencePropertySetsEnabled { get; set; }
        PropertySets OccurrencePropertySets { get; }
        Asset Appearance { get; set; }
        BOMStructureEnum BOMStructure { get; set; }
        bool Transparent { get; set; }
        bool Excluded { get; }
        string ActiveLevelOfDetailRepresentation { get; }
        bool IsPatternElement { get; }
        bool Reference { get; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        string ActivePositionalRepresentation { get; }
        string ActivePositionalState { get; }
        string ActiveDesignViewRepresentation { get; }
        bool IsiPartMember { get; }
        FileDescriptor ReferencedFileDescriptor { get; }
        void Suppress(bool SkipDocumentSave = false);
        void Unsuppress();
        AssemblyComponentDefinition Parent { get; }
    }
}
